/*
 * Holds the player's whole game state in static fields and stores it in PlayerPrefs. The fields
 * cover wallet and progress on user, event counters on eventData, statistics on record, and the
 * owned pet, rune and equipment lists. Most helpers change these fields and then call
 * SaveGameData, which serializes everything through GetSavingData into one encoded "GameData"
 * string once SuccessLoadGameData is true; LoadGameData reverses this, clearing the statics first
 * and falling back to SetInitialData when decoding fails. Mailbox gifts, collected pet types,
 * invite ids and gift codes live in their own PlayerPrefs keys as JSON strings and are embedded
 * into the save. The remaining methods build PlayerData for matches: the local player, a server
 * opponent, randomized bots scaled to the local player, and stage computers derived from stage and
 * mission indices.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Procurios.Public;

public class GameData : MonoBehaviour {
	
	//Static Variables : 이 스크립트는 변수가 선언된 현재씬이 아니면 초기화 되지 않는다.
	public static Game game = new Game();
	public static User user	= new User();
	public static EventData eventData = new EventData();
	public static Record record = new Record();
	
	/// <summary>
	/// Pets and runes are looked up by their Code string; the equipment lists are looked up by
	/// integer Type. Both go through the linear Get*Index searches below, which return the first
	/// match or -1.
	/// </summary>
	public static System.Collections.Generic.List<Pet> pets = new System.Collections.Generic.List<Pet>();
	public static System.Collections.Generic.List<Weapon> weapons = new System.Collections.Generic.List<Weapon>();
	public static System.Collections.Generic.List<Wrist> wrists = new System.Collections.Generic.List<Wrist>();
	public static System.Collections.Generic.List<Finger> fingers = new System.Collections.Generic.List<Finger>();
	public static System.Collections.Generic.List<Uniform> uniforms = new System.Collections.Generic.List<Uniform>();
	public static System.Collections.Generic.List<Animal> animals = new System.Collections.Generic.List<Animal>();
	public static System.Collections.Generic.List<Bird> birds = new System.Collections.Generic.List<Bird>();
	public static System.Collections.Generic.List<Rune> runes = new System.Collections.Generic.List<Rune>();
	
	/// <summary>
	/// This is null until ResetDailyMission runs. GetSavingData creates it on demand, and
	/// LoadGameData resets it before copying saved values into the same three slots.
	/// </summary>
	public static DailyMission[] dailyMissions;
	public static PlayerData opponentInfo = new PlayerData();

	public static bool OnRankGame = false;
	public static bool ImmediatelyAfterPlay = false;
	/// <summary>
	/// Gate for SaveGameData: while this is false, every save request returns without writing.
	/// Changes made before the stored data has been loaded therefore cannot overwrite it. Nothing
	/// in this class sets it to true.
	/// </summary>
	public static bool SuccessLoadGameData = false;
    
	public static int ContinuousPlayCount = 0;
	
	public static SpecialRankType SRankType = SpecialRankType.Normal;

	//Set & Get
	public static void SetSelectedPetCode(int Index, string Value)
	{
		// Each slot gets its own key built from the index, so index 1 writes "SelectedPetCode1".
		// GetMyPlayerData reads slots 0 and 1 and matches them against pets by Code.
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("SelectedPetCode{0}", Index);
		PlayerPrefs.SetString(sb.ToString(), Value);
	}

	/// <summary>
	/// Returns an empty string for a slot that was never set. GetPetIndex then finds no pet unless
	/// some pet's Code is empty, so the slot counts as unequipped.
	/// </summary>
	public static string GetSelectedPetCode(int Index)
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("SelectedPetCode{0}", Index);
		return PlayerPrefs.GetString(sb.ToString(), string.Empty);
	}

	public static void SetSelectedRuneCode(int Index, string Value)
	{
		// Rune slots follow the same key scheme. GetMyPlayerData sums the damage of slots 0 to 2,
		// and a slot whose code matches no owned rune adds nothing.
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("SelectedRuneCode{0}", Index);
		PlayerPrefs.SetString(sb.ToString(), Value);
	}

	/// <summary>
	/// An unset slot yields an empty string, which GetRuneIndex turns into -1.
	/// </summary>
	public static string GetSelectedRuneCode(int Index)
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("SelectedRuneCode{0}", Index);
		return PlayerPrefs.GetString(sb.ToString(), string.Empty);
	}

	public static int SelectedWeaponType
	{
		get
		{
			// If the stored weapon type is not owned, the stored value is rewritten to 0 before it
			// is returned. For example, a stored 5 with no type-5 weapon in weapons comes back as
			// 0, and later reads return 0 without another write.
			if(GetWeaponIndex(PlayerPrefs.GetInt("SelectedWeaponType", 0)) < 0)
			{
				PlayerPrefs.SetInt("SelectedWeaponType", 0);
			}
			return PlayerPrefs.GetInt("SelectedWeaponType", 0);
		}
		set
		{
			PlayerPrefs.SetInt("SelectedWeaponType", value);
		}
	}
	
	public static int SelectedWristType
	{
		get
		{
			// The check reads with default 0, but the reset and the return use -1, which callers
			// treat as nothing equipped. Trace with the key missing: even when a type-0 wrist
			// exists and the check passes, the return still yields -1 because the key is absent.
			if(GetWristIndex(PlayerPrefs.GetInt("SelectedWristType", 0)) < 0)
			{
				PlayerPrefs.SetInt("SelectedWristType", -1);
			}
			return PlayerPrefs.GetInt("SelectedWristType", -1);
		}
		set
		{
			PlayerPrefs.SetInt("SelectedWristType", value);
		}
	}
	
	public static int SelectedFingerType
	{
		get
		{
			// Same scheme as SelectedWristType: a stored type that is not owned is rewritten to
			// -1, meaning no finger item equipped.
			if(GetFingerIndex(PlayerPrefs.GetInt("SelectedFingerType", 0)) < 0)
			{
				PlayerPrefs.SetInt("SelectedFingerType", -1);
			}
			return PlayerPrefs.GetInt("SelectedFingerType", -1);
		}
		set
		{
			PlayerPrefs.SetInt("SelectedFingerType", value);
		}
	}
	
	public static int SelectedUniformType
	{
		get
		{
			// Behaves like SelectedWeaponType: an unowned stored type falls back to 0, the type
			// SetInitialData gives every new save.
			if(GetUniformIndex(PlayerPrefs.GetInt("SelectedUniformType", 0)) < 0)
			{
				PlayerPrefs.SetInt("SelectedUniformType", 0);
			}
			return PlayerPrefs.GetInt("SelectedUniformType", 0);
		}
		set
		{
			PlayerPrefs.SetInt("SelectedUniformType", value);
		}
	}
	
	public static int SelectedAnimalType
	{
		get
		{
			// Unowned or missing animal selections resolve to -1. GetMyPlayerData then leaves
			// playerData.animal at its default.
			if(GetAnimalIndex(PlayerPrefs.GetInt("SelectedAnimalType", 0)) < 0)
			{
				PlayerPrefs.SetInt("SelectedAnimalType", -1);
			}
			return PlayerPrefs.GetInt("SelectedAnimalType", -1);
		}
		set
		{
			PlayerPrefs.SetInt("SelectedAnimalType", value);
		}
	}

	public static int SelectedBirdType
	{
		get
		{
			// Resolves to -1 when the stored bird is not owned. GetMyPlayerData copies the integer
			// straight into playerData.bird.
			if(GetBirdIndex(PlayerPrefs.GetInt("SelectedBirdType", 0)) < 0)
			{
				PlayerPrefs.SetInt("SelectedBirdType", -1);
			}
			return PlayerPrefs.GetInt("SelectedBirdType", -1);
		}
		set
		{
			PlayerPrefs.SetInt("SelectedBirdType", value);
		}
	}

	public static string URLImage
	{
		get
		{
			// The literal "none" is the absent marker, the same value bots and computers put in
			// URL_ImageUser.
			return PlayerPrefs.GetString("URLImage", "none");
		}
		set
		{
			PlayerPrefs.SetString("URLImage", value);
		}
	}

	public static string URLLink
	{
		get
		{
			return PlayerPrefs.GetString("URLLink", "none");
		}
		set
		{
			PlayerPrefs.SetString("URLLink", value);
		}
	}

	//골드/캐시 구매
	//Gold, Cash
	public static void PurchaseGold(int Gold, int Cash)
	{
		// Adds gold and subtracts the cash price without checking the balance, so callers must
		// confirm the player can afford it first.
		user.Gold.Add(Gold);
		user.Cash.Add(-Cash);
		SaveGameData();
	}
	
	/// <summary>
	/// Maps a store product slot from 0 to 5 to its cash amount, for example slot 2 gives 120. Any
	/// other index returns 0.
	/// </summary>
	public static int GetQuantityCash(int productIndex)
	{
		int CashCount = 0;
		switch(productIndex)
		{
		case 0:
			CashCount = 20;
			break;
			
		case 1:
			CashCount = 55;
			break;
			
		case 2:
			CashCount = 120;
			break;
			
		case 3:
			CashCount = 360;
			break;
			
		case 4:
			CashCount = 675;
			break;
			
		case 5:
			CashCount = 1450;
			break;
		}
		return CashCount;
	}
	
	/// <summary>
	/// Credits purchased cash plus any active discount bonus, counts the purchase, refreshes the
	/// wallet display if the main UI exists, plays a sound and reports the credited total.
	/// </summary>
	public static void BuyCash(int Quantity)
	{
		int addedCash = 0;
		if(game.discount > 0f)
		{
			// The bonus is the quantity times game.discount, rounded up. With Quantity 120 and
			// discount 0.5, addedCash is 60, so 180 is credited and shown.
			addedCash = Mathf.CeilToInt(Quantity * game.discount);
			Quantity += addedCash;
		}
		// PurchaseCash saves once. PurhcaseCount is incremented afterwards, so the following
		// SaveGameData call is what stores the new count.
		PurchaseCash(Quantity);
		user.PurhcaseCount++;
		SaveGameData();
		if(Mng_MainUI.instance != null)
		{
			Mng_MainUI.instance.Renew_Wallet(false);
		}
		FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
		if(Mng_MessageBox.instance != null)
		{
			// The message uses Quantity after the bonus was added, so the player sees the total
			// credited rather than the base pack size.
			Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("BuyCash"), Quantity.ToString("N0")));
		}
	}
	
	/// <summary>
	/// Adds cash and saves. Unlike BuyCash, it does not touch PurhcaseCount and shows no UI.
	/// </summary>
	public static void PurchaseCash(int Cash)
	{
		user.Cash.Add(Cash);
		SaveGameData();
	}
	
	/// <summary>
	/// Gold and Cash are added as signed amounts, so negative arguments deduct from the wallet.
	/// </summary>
	public static void ModifyWallet(int Gold, int Cash)
	{
		user.Gold.Add(Gold);
		user.Cash.Add(Cash);
		SaveGameData();
	}
	
	//코인
	public static void AddCoin(int coin, System.DateTime time)
	{
		// Stores the caller's time as the new charging reference together with the added coins.
		user.Coin.Add(coin);
		user.CoinChargingTime = time;
		SaveGameData();
	}
	
	/// <summary>
	/// Trades cash for coins. The cash amount is subtracted as given, with no balance check.
	/// </summary>
	public static void PurchaseCoin(int Coin, int Cash)
	{
		user.Coin.Add(Coin);
		user.Cash.Add(-Cash);
		SaveGameData();
	}
	
	/// <summary>
	/// Subtracts without a floor, unlike ConsumeMaxCoin, so the coin count can go below zero here.
	/// </summary>
	public static void ConsumeCoin(int coin)
	{
		user.Coin.Add(-coin);
		SaveGameData();
	}
	
	/// <summary>
	/// Spends exactly one coin, clamps the result at 0, and restarts the charging clock at the
	/// given time. A player with 0 coins stays at 0 but still gets the new charging time.
	/// </summary>
	public static void ConsumeMaxCoin(System.DateTime time)
	{
		user.Coin.Add(-1);
		if(user.Coin.get() < 0)
		{
			user.Coin.set(0);
		}
		user.CoinChargingTime = time;
		SaveGameData();
	}
	
	//펫/장비 구매, 강화
	public static void PurchasePet(Pet pet, int gold, int cash)
	{
		// The pet's ability rates are initialized before it joins the list. Its head type is also
		// recorded in the collection, which feeds the Book count in GetMyPlayerData.
		pet.InitAbilitiesRate(true);
		pets.Add(pet);
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		// AddCollectPet saves on its own, so this purchase writes GameData twice; the second write
		// stores the wallet changes.
		AddCollectPet(pet.TypeOfHead);
		SaveGameData();
	}

	/// <summary>
	/// Initializes the rune's abilities, adds it to runes, deducts both prices and saves.
	/// </summary>
	public static void PurchaseRune(Rune rune, int gold, int cash)
	{
		rune.InitAbilities();
		runes.Add(rune);
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		SaveGameData();
	}
	
	/// <summary>
	/// Each purchase appends a new item even if one of that type is already owned. The Get*Index
	/// lookups return only the first match.
	/// </summary>
	public static void PurchaseWeapon(int type, int gold, int cash)
	{
		weapons.Add(new Weapon(type));
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		SaveGameData();
	}
	
	public static void PurchaseWrist(int type, int gold, int cash)
	{
		wrists.Add(new Wrist(type));
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		SaveGameData();
	}
	
	public static void PurchaseFinger(int type, int gold, int cash)
	{
		fingers.Add(new Finger(type));
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		SaveGameData();
	}
	
	public static void PurchaseUniform(int type, int gold, int cash)
	{
		uniforms.Add(new Uniform(type));
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		SaveGameData();
	}
	
	public static void PurchaseAnimal(int type, int gold, int cash)
	{
		animals.Add(new Animal(type));
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		SaveGameData();
	}
	
	public static void PurchaseBird(int type, int gold, int cash)
	{
		birds.Add(new Bird(type));
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		SaveGameData();
	}

	/// <summary>
	/// Buys one extra rune slot per call at the given cash price.
	/// </summary>
	public static void PurchaseRuneSlot(int cash)
	{
		user.RuneSlot.Add(1);
		user.Cash.Add(-cash);
		SaveGameData();
	}
	
	/// <summary>
	/// The type must already be owned. GetWeaponIndex returns -1 otherwise, and indexing with -1
	/// throws before any gold or cash is deducted.
	/// </summary>
	public static void UpgradeWeapon(int type, int amount, int gold, int cash)
	{
		weapons[GetWeaponIndex(type)].Level.Add(amount);
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		SaveGameData();
	}
	
	public static void UpgradeWrist(int type, int amount, int gold, int cash)
	{
		wrists[GetWristIndex(type)].Level.Add(amount);
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		SaveGameData();
	}
	
	public static void UpgradeFinger(int type, int amount, int gold, int cash)
	{
		fingers[GetFingerIndex(type)].Level.Add(amount);
		user.Gold.Add(-gold);
		user.Cash.Add(-cash);
		SaveGameData();
	}
	
	/// <summary>
	/// Removes only the first pet whose Code matches, and saves even when nothing matched.
	/// </summary>
	public static void RemovePet(string code)
	{
		for(int i = 0; i < pets.Count; i++)
		{
			if(code == pets[i].Code)
			{
				pets.RemoveAt(i);
				break;
			}
		}
		
		SaveGameData();
	}

	public static void RemoveRune(string code)
	{
		for(int i = 0; i < runes.Count; i++)
		{
			if(code == runes[i].Code)
			{
				runes.RemoveAt(i);
				break;
			}
		}
		SaveGameData();
	}
	
	/// <summary>
	/// Applies the pet's pending LevelUp amount, caps the level at 29 and clears the pending
	/// amount. For example, level 27 with LevelUp 4 gives 31, which is stored as 29.
	/// </summary>
	public static void LevelUpPet(int petIndex)
	{
		pets[petIndex].Level.Add(pets[petIndex].LevelUp);
		if(pets[petIndex].Level.get() >= 30)
		{
			pets[petIndex].Level.set(29);
		}
		pets[petIndex].LevelUp = 0;
		SaveGameData();
	}
	
	/// <summary>
	/// Linear search by Code; returns the first matching index, or -1 when none matches or the list
	/// is empty.
	/// </summary>
	public static int GetPetIndex(string Code)
	{
		int result = -1;
		for(int i = 0; i < pets.Count; i++)
		{
			if(Code == pets[i].Code)
			{
				result = i;
				break;
			}
		}
		
		return result;
	}

	public static int GetRuneIndex(string Code)
	{
		int result = -1;
		for(int i = 0; i < runes.Count; i++)
		{
			if(Code == runes[i].Code)
			{
				result = i;
				break;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// The equipment lookups below all compare the integer Type in the same way. -1 means not
	/// owned, and the Selected*Type getters rely on that.
	/// </summary>
	public static int GetWeaponIndex(int Type)
	{
		int result = -1;
		for(int i = 0; i < weapons.Count; i++)
		{
			if(Type == weapons[i].Type)
			{
				result = i;
				break;
			}
		}
		
		return result;
	}
	
	public static int GetWristIndex(int Type)
	{
		int result = -1;
		for(int i = 0; i < wrists.Count; i++)
		{
			if(Type == wrists[i].Type)
			{
				result = i;
				break;
			}
		}
		
		return result;
	}
	
	public static int GetFingerIndex(int Type)
	{
		int result = -1;
		for(int i = 0; i < fingers.Count; i++)
		{
			if(Type == fingers[i].Type)
			{
				result = i;
				break;
			}
		}
		
		return result;
	}
	
	public static int GetUniformIndex(int Type)
	{
		int result = -1;
		for(int i = 0; i < uniforms.Count; i++)
		{
			if(Type == uniforms[i].Type)
			{
				result = i;
				break;
			}
		}
		
		return result;
	}
	
	public static int GetAnimalIndex(int Type)
	{
		int result = -1;
		for(int i = 0; i < animals.Count; i++)
		{
			if(Type == animals[i].Type)
			{
				result = i;
				break;
			}
		}
		
		return result;
	}
	
	public static int GetBirdIndex(int Type)
	{
		int result = -1;
		for(int i = 0; i < birds.Count; i++)
		{
			if(Type == birds[i].Type)
			{
				result = i;
				break;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Applies a match result to RankPoint and decides whether the stored league and tier move to
	/// the values User derives from the new points. While ProtectCount is above 0, a result only
	/// uses up one protection and leaves league and tier unchanged. The return value is true
	/// whenever league and tier were rewritten, which covers both promotion and demotion.
	/// </summary>
	public static bool AddLeaguePoint(int rankPoint)
	{
		int currentLeague = user.League.get();
		int currentTier = user.Tier.get();
		
		user.RankPoint.Add(rankPoint);
		
		// RankPoint is clamped to 0 to 2999. For example, 2950 plus 80 is stored as 2999, and 40
		// minus 60 is stored as 0.
		if(user.RankPoint.get() <= 0)
		{
			user.RankPoint.set(0);
		}
		else if(user.RankPoint.get() >= 3000)
		{
			user.RankPoint.set(2999);
		}
		
		bool tierChanged = false;
		// Protection applies only while the count is positive. Once it reaches 0, the comparison
		// below runs on every result.
		if(user.ProtectCount.get() <= 0)
		{
			// The real league and tier are read after RankPoint has been updated and clamped, so
			// they reflect this match.
			int realLeague = user.GetRealLeague();
			int realTier = user.GetRealTier();
			//승리한 경우
			if(rankPoint > 0)
			{
				//챔피언 리그, 원더러 3이 아닌 경우에만 (원더러 3에 도달하거나 넘어서는 경우 보호 없이 승급)
				if(currentLeague < 9 || currentTier < 2)
				{
					// On a win in league 9 at tier 2 or above the whole comparison is skipped, so
					// tierChanged stays false and the stored league and tier are left as they are.
					if(currentLeague == realLeague)
					{
						if(currentTier == realTier)
						{
							tierChanged = false;
						}
						else
						{
							tierChanged = true;
						}
					}
					else
					{
						tierChanged = true;
					}
				}
			}
			else //패배한 경우
			{
				// A loss always compares, so a drop below the current tier's range is written back
				// at once.
				if(currentLeague == realLeague)
				{
					if(currentTier == realTier)
					{
						tierChanged = false;
					}
					else
					{
						tierChanged = true;
					}
				}
				else
				{
					tierChanged = true;
				}
			}

			// Any change resets ProtectCount to 0. A new tier therefore starts with no protected
			// losses unless something else sets the count.
			if(tierChanged)
			{
				user.League.set(realLeague);
				user.Tier.set(realTier);
				user.ProtectCount.set(0);
			}
		}
		else
		{
			// The protected branch counts down and clamps at 0. A count of 2 absorbs two results
			// before the comparison runs again.
			user.ProtectCount.Add(-1);
			if(user.ProtectCount.get() < 0)
			{
				user.ProtectCount.set(0);
			}
		}
		SaveGameData();

		return tierChanged;
	}

	/// <summary>
	/// Computes the point line of a league and tier by treating each league as three tiers of 100
	/// points. For example, league 2 tier 1 gives (6 + 1) * 100 = 700.
	/// </summary>
	public static int GetLeagueDownCutLine(int league, int tier)
	{
		return (((league * 3) + tier) * 100); 
	}


	/////////// FBInviteID ///////////

	public static void AddFBInviteID(string FBID)
	{
		// The invite list is stored as a JSON object holding one array under "FBInviteID". A
		// missing or unparsable value is replaced with an empty list before the id is added.
		string fbInvite = PlayerPrefs.GetString("FBInviteID", string.Empty);
		if(string.IsNullOrEmpty(fbInvite))
		{
			fbInvite = InitFBInviteID();
		}
		
		// Decoding yields a Hashtable only for a JSON object. Anything else makes table null, and
		// the stored value is reinitialized.
		Hashtable table = JSON.JsonDecode(fbInvite) as Hashtable;
		if(table == null)
		{
			fbInvite = InitFBInviteID();
			table = JSON.JsonDecode(fbInvite) as Hashtable;
		}
		
		if(table != null)
		{
			// The cast assumes the array sits under the same key. A missing key gives null and the
			// add is skipped.
			ArrayList fbInviteIDList = (ArrayList)table["FBInviteID"];
			if(fbInviteIDList != null)
			{
				bool isNew = true;
				for(int i = 0; i < fbInviteIDList.Count; i++)
				{
					if(string.Equals(FBID, fbInviteIDList[i].ToString()))
					{
						isNew = false;
						break;
					}
				}
				
				// The id is appended and written back only when it is not already present, so
				// adding the same id twice stores it once.
				if(isNew)
				{
					fbInviteIDList.Add(FBID);
					table["FBInviteID"] = fbInviteIDList;
					fbInvite = JSON.JsonEncode(table);
					PlayerPrefs.SetString("FBInviteID", fbInvite);
				}
			}
		}
		
		// SaveGameData copies this key's string into the GameData blob, which is why it runs after
		// the PlayerPrefs write.
		SaveGameData();
	}
	
	/// <summary>
	/// Read-only check: an empty or unparsable value counts as not present, and nothing is
	/// initialized here.
	/// </summary>
	public static bool IsExistInFBInviteID(string FBID)
	{
		string fbInvite = PlayerPrefs.GetString("FBInviteID", string.Empty);
		if(string.IsNullOrEmpty(fbInvite))
		{
			return false;
		}
		
		bool exists = false;
		Hashtable table = JSON.JsonDecode(fbInvite) as Hashtable;
		if(table != null)
		{
			ArrayList fbInviteIDList = (ArrayList)table["FBInviteID"];
			if(fbInviteIDList != null)
			{
				for(int i = 0; i < fbInviteIDList.Count; i++)
				{
					if(string.Equals(FBID, fbInviteIDList[i].ToString()))
					{
						exists = true;
						break;
					}
				}
			}
		}
		
		return exists;
	}
	
	/// <summary>
	/// Writes an empty list under the key and returns the same JSON text, so callers can decode it
	/// without reading PlayerPrefs again.
	/// </summary>
	private static string InitFBInviteID()
	{
		Hashtable table = new Hashtable();
		ArrayList inviteIDList = new ArrayList();
		
		table["FBInviteID"] = inviteIDList;
		
		string fbInvite = JSON.JsonEncode(table);
		PlayerPrefs.SetString("FBInviteID", fbInvite);
		
		return fbInvite;
	}

	/////////// GiftCode /////////

	public static void AddGiftCode(string giftCode)
	{
		// Same storage pattern as the invite ids, under the "GiftCode" key. It records redeemed
		// codes without duplicates.
		string g_code = PlayerPrefs.GetString("GiftCode", string.Empty);
		if(string.IsNullOrEmpty(g_code))
		{
			g_code = InitGiftCode();
		}
		
		Hashtable table = JSON.JsonDecode(g_code) as Hashtable;
		if(table == null)
		{
			g_code = InitGiftCode();
			table = JSON.JsonDecode(g_code) as Hashtable;
		}
		
		if(table != null)
		{
			ArrayList codeList = (ArrayList)table["GiftCode"];
			if(codeList != null)
			{
				bool isNew = true;
				for(int i = 0; i < codeList.Count; i++)
				{
					if(string.Equals(giftCode, codeList[i].ToString()))
					{
						isNew = false;
						break;
					}
				}
				
				if(isNew)
				{
					codeList.Add(giftCode);
					table["GiftCode"] = codeList;
					g_code = JSON.JsonEncode(table);
					PlayerPrefs.SetString("GiftCode", g_code);
				}
			}
		}

		SaveGameData();
	}

	/// <summary>
	/// Returns false when the key is empty or the stored value does not decode to the expected
	/// object and array.
	/// </summary>
	public static bool IsExistInGiftCode(string giftCode)
	{
		string g_code = PlayerPrefs.GetString("GiftCode", string.Empty);
		if(string.IsNullOrEmpty(g_code))
		{
			return false;
		}
		
		bool exists = false;
		Hashtable table = JSON.JsonDecode(g_code) as Hashtable;
		if(table != null)
		{
			ArrayList codeList = (ArrayList)table["GiftCode"];
			if(codeList != null)
			{
				for(int i = 0; i < codeList.Count; i++)
				{
					if(string.Equals(giftCode, codeList[i].ToString()))
					{
						exists = true;
						break;
					}
				}
			}
		}
		
		return exists;
	}
	
	/// <summary>
	/// Seeds the key with an empty code list and returns its JSON text.
	/// </summary>
	private static string InitGiftCode()
	{
		Hashtable table = new Hashtable();
		ArrayList giftCodeList = new ArrayList();
		
		table["GiftCode"] = giftCodeList;
		
		string g_code = JSON.JsonEncode(table);
		PlayerPrefs.SetString("GiftCode", g_code);
		
		return g_code;
	}
	

	/////////// Gift /////////


	public static void AddGift(int Type, int Count, string Sender, string Message, int ValidDay, string Code, string MessageInPopup)
	{
		// Adds one mailbox entry unless an entry with the same Code is already stored. The mailbox
		// is saved, the game data is saved and the mailbox UI is refreshed even when the gift was
		// a duplicate.
		Hashtable table = GetGiftHashtables();
		if(table != null)
		{
			ArrayList gifts = (ArrayList)table["Mailbox"];
			if(gifts != null)
			{
				// Codes are compared as strings, so a code stored as a number is matched through
				// its text form.
				bool isNewCode = true;
				for(int i = 0; i < gifts.Count; i++)
				{
					Hashtable elem = (Hashtable)gifts[i];
					if(string.Equals(Code, elem["Code"].ToString()))
					{
						isNewCode = false;
						break;
					}
				}
				
				if(isNewCode)
				{
					// An empty Code gets a random numeric code from GetRandomValue(1, 1000000). A
					// new one is drawn until no stored entry uses it.
					if(string.IsNullOrEmpty(Code))
					{
						while(true)
						{
							bool isUnique = true;
							Code = FrequentFunction.GetRandomValue(1, 1000000).ToString();
							for(int i = 0; i < gifts.Count; i++)
							{
								Hashtable elem = (Hashtable)gifts[i];
								if(string.Equals(Code, elem["Code"].ToString()))
								{
									isUnique = false;
								}
							}
							
							if(isUnique)
							{
								break;
							}
						}
					}
					// A non-positive validity falls back to 90 days.
					if(ValidDay <= 0)
					{
						ValidDay = 90;
					}
					Hashtable gift = new Hashtable();
					gift["Type"] = Type;
					gift["Count"] = Count;
					gift["Sender"] = Sender;
					gift["Message"] = Message;
					// Expiry starts from the server date truncated to midnight. A gift added at
					// 14:30 with ValidDay 7 therefore expires at midnight seven days later, stored
					// as yyyyMMddHHmmss.
					gift["EndTime"] = ChangeToDate(GameServerManager.Instance.GetCurrentServerTime()).AddDays(ValidDay).ToString("yyyyMMddHHmmss");
					gift["Code"] = Code;
					gift["Used"] = 0;
					
					gifts.Add(gift);
					
					// The mailbox is rewritten before the popup, so a popup action that opens the
					// mailbox sees the new entry.
					GameData.SaveMailbox(gifts);
					if(!string.IsNullOrEmpty(MessageInPopup) && Mng_MessageBox.instance != null)
					{
						Mng_MessageBox.instance.CreateMessageBox_GoToMailbox(Type, Count, MessageInPopup);
					}
				}
			}
		}
		
		SaveGameData();
		if(Mng_MainUI.instance != null)
		{
			Mng_MainUI.instance.RenewMailbox();
		}
	}

	/// <summary>
	/// Writes an empty mailbox and returns it as stored.
	/// </summary>
	private static string InitGifts()
	{
		ArrayList gifts = new ArrayList();
		
		GameData.SaveMailbox(gifts);
		return LoadMailboxJSON();
	}
	
	/// <summary>
	/// Returns the decoded mailbox object. An empty or non-object stored value is replaced by an
	/// empty mailbox first, so a usable table is returned after the reset.
	/// </summary>
	private static Hashtable GetGiftHashtables()
	{
		string mailbox = LoadMailboxJSON();
		if(string.IsNullOrEmpty(mailbox))
		{
			mailbox = InitGifts();
		}
		
		Hashtable table = JSON.JsonDecode(mailbox) as Hashtable;
		if(table == null)
		{
			mailbox = InitGifts();
		}
		
		// The value is decoded again unconditionally, so the returned table reflects whatever
		// string is now stored, repaired or not.
		table = JSON.JsonDecode(mailbox) as Hashtable;
		
		return table;
	}
	
	/// <summary>
	/// Returns unused gifts as Gift objects after pruning expired ones. When there are none it
	/// returns null, not an empty array.
	/// </summary>
	public static Gift[] GetGifts()
	{
		// Pruning runs first, so an expired gift is removed from storage before it could be
		// listed.
		RenewAllGifts();
		
		Gift[] giftList = null;
		Hashtable table = GetGiftHashtables();
		if(table != null)
		{
			ArrayList gifts = (ArrayList)table["Mailbox"];
			if(gifts != null && gifts.Count > 0)
			{
				ArrayList availableGiftList = new ArrayList();
				for(int i = 0; i < gifts.Count; i++)
				{
					Hashtable gift = (Hashtable)gifts[i];
					// Used is read through its text form, so a stored 0 in any numeric form counts
					// as available and 1 counts as claimed.
					if(Convert.ToInt32(gift["Used"].ToString()) <= 0)
					{
						availableGiftList.Add(gift);
					}
				}
				
				if(availableGiftList.Count > 0)
				{
					giftList = new Gift[availableGiftList.Count];
					for(int i = 0; i < availableGiftList.Count; i++)
					{
						Hashtable gift = (Hashtable)availableGiftList[i];
						giftList[i] = new Gift();
						
						giftList[i].Type = Convert.ToInt32(gift["Type"].ToString());
						giftList[i].Count = Convert.ToInt32(gift["Count"].ToString());
						giftList[i].Sender = gift["Sender"].ToString();
						giftList[i].Message = gift["Message"].ToString();
						giftList[i].EndTime = gift["EndTime"].ToString();
						giftList[i].Code = gift["Code"].ToString();
						giftList[i].Used = Convert.ToInt32(gift["Used"].ToString());
						
					}
				}
			}
		}
		
		return giftList;
	}
	
	/// <summary>
	/// Marks every entry with a matching Code as used and writes the mailbox. It does not call
	/// SaveGameData, so the GameData copy of the mailbox catches up on the next save.
	/// </summary>
	public static void UseGift(string Code)
	{
		Hashtable table = GetGiftHashtables();
		if(table != null)
		{
			ArrayList gifts = (ArrayList)table["Mailbox"];
			if(gifts != null)
			{
				for(int i = 0; i < gifts.Count; i++)
				{
					Hashtable gift = (Hashtable)gifts[i];
					if(string.Equals(Code, gift["Code"].ToString()))
					{
						gift["Used"] = 1;
						gifts[i] = gift;
					}
				}
				
				GameData.SaveMailbox(gifts);
			}
		}
	}
	
	/// <summary>
	/// Removes every gift whose EndTime is before the current server time and writes the mailbox
	/// back. Like UseGift, it leaves GameData to the next save.
	/// </summary>
	public static void RenewAllGifts()
	{		
		Hashtable table = GetGiftHashtables();
		if(table != null)
		{
			ArrayList gifts = (ArrayList)table["Mailbox"];
			if(gifts != null)
			{
				// Each pass removes at most one expired entry and then rescans from the start,
				// because RemoveAt shifts later indices. The loop ends on the first pass that
				// finds nothing expired.
				while(true)
				{
					bool noneExpired = true;
					for(int i = 0; i < gifts.Count; i++)
					{
						Hashtable gift = (Hashtable)gifts[i];
						// ParseExact throws on an EndTime that does not match the format, and the
						// exception propagates to the caller of RenewAllGifts.
						DateTime endTime = DateTime.ParseExact(gift["EndTime"].ToString(), "yyyyMMddHHmmss", null);
						if((endTime - GameServerManager.Instance.GetCurrentServerTime()).TotalSeconds < 0)
						{
							gifts.RemoveAt(i);
							noneExpired = false;
							break;
						}
					}
					
					if(noneExpired)
					{
						break;
					}
				}
				
				// The pruned list is written even when nothing was removed.
				GameData.SaveMailbox(gifts);
			}
		}
	}
	
	/// <summary>
	/// Wraps the list under "Mailbox", the shape GetGiftHashtables and the other readers expect.
	/// </summary>
	private static void SaveMailbox(ArrayList arraylist)
	{
		Hashtable table = new Hashtable();
		table["Mailbox"] = arraylist;
		
		string mailbox = JSON.JsonEncode(table);
		
		PlayerPrefs.SetString("Mailbox", mailbox);
	}
	
	/// <summary>
	/// Returns an empty string when no mailbox exists yet; GetGiftHashtables treats that as a
	/// signal to initialize.
	/// </summary>
	private static string LoadMailboxJSON()
	{
		return PlayerPrefs.GetString("Mailbox", string.Empty);
	}
	
	/////////// CollectPet ///////////

	public static void AddCollectPet(int petType)
	{
		// Keeps the set of pet head types ever bought as a JSON array under "CollectPet", adding
		// each type once.
		string c_pet = PlayerPrefs.GetString("CollectPet", string.Empty);
		if(string.IsNullOrEmpty(c_pet))
		{
			c_pet = InitCollectPet();
		}
		
		Hashtable table = JSON.JsonDecode(c_pet) as Hashtable;
		if(table == null)
		{
			c_pet = InitCollectPet();
			table = JSON.JsonDecode(c_pet) as Hashtable;
		}
		
		if(table != null)
		{
			ArrayList petList = (ArrayList)table["CollectPet"];
			if(petList != null)
			{
				bool isNew = true;
				for(int i = 0; i < petList.Count; i++)
				{
					// Elements go through Convert.ToInt32, so they compare correctly with the int
					// argument whatever numeric type the decoder produced.
					if(petType == Convert.ToInt32(petList[i]))
					{
						isNew = false;
						break;
					}
				}
				
				if(isNew)
				{
					petList.Add(petType);
					table["CollectPet"] = petList;
					PlayerPrefs.SetString("CollectPet", JSON.JsonEncode(table));
				}
			}
		}
		
		SaveGameData();
	}
	
	/// <summary>
	/// Returns true only if the stored array contains the head type. A missing or unparsable key
	/// gives false.
	/// </summary>
	public static bool IsExistPetInCollect(int petType)
	{
		string c_pet = PlayerPrefs.GetString("CollectPet", string.Empty);
		if(string.IsNullOrEmpty(c_pet))
		{
			return false;
		}
		
		bool exists = false;
		Hashtable table = JSON.JsonDecode(c_pet) as Hashtable;
		if(table != null)
		{
			ArrayList petList = (ArrayList)table["CollectPet"];
			if(petList != null)
			{
				for(int i = 0; i < petList.Count; i++)
				{
					if(petType == Convert.ToInt32(petList[i]))
					{
						exists = true;
						break;
					}
				}
			}
		}
		
		return exists;
	}
	
	/// <summary>
	/// Writes an empty collection and returns its JSON text.
	/// </summary>
	private static string InitCollectPet()
	{
		Hashtable table = new Hashtable();
		ArrayList petList = new ArrayList();
		
		table["CollectPet"] = petList;
		
		string c_pet = JSON.JsonEncode(table);
		PlayerPrefs.SetString("CollectPet", c_pet);
		
		return c_pet;
	}

	/// <summary>
	/// Counts distinct head types collected, the value GetMyPlayerData sends as Book. A missing or
	/// unreadable key counts as 0.
	/// </summary>
	public static int GetCountOfPurchasePet()
	{
		int result = 0;
		
		string c_pet = PlayerPrefs.GetString("CollectPet", string.Empty);
		if(!string.IsNullOrEmpty(c_pet))
		{
			Hashtable table = JSON.JsonDecode(c_pet) as Hashtable;
			if(table != null)
			{
				ArrayList petList = (ArrayList)table["CollectPet"];
				if(petList != null)
				{
					result = petList.Count;
				}
			}
		}
		
		return result;
	}
	
	//일일로그인보상
	public static bool IsDayFirstLogin()
	{
		// Both sides are reduced to their calendar dates, so only the date matters. A last login
		// at 23:59 and a check at 00:01 the next day give one day, which is true; a second check
		// on the same day gives 0, which is false.
		bool result = false;
		TimeSpan ts = DateTime.ParseExact(GameServerManager.Instance.GetCurrentServerTime().ToString("yyyyMMdd"), "yyyyMMdd", null)
			- DateTime.ParseExact(eventData.LastLoginTime.ToString("yyyyMMdd"), "yyyyMMdd", null);
		if(ts.TotalDays > 0)
		{
			result = true;
		}
		
		return result;
	}	
	
	public static void SetLastLoginDate()
	{
		// Stores midnight of the server date, so LastLoginTime carries no time of day once it has
		// been set here.
		eventData.LastLoginTime = DateTime.ParseExact(GameServerManager.Instance.GetCurrentServerTime().ToString("yyyyMMdd"), "yyyyMMdd", null);
		SaveGameData();
	}
	
	//초대보상형 이벤트
	public static void CheckInitDailyInvite()
	{
		// On the first call of a new server day this resets the daily invite counters and forgets
		// which ids were invited.
		if(IsDayFirstInvite())
		{
			// SetLastInviteDate saves before the counters below are cleared, so those resets reach
			// GameData only with the next save.
			SetLastInviteDate();
			eventData.InviteCount.set(0);
			// The key ends up deleted. AddFBInviteID then finds it empty and reinitializes an
			// empty list.
			PlayerPrefs.SetString("FBInviteID", string.Empty);
			PlayerPrefs.DeleteKey("FBInviteID");
			eventData.InviteBonusCash.set(0);
		}
	}
	
	/// <summary>
	/// Uses the same date-only comparison as IsDayFirstLogin, against LastInviteTime.
	/// </summary>
	private static bool IsDayFirstInvite()
	{
		bool result = false;
		TimeSpan ts = DateTime.ParseExact(GameServerManager.Instance.GetCurrentServerTime().ToString("yyyyMMdd"), "yyyyMMdd", null)
			- DateTime.ParseExact(eventData.LastInviteTime.ToString("yyyyMMdd"), "yyyyMMdd", null);
		if(ts.TotalDays > 0)
		{
			result = true;
		}
		
		return result;
	}
	
	private static void SetLastInviteDate()
	{
		eventData.LastInviteTime = DateTime.ParseExact(GameServerManager.Instance.GetCurrentServerTime().ToString("yyyyMMdd"), "yyyyMMdd", null);
		SaveGameData();
	}
	
	/// <summary>
	/// FromTime must be a yyyyMMdd string, or ParseExact throws FormatException.
	/// </summary>
	public static int GetIntervalDay(string FromTime)
	{
		TimeSpan ts = DateTime.ParseExact(GameServerManager.Instance.GetCurrentServerTime().ToString("yyyyMMdd"), "yyyyMMdd", null)
			- DateTime.ParseExact(FromTime, "yyyyMMdd", null);
		// Returns whole calendar days from FromTime to the server date. A date three days earlier
		// gives 3, and a future date gives a negative number.
		return (int)ts.TotalDays;
	}
	
	//해방보상형
	public static void AddPlayCount()
	{
		// Each counted play also sets ShowEvent back to 1, undoing an earlier HideEvent.
		eventData.PlayCount++;
		eventData.ShowEvent = 1;
		SaveGameData();
	}

	public static void HideEvent()
	{
		eventData.ShowEvent = 0;
		SaveGameData();
	}

	public static void ResetEscapeCount()
	{
		eventData.EscapeCount = 0;
		SaveGameData();
	}

	public static void AddEscapeCount()
	{
		eventData.EscapeCount++;
		SaveGameData();
	}
	
	/// <summary>
	/// Clamps a PlayerData so that every level, type and skill stays within the maxima VC_Function
	/// reports for this build. It changes the passed object and returns it.
	/// </summary>
	public static PlayerData CheckVersionPlayerData(PlayerData playerData)
	{
		// The level is capped at one below GetMaxStage. For example, a maximum of 8 caps the level
		// at 7.
		if(playerData.Level >= VC_Function.GetMaxStage())
		{
			playerData.Level = VC_Function.GetMaxStage() - 1;
		}

		// Pet fields are clamped only when the slot holds a pet, meaning TypeOfHead is 0 or more.
		// Empty slots keep -1.
		int maxLegType = VC_Function.GetMaxPetLegType();
		if(playerData.pet0.TypeOfHead >= 0)
		{
			VC_Function.CheckMaxClassPet(ref playerData.pet0.TypeOfHead);
			if(playerData.pet0.TypeOfLeg.get() > maxLegType)
			{
				playerData.pet0.TypeOfLeg.set(maxLegType);
			}
		}
		if(playerData.pet1.TypeOfHead >= 0)
		{
			VC_Function.CheckMaxClassPet(ref playerData.pet1.TypeOfHead);
			if(playerData.pet1.TypeOfLeg.get() > maxLegType)
			{
				playerData.pet1.TypeOfLeg.set(maxLegType);
			}
		}
		
		// The ref calls let VC_Function rewrite each field in place when it exceeds what this
		// build supports.
		VC_Function.CheckMaxTypeWeapon(ref playerData.weapon.Type);
		VC_Function.CheckMaxDamageOfRune(ref playerData.RuneDamage);
		VC_Function.CheckMaxTypeWrist(ref playerData.wrist.Type);
		VC_Function.CheckMaxTypeFinger(ref playerData.finger.Type);
		VC_Function.CheckMaxTypeAnimal(ref playerData.animal.Type);
		VC_Function.CheckMaxTypeBird(ref playerData.bird);
		
		// A pet skill above the supported maximum is replaced with a random skill rather than
		// capped. A skill of 0 means none and is left alone.
		int maxTypeSkill = VC_Function.GetMaxTypeOfSkill();
		if(playerData.pet0.Skill.get() > 0)
		{
			if(playerData.pet0.Skill.get() > maxTypeSkill)
			{
				playerData.pet0.Skill.set(FrequentFunction.GetRandomValue(1, maxTypeSkill + 1));
			}
		}
		if(playerData.pet1.Skill.get() > 0)
		{
			if(playerData.pet1.Skill.get() > maxTypeSkill)
			{
				playerData.pet1.Skill.set(FrequentFunction.GetRandomValue(1, maxTypeSkill + 1));
			}
		}
		return playerData;
	}
	
	/// <summary>
	/// Builds the local player's PlayerData from the social login identity, user and record totals,
	/// the currently selected pets and equipment, and the summed rune damage, then clamps it to
	/// this build.
	/// </summary>
	public static PlayerData GetMyPlayerData()
	{
		PlayerData playerData = new PlayerData();

		playerData.UserID = Manager_Facebook.instance.ID;
		playerData.NickName = Manager_Facebook.instance.Name;
		playerData.URL_ImageUser = Manager_Account.Instance.GetMyURLImage();
		playerData.FacebookID = Manager_Facebook.instance.ID;

		playerData.TopPoint = user.TopPoint.get();
		playerData.KillCount = record.KillCount;
		// Book is the number of distinct pet head types bought, not the number of pets owned.
		playerData.Book = GameData.GetCountOfPurchasePet();
		playerData.InviteFriend = user.InviteFriend;
		playerData.League = user.League.get();
		playerData.Tier = user.Tier.get();
		playerData.TrainerType = user.CharacterIndex;
		playerData.Level = user.GetLevel();
		
		int index = -1;
		// Unselected or removed pets give -1 here, and the slot keeps whatever PlayerData
		// initializes it with.
		index = GameData.GetPetIndex(GetSelectedPetCode(0));
		if(index >= 0)
		{
			playerData.pet0 = pets[index];
		}

		index = GameData.GetPetIndex(GetSelectedPetCode(1));
		if(index >= 0)
		{
			playerData.pet1 = pets[index];
		}

		index = GameData.GetWeaponIndex(SelectedWeaponType);
		playerData.weapon = weapons[index];
		
		index = GameData.GetWristIndex(SelectedWristType);
		if(index >= 0)
		{
			playerData.wrist = wrists[index];
		}
		
		index = GameData.GetFingerIndex(SelectedFingerType);
		if(index >= 0)
		{
			playerData.finger = fingers[index];
		}
		
		index = GameData.GetUniformIndex(SelectedUniformType);
		if(index >= 0)
		{
			playerData.uniform = uniforms[index];
		}
		
		index = GameData.GetAnimalIndex(SelectedAnimalType);
		if(index >= 0)
		{
			playerData.animal = animals[index];
		}
		
		// Birds are sent as a type number. -1 means none, as resolved by SelectedBirdType.
		playerData.bird = SelectedBirdType;

		// Adds the ability value of each of the three rune slots. For example, runes worth 40 and
		// 25 in slots 0 and 2, with slot 1 empty, give RuneDamage 65.
		int sumDamage = 0;
		for(int i = 0; i < 3; i++)
		{
			int runeIndex = GetRuneIndex(GetSelectedRuneCode(i));

			if(runeIndex >= 0)
			{
				Rune currentRune = runes[runeIndex];
                sumDamage += AbilityData.GetRuneAbilities(currentRune.Type.get(), currentRune.Class.get(), currentRune.Level.get());
			}
		}
		
		playerData.RuneDamage = sumDamage;

		playerData = CheckVersionPlayerData(playerData);
		
		return playerData;
	}

	/// <summary>
	/// Parses an opponent record from server JSON. When ForBattle is true, missing or negative rune
	/// and pet fields are filled with randomized values near the local player's own; otherwise they
	/// get neutral values. The result is clamped by CheckVersionPlayerData.
	/// </summary>
	public static PlayerData GetPlayerData(string JSON, bool ForBattle)
	{
		bool isComputer = false;
		// The parameter named JSON hides the library class, so the decoder is reached by its full
		// namespace here.
		Hashtable table = Procurios.Public.JSON.JsonDecode(JSON) as Hashtable;
		PlayerData playerData = new PlayerData();
		// did, userNick, userUrl and fb_cd must be present, because ToString on a missing key
		// throws. Numeric fields read below turn a missing key into 0, since Convert of null gives
		// 0.
		playerData.UserID = table["did"].ToString();

		string nickName = table["userNick"].ToString();
		// A stored nickname of "none" is shown as the localized NoName text. A present "name" key
		// overrides both.
		if(string.Equals(nickName, "none"))
		{
			nickName = Localization.instance.Get("NoName");
		}
		playerData.NickName = nickName;
		playerData.URL_ImageUser = table["userUrl"].ToString();
		playerData.FacebookID = table["fb_cd"].ToString();
		
		if(table["name"] != null)
		{
			playerData.NickName = table["name"].ToString();
		}
		
		// Records produced by GetComputer carry this id, and their pet growth rates are rerolled
		// below.
		if(playerData.UserID == "ComputerMission")
		{
			isComputer = true;
		}
		
		// Missing numeric keys produce 0 through Convert, so a record without league_level is read
		// as league 0.
		playerData.TrainerType = Convert.ToInt32(table["trainertype"]);
		playerData.Level = Convert.ToInt32(table["user_level"]);
		playerData.TopPoint = Convert.ToInt32(table["toppoint"]);
		playerData.KillCount = Convert.ToDouble(table["killcount"]);
		playerData.Book = Convert.ToInt32(table["book"]);
		playerData.InviteFriend = Convert.ToDouble(table["invitefriend"]);
		playerData.League = Convert.ToInt32(table["league_level"]);
		playerData.Tier = Convert.ToInt32(table["tier_level"]);
		
		playerData.HitRate = (float)Convert.ToDouble(table["hitrate"]);
		playerData.CriticalRate = (float)Convert.ToDouble(table["criticalrate"]);
		playerData.Delay = (float)Convert.ToDouble(table["delay"]);
		playerData.LastShot = Convert.ToInt32(table["lastshot"]);
		
		// Rune damage from the server is kept when it is 0 or more. A negative or missing value
		// becomes, in battle, the local player's rune damage times a random 0.9 to 1.1, and
		// otherwise 0.
		int runeDamage = 0;
		if(table["rune"] != null)
		{
			runeDamage = Convert.ToInt32(table["rune"]);
			// For example, with ForBattle and our RuneDamage 200, a stored -1 becomes about 180 to
			// 220.
			if(runeDamage < 0)
			{
				if(ForBattle)
				{
					runeDamage = (int)(GetMyPlayerData().RuneDamage * FrequentFunction.GetRandomValue(0.9f, 1.1f));
				}
				else
				{
					runeDamage = 0;
				}
			}
		}
		else
		{
			if(ForBattle)
			{
				runeDamage = (int)(GetMyPlayerData().RuneDamage * FrequentFunction.GetRandomValue(0.9f, 1.1f));
			}
		}
		
		// The final value is clamped to 0 up to GetMaxTotalRuneAbility, whichever branch produced
		// it.
		if(runeDamage < 0)
		{
			runeDamage = 0;
		}
		else if(runeDamage > AbilityData.GetMaxTotalRuneAbility())
		{
			runeDamage = AbilityData.GetMaxTotalRuneAbility();
		}
		playerData.RuneDamage = runeDamage;

		playerData.weapon.Type = Convert.ToInt32(table["weapontype"]);
		playerData.weapon.Level.set(Convert.ToInt32(table["weaponlevel"]));
		playerData.wrist.Type = Convert.ToInt32(table["wristtype"]);
		playerData.wrist.Level.set(Convert.ToInt32(table["wristlevel"]));
		playerData.finger.Type = Convert.ToInt32(table["fingertype"]);
		playerData.finger.Level.set(Convert.ToInt32(table["fingerlevel"]));
		playerData.uniform.Type = Convert.ToInt32(table["uniformtype"]);
		playerData.animal.Type = Convert.ToInt32(table["animaltype"]);
		playerData.bird = Convert.ToInt32(table["bird"]);

		playerData.pet0.Level.set(Convert.ToInt32(table["pet0level"]));

		playerData.pet0.GrowthRate = (float)Convert.ToDouble(table["pet0growth"]);

		// Computer opponents get a random growth rate instead of the stored one, so their pets
		// vary between matches.
		if(isComputer)
		{
			playerData.pet0.GrowthRate = FrequentFunction.GetRandomValue(0.0f, 1.0f);
		}

		playerData.pet0.TypeOfHead = Convert.ToInt32(table["pet0head"]);
		playerData.pet0.TypeOfLeg.set(Convert.ToInt32(table["pet0leg"]));
		// A rate missing or in a bad format makes a conversion throw. The catch then reinitializes
		// all of this pet's ability rates instead of keeping a partial set.
		try
		{
			playerData.pet0.RateDamage = (float)Convert.ToDouble(table["pet0rate_a"]);
			playerData.pet0.RateAttackSpeed = (float)Convert.ToDouble(table["pet0rate_s"]);
			playerData.pet0.RateCriticalRate = (float)Convert.ToDouble(table["pet0rate_c"]);
			// In battle, a level 29 opponent pet without rune damage borrows our own first pet's
			// rune rate times 0.9 to 1.1. The borrowed rate is added only when ours is positive.
			if(ForBattle && playerData.pet0.Level.get() >= 29 && playerData.pet0.GetRateRuneDamage() <= 0f)
			{
				PlayerData myData = GetMyPlayerData();
				if(myData.pet0 != null && myData.pet0.GetRateRuneDamage() > 0f)
				{
					playerData.pet0.AddRateRuneDamage(myData.pet0.GetRateRuneDamage() * FrequentFunction.GetRandomValue(0.9f, 1.1f));
				}
			}
		}
		catch
		{
			// Sets default ability rates in place of whatever was parsed before the exception.
			playerData.pet0.InitAbilitiesRate(true);
		}

		// Skills count only at level 29 and above. Lower levels, or a missing key, force 0,
		// meaning no skill.
		if(table["pet0skill"] == null || playerData.pet0.Level.get() < 29)
		{
			playerData.pet0.Skill.set(0);	
		}
		else
		{
			int skill = Convert.ToInt32(table["pet0skill"]);
			// In battle, a level 29 pet stored with skill 0 gets a random skill so it does not
			// fight without one.
			if(ForBattle && skill == 0)
			{
				skill = FrequentFunction.GetRandomValue(1, VC_Function.GetMaxTypeOfSkill() + 1);
			}
			playerData.pet0.Skill.set(skill);
		}

		// A negative condition becomes random in battle and 2 otherwise; a missing key always gets
		// a random condition.
		if(table["pet0condition"] != null)
		{
			int condition = Convert.ToInt32(table["pet0condition"]);
			if(condition < 0)
			{
				if(ForBattle)
				{
					condition = FrequentFunction.GetRandomValue(0, 5);
				}
				else
				{
					condition = 2;
				}
			}
			
			playerData.pet0.Condition.set(condition);
		}
		else
		{
			playerData.pet0.Condition.set(FrequentFunction.GetRandomValue(0, 5));
		}
		
		// The second pet follows exactly the same parsing rules as the first, using the pet1 keys.
		playerData.pet1.Level.set(Convert.ToInt32(table["pet1level"]));
		
		playerData.pet1.GrowthRate = (float)Convert.ToDouble(table["pet1growth"]);
		
		if(isComputer)
		{
			playerData.pet1.GrowthRate = FrequentFunction.GetRandomValue(0.0f, 1.0f);
		}
		
		playerData.pet1.TypeOfHead = Convert.ToInt32(table["pet1head"]);
		playerData.pet1.TypeOfLeg.set(Convert.ToInt32(table["pet1leg"]));
		try
		{
			playerData.pet1.RateDamage = (float)Convert.ToDouble(table["pet1rate_a"]);
			playerData.pet1.RateAttackSpeed = (float)Convert.ToDouble(table["pet1rate_s"]);
			playerData.pet1.RateCriticalRate = (float)Convert.ToDouble(table["pet1rate_c"]);
			if(ForBattle && playerData.pet1.Level.get() >= 29 && playerData.pet1.GetRateRuneDamage() <= 0f)
			{
				PlayerData myData = GetMyPlayerData();
				if(myData.pet1 != null && myData.pet1.GetRateRuneDamage() > 0f)
				{
					playerData.pet1.AddRateRuneDamage(myData.pet1.GetRateRuneDamage() * FrequentFunction.GetRandomValue(0.9f, 1.1f));
				}
			}
		}
		catch
		{
			playerData.pet1.InitAbilitiesRate(true);
		}

		if(table["pet1skill"] == null || playerData.pet1.Level.get() < 29)
		{
			playerData.pet1.Skill.set(0);	
		}
		else
		{
			int skill = Convert.ToInt32(table["pet1skill"]);
			if(ForBattle && skill == 0)
			{
				skill = FrequentFunction.GetRandomValue(1, VC_Function.GetMaxTypeOfSkill() + 1);
			}
			playerData.pet1.Skill.set(skill);
		}

		if(table["pet1condition"] != null)
		{
			int condition = Convert.ToInt32(table["pet1condition"]);
			if(condition < 0)
			{
				if(ForBattle)
				{
					condition = FrequentFunction.GetRandomValue(0, 5);
				}
				else
				{
					condition = 2;
				}
			}
			
			playerData.pet1.Condition.set(condition);
		}
		else
		{
			playerData.pet1.Condition.set(FrequentFunction.GetRandomValue(0, 5));
		}

		// The clamping runs last, so randomized values filled in above are also limited to this
		// build's maxima.
		playerData = CheckVersionPlayerData(playerData);
		
		return playerData;
	}

	/////// 서버에서 데이터를 불러오지 못해 상대방을 대강 꾸며내는 ////////
	public static PlayerData SetBotPlayerData(PlayerData pData)
	{
		// Randomizes pData into a plausible bot when no real opponent data is available. botInfo
		// is the same object as pData, so every change lands in the caller's instance, which is
		// also the return value. League and tier are copied from the local player; equipment, pets
		// and stats jitter within nearby ranges.
		PlayerData botInfo = pData;
		PlayerData myInfo = GetMyPlayerData();
		botInfo.UserID = "bot";
		// The bot name is a localized text looked up by "BN" plus a random index.
		botInfo.NickName = Localization.instance.Get(Mng_Text.CombineString("BN", FrequentFunction.GetRandomValue(0, 200).ToString()));
		botInfo.URL_ImageUser = "none";
		botInfo.FacebookID = "none";
		
		botInfo.TrainerType = FrequentFunction.GetRandomValue(0, 10);

		botInfo.League = myInfo.League;
		botInfo.Tier = myInfo.Tier;
		// TopPoint is replaced only when the incoming value is positive, so a bot with 0 keeps 0.
		if(botInfo.TopPoint > 0)
		{
			botInfo.TopPoint = (int)(myInfo.TopPoint * FrequentFunction.GetRandomValue(0.9f, 1.1f));
			if(botInfo.TopPoint < 0)
			{
				botInfo.TopPoint = 0;
			}
		}
		// KillCount becomes ours times 0.9 to 1.1, truncated to an integer.
		botInfo.KillCount = (int)(myInfo.KillCount * FrequentFunction.GetRandomValue(0.9f, 1.1f));
		botInfo.Book = 0;
		botInfo.InviteFriend = 0.0;
		// A missing critical rate is taken from our record plus or minus 0.1. A negative result
		// becomes 0.1, and anything above 1 becomes 1.
		if(botInfo.CriticalRate <= 0)
		{
			botInfo.CriticalRate = record.CriticalRate + FrequentFunction.GetRandomValue(-0.1f, 0.1f);
			if(botInfo.CriticalRate < 0)
			{
				botInfo.CriticalRate = 0.1f;
			}
			else if(botInfo.CriticalRate > 1)
			{
				botInfo.CriticalRate = 1;
			}
		}

		float defaultBrightness = 0f;
		float defaultDelay = 0f;
		float defaultCriticalDelay = 0f;
		float BrightnessRate = 0f;
		float DelayRate = 0f;
		float CriticalDelayRate = 0f;

		// The default and bonus delays of the current weapon are computed first, so that the bot's
		// Delay can be kept as a ratio of them when the weapon is swapped.
		AbilityData.GetWeaponDefaultAbilities(botInfo.weapon.Type, botInfo.weapon.Level.get(), ref defaultBrightness, ref defaultDelay, ref defaultCriticalDelay);
		AbilityData.GetWeaponBonusAbilities(botInfo.uniform, botInfo.finger, defaultBrightness, defaultDelay, defaultCriticalDelay, ref BrightnessRate, ref DelayRate, ref CriticalDelayRate);
		defaultDelay += DelayRate;
		// For example, a bot Delay of 3 against an effective default of 2 gives a ratio of 1.5,
		// which is reapplied below.
		float delayRatio = botInfo.Delay / defaultDelay;

		int type = -1;
		// Weapons 7 to 12 are swapped at random within their pair, 7-8, 9-10 and 11-12. Lower
		// types are not swapped, and type stays -1.
		switch(botInfo.weapon.Type)
		{
		case 7:
		case 8:
			type = FrequentFunction.GetRandomValue(7, 9);
			break;
		case 9:
		case 10:
			type = FrequentFunction.GetRandomValue(9, 11);
			break;
		case 11:
		case 12:
			type = FrequentFunction.GetRandomValue(11, 13);
			break;
		}

		if(type >= 0)
		{
			botInfo.weapon.Type = type;
			// The delay accumulators are zeroed so the second lookup starts from the same state as
			// the first.
			defaultDelay = 0f;
			DelayRate = 0f;
			AbilityData.GetWeaponDefaultAbilities(botInfo.weapon.Type, botInfo.weapon.Level.get(), ref defaultBrightness, ref defaultDelay, ref defaultCriticalDelay);
			AbilityData.GetWeaponBonusAbilities(botInfo.uniform, botInfo.finger, defaultBrightness, defaultDelay, defaultCriticalDelay, ref BrightnessRate, ref DelayRate, ref CriticalDelayRate);
			defaultDelay += DelayRate;
			// The old ratio is reapplied to the new weapon. With the ratio of 1.5 and a new
			// effective default of 2.4, Delay becomes 3.6.
			botInfo.Delay = defaultDelay * delayRatio;
		}

		// Weapon levels below 10 shift by a random step and are clamped to 0 to 9. Levels of 10 or
		// more are left alone.
		if(botInfo.weapon.Level.get() < 10)
		{
			botInfo.weapon.Level.Add(FrequentFunction.GetRandomValue(-1, 2));
			if(botInfo.weapon.Level.get() < 0)
			{
				botInfo.weapon.Level.set(0);
			}
			
			if(botInfo.weapon.Level.get() >= 10)
			{
				botInfo.weapon.Level.set(9);
			}
		}

		// Uniforms 1 to 9 are rerolled within their group of three: 1-3, 4-6 or 7-9. Type 0 and
		// types above 9 are kept.
		if(botInfo.uniform.Type > 0)
		{
			switch(botInfo.uniform.Type)
			{
			case 1:
			case 2:
			case 3:
				botInfo.uniform.Type = FrequentFunction.GetRandomValue(1, 4);
				break;
			case 4:
			case 5:
			case 6:
				botInfo.uniform.Type = FrequentFunction.GetRandomValue(4, 7);
				break;
			case 7:
			case 8:
			case 9:
				botInfo.uniform.Type = FrequentFunction.GetRandomValue(7, 10);
				break;
			}
		}

		// An equipped wrist is rerolled within its group of three, from 0-2 up to 9-11. Its level
		// then gets the same below-10 jitter as the weapon.
		if(botInfo.wrist.Type >= 0)
		{
			switch(botInfo.wrist.Type)
			{
			case 0:
			case 1:
			case 2:
				botInfo.wrist.Type = FrequentFunction.GetRandomValue(0, 3);
				break;
			case 3:
			case 4:
			case 5:
				botInfo.wrist.Type = FrequentFunction.GetRandomValue(3, 6);
				break;
			case 6:
			case 7:
			case 8:
				botInfo.wrist.Type = FrequentFunction.GetRandomValue(6, 9);
				break;
			case 9:
			case 10:
			case 11:
				botInfo.wrist.Type = FrequentFunction.GetRandomValue(9, 12);
				break;
			}

			// Only levels under 10 are jittered, and the result is clamped to 0 to 9.
			if(botInfo.wrist.Level.get() < 10)
			{
				botInfo.wrist.Level.Add(FrequentFunction.GetRandomValue(-1, 2));
				if(botInfo.wrist.Level.get() < 0)
				{
					botInfo.wrist.Level.set(0);
				}
				
				if(botInfo.wrist.Level.get() >= 10)
				{
					botInfo.wrist.Level.set(9);
				}
			}
		}

		// Finger items use the same three-type groups and level jitter as wrists.
		if(botInfo.finger.Type >= 0)
		{
			switch(botInfo.finger.Type)
			{
			case 0:
			case 1:
			case 2:
				botInfo.finger.Type = FrequentFunction.GetRandomValue(0, 3);
				break;
			case 3:
			case 4:
			case 5:
				botInfo.finger.Type = FrequentFunction.GetRandomValue(3, 6);
				break;
			case 6:
			case 7:
			case 8:
				botInfo.finger.Type = FrequentFunction.GetRandomValue(6, 9);
				break;
			case 9:
			case 10:
			case 11:
				botInfo.finger.Type = FrequentFunction.GetRandomValue(9, 12);
				break;
			}
			
			if(botInfo.finger.Level.get() < 10)
			{
				botInfo.finger.Level.Add(FrequentFunction.GetRandomValue(-1, 2));
				if(botInfo.finger.Level.get() < 0)
				{
					botInfo.finger.Level.set(0);
				}
				
				if(botInfo.finger.Level.get() >= 10)
				{
					botInfo.finger.Level.set(9);
				}
			}
		}

		// For each pet, the class is the current head's class plus a random step, clamped to 0 up
		// to the maximum. At the maximum class there is a 25% chance of dropping one class.
		int maxClassOfPets = VC_Function.GetMaxClassOfPets();
		int maxLegType = VC_Function.GetMaxPetLegType();

		if(botInfo.pet0.TypeOfHead >= 0)
		{
			// The class jitter uses GetRandomValue(-1, 2), as the other jitters in this method do.
			int petClass = AbilityData.GetPetClass(botInfo.pet0.TypeOfHead) + FrequentFunction.GetRandomValue(-1, 2);
			if(petClass < 0)
			{
				petClass = 0;
			}
			
			if(petClass > maxClassOfPets)
			{
				petClass = maxClassOfPets;
			}
			
			if(petClass == maxClassOfPets && FrequentFunction.GetRandomValue(0f, 1f) < 0.25f)
			{
				petClass = maxClassOfPets - 1;
			}
			int rndType = 0;
			// Random head types from 0 to 164 are drawn until one has the chosen class. The loop
			// relies on every reachable class having at least one type in that range.
			while(true)
			{
				rndType = FrequentFunction.GetRandomValue(0, 165);
				if(petClass == AbilityData.GetPetClass(rndType))
				{
					break;
				}
			}		
			botInfo.pet0.TypeOfHead = rndType;
			// Pets below level 29 get a level step. Pets at 29 or above keep their level and have
			// their rune damage rate scaled by 0.9 to 1.1.
			if(botInfo.pet0.Level.get() < 29)
			{
				botInfo.pet0.Level.Add(FrequentFunction.GetRandomValue(-1, 2));
			}
			else
			{
				// The rate is removed before it is re-added, so the scaling replaces the old rate
				// rather than stacking on it.
				if(botInfo.pet0.GetRateRuneDamage() > 0)
				{
					float runeDamageRate = botInfo.pet0.GetRateRuneDamage();
					botInfo.pet0.RemoveRateRuneDamage();
					botInfo.pet0.AddRateRuneDamage(runeDamageRate * FrequentFunction.GetRandomValue(0.9f, 1.1f));
				}
			}
			// Levels are clamped to 0 to 29, since 29 is the top level used throughout this class.
			if(botInfo.pet0.Level.get() < 0)
			{
				botInfo.pet0.Level.set(0);
			}
			
			if(botInfo.pet0.Level.get() >= 30)
			{
				botInfo.pet0.Level.set(29);
			}
			
			// Only level 29 pets get a random skill; all others are reset to 0.
			if(botInfo.pet0.Level.get() >= 29)
			{
				botInfo.pet0.Skill.set(FrequentFunction.GetRandomValue(1, VC_Function.GetMaxTypeOfSkill() + 1));
			}
			else
			{
				botInfo.pet0.Skill.set(0);
			}
			
			botInfo.pet0.Condition.set(FrequentFunction.GetRandomValue(0, 5));
			
			// A leg type below the maximum shifts by a random step and is clamped to 0 up to the
			// maximum. A leg already at the maximum stays there.
			if(botInfo.pet0.TypeOfLeg.get() < maxLegType)
			{
				botInfo.pet0.TypeOfLeg.set(botInfo.pet0.TypeOfLeg.get() + FrequentFunction.GetRandomValue(-1, 2));
				if(botInfo.pet0.TypeOfLeg.get() < 0)
				{
					botInfo.pet0.TypeOfLeg.set(0);
				}
				
				if(botInfo.pet0.TypeOfLeg.get() > maxLegType)
				{
					botInfo.pet0.TypeOfLeg.set(maxLegType);
				}
			}
		}
		
		// The second pet slot gets the same class, head, level, skill, condition and leg
		// randomization as the first.
		if(botInfo.pet1.TypeOfHead >= 0)
		{			
			int petClass = AbilityData.GetPetClass(botInfo.pet1.TypeOfHead) + FrequentFunction.GetRandomValue(-1, 2);
			if(petClass < 0)
			{
				petClass = 0;
			}
			
			if(petClass > maxClassOfPets)
			{
				petClass = maxClassOfPets;
			}
			
			if(petClass == maxClassOfPets && FrequentFunction.GetRandomValue(0f, 1f) < 0.25f)
			{
				petClass = maxClassOfPets - 1;
			}
			int rndType = 0;
			while(true)
			{
				rndType = FrequentFunction.GetRandomValue(0, 165);
				if(petClass == AbilityData.GetPetClass(rndType))
				{
					break;
				}
			}		
			botInfo.pet1.TypeOfHead = rndType;
			if(botInfo.pet1.Level.get() < 29)
			{
				botInfo.pet1.Level.Add(FrequentFunction.GetRandomValue(-1, 2));
			}
			else
			{
				if(botInfo.pet1.GetRateRuneDamage() > 0)
				{
					float runeDamageRate = botInfo.pet1.GetRateRuneDamage();
					botInfo.pet1.RemoveRateRuneDamage();
					botInfo.pet1.AddRateRuneDamage(runeDamageRate * FrequentFunction.GetRandomValue(0.9f, 1.1f));
				}
			}
			
			if(botInfo.pet1.Level.get() < 0)
			{
				botInfo.pet1.Level.set(0);
			}
			
			if(botInfo.pet1.Level.get() >= 30)
			{
				botInfo.pet1.Level.set(29);
			}
			
			if(botInfo.pet1.Level.get() >= 29)
			{
				botInfo.pet1.Skill.set(FrequentFunction.GetRandomValue(1, VC_Function.GetMaxTypeOfSkill() + 1));
			}
			else
			{
				botInfo.pet1.Skill.set(0);
			}
			
			botInfo.pet1.Condition.set(FrequentFunction.GetRandomValue(0, 5));
			
			if(botInfo.pet1.TypeOfLeg.get() < maxLegType)
			{
				botInfo.pet1.TypeOfLeg.set(botInfo.pet1.TypeOfLeg.get() + FrequentFunction.GetRandomValue(-1, 2));
				if(botInfo.pet1.TypeOfLeg.get() < 0)
				{
					botInfo.pet1.TypeOfLeg.set(0);
				}
				
				if(botInfo.pet1.TypeOfLeg.get() > maxLegType)
				{
					botInfo.pet1.TypeOfLeg.set(maxLegType);
				}
			}
		}

		// Bots at level 3 or below get no animal, -1. Higher bots with an animal jitter its type
		// within 0 up to the maximum.
		if(botInfo.Level > 3)
		{
			int maxAnimalType = VC_Function.GetMaxTypeAnimal();
			if(botInfo.animal.Type >= 0)
			{
				botInfo.animal.Type += FrequentFunction.GetRandomValue(-1, 2);
				if(botInfo.animal.Type <= 0)
				{
					botInfo.animal.Type = 0;
				}

				if(botInfo.animal.Type > maxAnimalType)
				{
					botInfo.animal.Type = maxAnimalType;
				}
			}
		}
		else
		{
			botInfo.animal.Type = -1;
		}

		// An existing bird jitters within 0 up to the maximum; a bot without a bird, -1, keeps
		// none.
		int maxBirdType = VC_Function.GetMaxTypeBird();
		if(botInfo.bird >= 0)
		{
			botInfo.bird += FrequentFunction.GetRandomValue(-1, 2);
			if(botInfo.bird <= 0)
			{
				botInfo.bird = 0;
			}
			
			if(botInfo.bird > maxBirdType)
			{
				botInfo.bird = maxBirdType;
			}
		}

		// Positive rune damage is scaled by 0.9 to 1.1 and clamped to the total maximum. Anything
		// not positive becomes 0.
		if(botInfo.RuneDamage > 0)
		{
			botInfo.RuneDamage = (int)(botInfo.RuneDamage * FrequentFunction.GetRandomValue(0.9f, 1.1f));
			if(botInfo.RuneDamage < 0)
			{
				botInfo.RuneDamage = 0;
			}
			if(botInfo.RuneDamage > AbilityData.GetMaxTotalRuneAbility())
			{
				botInfo.RuneDamage = AbilityData.GetMaxTotalRuneAbility();
			}
		}
		else
		{
			botInfo.RuneDamage = 0;
		}
		
		// This returns pData, which is the same object as botInfo, so the caller's argument
		// already holds every change.
		return pData;
	}

	/// <summary>
	/// Pulls a bot's strength down toward the local player's: hit rate depends on how many rank
	/// games have been played, and values above ours are replaced by ours with small random
	/// offsets. The bot is changed in place and returned. Some rerolls within an item group can
	/// still land slightly above our own type.
	/// </summary>
	public static PlayerData SetLevel(PlayerData pData)
	{
		PlayerData myInfo = GetMyPlayerData();
		PlayerData botInfo = pData;


        // The first six rank games use fixed, rising hit rates from 0.2 to 0.55. From the seventh
        // game on, the hit rate is left as it was.
        switch (GameData.eventData.RankGamePlayCount)
        {
            case 0:
                botInfo.HitRate = 0.2f;
                break;
            case 1:
                botInfo.HitRate = 0.25f;
                break;
            case 2:
                botInfo.HitRate = 0.3f;
                break;
            case 3:
                botInfo.HitRate = 0.45f;
                break;
            case 4:
                botInfo.HitRate = 0.5f;
                break;
            case 5:
                botInfo.HitRate = 0.55f;
                break;
        }
		
		// Rune damage above ours becomes ours times 0.9 to 1.1, clamped to 0 up to the total
		// maximum. Lower values are kept.
		if(botInfo.RuneDamage > myInfo.RuneDamage)
		{
			botInfo.RuneDamage = (int)(myInfo.RuneDamage * FrequentFunction.GetRandomValue(0.9f, 1.1f));
			if(botInfo.RuneDamage < 0)
			{
				botInfo.RuneDamage = 0;
			}
			if(botInfo.RuneDamage > AbilityData.GetMaxTotalRuneAbility())
			{
				botInfo.RuneDamage = AbilityData.GetMaxTotalRuneAbility();
			}
		}

		// Level, top points and kills are pulled down only when they exceed ours. Top points and
		// kills are rescaled by 0.9 to 1.1 rather than copied.
		if(botInfo.Level > myInfo.Level)
		{
			botInfo.Level = myInfo.Level;
		}
		
		if(botInfo.TopPoint > myInfo.TopPoint)
		{
			botInfo.TopPoint = (int)(myInfo.TopPoint * FrequentFunction.GetRandomValue(0.9f, 1.1f));
		}

		if(botInfo.KillCount > myInfo.KillCount)
		{
			botInfo.KillCount = (int)(myInfo.KillCount * FrequentFunction.GetRandomValue(0.9f, 1.1f));
		}
		
		// A better weapon than ours is replaced: below type 7 it takes our exact type, and from 7
		// to 12 a random type in our pair.
		if(botInfo.weapon.Type > myInfo.weapon.Type)
		{
			// For example, with our weapon 9 and the bot's 11, the bot's weapon becomes 9 or 10.
			if(myInfo.weapon.Type <= 6)
			{
				botInfo.weapon.Type = myInfo.weapon.Type;
			}
			else
			{
				switch(myInfo.weapon.Type)
				{
				case 7:
				case 8:
					botInfo.weapon.Type = FrequentFunction.GetRandomValue(7, 9);
					break;
				case 9:
				case 10:
					botInfo.weapon.Type = FrequentFunction.GetRandomValue(9, 11);
					break;
				case 11:
				case 12:
					botInfo.weapon.Type = FrequentFunction.GetRandomValue(11, 13);
					break;
				}
			}
		}
		// A weapon level above ours is replaced by our level plus -2 to +2, clamped to 0 to 10.
		if(botInfo.weapon.Level.get() > myInfo.weapon.Level.get())
		{
			botInfo.weapon.Level.set(myInfo.weapon.Level.get() + FrequentFunction.GetRandomValue(-2, 3));
			if(botInfo.weapon.Level.get() < 0)
			{
				botInfo.weapon.Level.set(0);
			}
			
			if(botInfo.weapon.Level.get() > 10)
			{
				botInfo.weapon.Level.set(10);
			}
		}
		
		// A uniform above ours is rerolled within our group of three. If our uniform is 0, no case
		// matches and the bot keeps its uniform.
		if(botInfo.uniform.Type > myInfo.uniform.Type)
		{
			switch(myInfo.uniform.Type)
			{
			case 1:
			case 2:
			case 3:
				botInfo.uniform.Type = FrequentFunction.GetRandomValue(1, 4);
				break;
			case 4:
			case 5:
			case 6:
				botInfo.uniform.Type = FrequentFunction.GetRandomValue(4, 7);
				break;
			case 7:
			case 8:
			case 9:
				botInfo.uniform.Type = FrequentFunction.GetRandomValue(7, 10);
				break;
			}
		}
		
		// The wrist is first capped at our type and then rerolled within that group. For example,
		// our type 3 can give the bot anything from 3 to 5.
		if(botInfo.wrist.Type > myInfo.wrist.Type)
		{
			botInfo.wrist.Type = myInfo.wrist.Type;
		}

		// Only an equipped wrist is rerolled. Its level is then always set to our level plus -2 to
		// +2, clamped to 0 to 10, even if the bot's own level was lower.
		if(botInfo.wrist.Type >= 0)
		{
			switch(botInfo.wrist.Type)
			{
			case 0:
			case 1:
			case 2:
				botInfo.wrist.Type = FrequentFunction.GetRandomValue(0, 3);
				break;
			case 3:
			case 4:
			case 5:
				botInfo.wrist.Type = FrequentFunction.GetRandomValue(3, 6);
				break;
			case 6:
			case 7:
			case 8:
				botInfo.wrist.Type = FrequentFunction.GetRandomValue(6, 9);
				break;
			case 9:
			case 10:
			case 11:
				botInfo.wrist.Type = FrequentFunction.GetRandomValue(9, 12);
				break;
			}

			// This overwrite happens regardless of the bot's previous wrist level.
			botInfo.wrist.Level.set(myInfo.wrist.Level.get() + FrequentFunction.GetRandomValue(-2, 3));
			if(botInfo.wrist.Level.get() < 0)
			{
				botInfo.wrist.Level.set(0);
			}
			
			if(botInfo.wrist.Level.get() > 10)
			{
				botInfo.wrist.Level.set(10);
			}	
		}
		
		// Finger items follow the same cap, reroll and level-reset sequence as wrists.
		if(botInfo.finger.Type > myInfo.finger.Type)
		{
			botInfo.finger.Type = myInfo.finger.Type;
		}
		
		if(botInfo.finger.Type >= 0)
		{
			switch(botInfo.finger.Type)
			{
			case 0:
			case 1:
			case 2:
				botInfo.finger.Type = FrequentFunction.GetRandomValue(0, 3);
				break;
			case 3:
			case 4:
			case 5:
				botInfo.finger.Type = FrequentFunction.GetRandomValue(3, 6);
				break;
			case 6:
			case 7:
			case 8:
				botInfo.finger.Type = FrequentFunction.GetRandomValue(6, 9);
				break;
			case 9:
			case 10:
			case 11:
				botInfo.finger.Type = FrequentFunction.GetRandomValue(9, 12);
				break;
			}
			
			botInfo.finger.Level.set(myInfo.finger.Level.get() + FrequentFunction.GetRandomValue(-2, 3));
			if(botInfo.finger.Level.get() < 0)
			{
				botInfo.finger.Level.set(0);
			}
			
			if(botInfo.finger.Level.get() > 10)
			{
				botInfo.finger.Level.set(10);
			}
			
		}

		//상대방 펫 0
		if(myInfo.pet0.TypeOfHead >= 0)
		{
			// A bot pet is adjusted only when both sides have a pet in this slot. If we have none,
			// the bot's slot is emptied in the else branch below.
			if(botInfo.pet0.TypeOfHead >= 0)
			{
				// Only a bot pet at or above our level is pulled to our level plus -2 to +2, and
				// only while our pet is below 29. Against our level 29 pet, the bot's level is
				// merely clamped.
				if(botInfo.pet0.Level.get() >= myInfo.pet0.Level.get())
				{
					if(myInfo.pet0.Level.get() < 29)
					{
						botInfo.pet0.Level.set(myInfo.pet0.Level.get() + FrequentFunction.GetRandomValue(-2, 3));
					}
					if(botInfo.pet0.Level.get() < 0)
					{
						botInfo.pet0.Level.set(0);
					}
					
					if(botInfo.pet0.Level.get() >= 30)
					{
						botInfo.pet0.Level.set(29);
					}
				}
				
				// At level 29, a bot pet that had a skill gets a new random one, and its rune rate
				// is replaced by ours times 0.9 to 1.1 when it exceeds ours.
				if(botInfo.pet0.Level.get() >= 29)
				{
					if(botInfo.pet0.Skill.get() > 0)
					{
						botInfo.pet0.Skill.set(FrequentFunction.GetRandomValue(1, VC_Function.GetMaxTypeOfSkill() + 1));
					}
					else
					{
						botInfo.pet0.Skill.set(0);
					}

					if(botInfo.pet0.GetRateRuneDamage() > myInfo.pet0.GetRateRuneDamage())
					{
						botInfo.pet0.RemoveRateRuneDamage();
						botInfo.pet0.AddRateRuneDamage(myInfo.pet0.GetRateRuneDamage() * FrequentFunction.GetRandomValue(0.9f, 1.1f));
					}
				}
				
				botInfo.pet0.Condition.set(FrequentFunction.GetRandomValue(0, 5));
			}
		}
		else
		{
			// We have no first pet, so the bot gets none in that slot either, keeping the match
			// even.
			botInfo.pet0.TypeOfHead = -1;
		}
		
		//상대방 펫 1
		if(myInfo.pet1.TypeOfHead >= 0)
		{
			// The second slot repeats the same rules against our second pet.
			if(botInfo.pet1.TypeOfHead >= 0)
			{
				if(botInfo.pet1.Level.get() >= myInfo.pet1.Level.get())
				{
					if(myInfo.pet1.Level.get() < 29)
					{
						botInfo.pet1.Level.set(myInfo.pet1.Level.get() + FrequentFunction.GetRandomValue(-2, 3));
					}
					if(botInfo.pet1.Level.get() < 0)
					{
						botInfo.pet1.Level.set(0);
					}
					
					if(botInfo.pet1.Level.get() >= 30)
					{
						botInfo.pet1.Level.set(29);
					}
				}

				if(botInfo.pet1.Level.get() >= 29)
				{
					if(botInfo.pet1.Skill.get() > 0)
					{
						botInfo.pet1.Skill.set(FrequentFunction.GetRandomValue(1, VC_Function.GetMaxTypeOfSkill() + 1));
					}
					else
					{
						botInfo.pet1.Skill.set(0);
					}

					if(botInfo.pet1.GetRateRuneDamage() > myInfo.pet1.GetRateRuneDamage())
					{
						botInfo.pet1.RemoveRateRuneDamage();
						botInfo.pet1.AddRateRuneDamage(myInfo.pet1.GetRateRuneDamage() * FrequentFunction.GetRandomValue(0.9f, 1.1f));
					}
				}
				
				botInfo.pet1.Condition.set(FrequentFunction.GetRandomValue(0, 5));
			}
		}
		else
		{
			botInfo.pet1.TypeOfHead = -1;
		}
		
		// If only the second slot holds a pet, it is copied into the first slot and the second
		// slot is emptied. Match code can therefore expect the first slot to be filled whenever
		// any bot pet exists.
		if(botInfo.pet0.TypeOfHead < 0 && botInfo.pet1.TypeOfHead >= 0)
		{
			botInfo.pet0 = new Pet(botInfo.pet1);
			botInfo.pet1.TypeOfHead = -1;
		}

		// The animal is capped at our type and then jittered. A result below 0 becomes -1, no
		// animal, rather than 0.
		if(botInfo.animal.Type > myInfo.animal.Type)
		{
			botInfo.animal.Type = myInfo.animal.Type;
		}

		if(botInfo.animal.Type >= 0)
		{
			botInfo.animal.Type += FrequentFunction.GetRandomValue(-1, 2);
			// Unlike SetBotPlayerData, which clamps to 0, this can remove the animal entirely.
			if(botInfo.animal.Type < 0)
			{
				botInfo.animal.Type = -1;
			}
			
			if(botInfo.animal.Type > VC_Function.GetMaxTypeAnimal())
			{
				botInfo.animal.Type = VC_Function.GetMaxTypeAnimal();
			}
		}

		// Birds are capped at our type and jittered the same way. A negative result means no bird.
		if(botInfo.bird > myInfo.bird)
		{
			botInfo.bird = myInfo.bird;
		}

		if(botInfo.bird >= 0)
		{
			botInfo.bird += FrequentFunction.GetRandomValue(-1, 2);
			if(botInfo.bird < 0)
			{
				botInfo.bird = -1;
			}
			
			if(botInfo.bird > VC_Function.GetMaxTypeBird())
			{
				botInfo.bird = VC_Function.GetMaxTypeBird();
			}
		}
		
		return botInfo;
	}

	/// <summary>
	/// Truncates a time to midnight of its date by formatting to yyyyMMdd and parsing it back.
	/// </summary>
	public static DateTime ChangeToDate(DateTime time)
	{
		return DateTime.ParseExact(time.ToString("yyyyMMdd"), "yyyyMMdd", null);
	}


	public static void CheckEventFinishTime()
	{
		// Once the server time reaches the event finish time, the event type and level are
		// cleared. The check has to be repeated by callers, because nothing here schedules it.
		if((game.eventFinishTime - GameServerManager.Instance.GetCurrentServerTime()).TotalSeconds <= 0)
		{
			game.eventType.set(0);
			game.eventLevel = 0f;
		}
	}

	/// <summary>
	/// Builds a code from the identifier, Type, Count modulo 100 and the whole seconds of Time.time
	/// modulo 100, each as two digits.
	/// </summary>
	public static string GetSpecialCode(string Identifier, int Type, int Count)
	{
		StringBuilder sb = new StringBuilder();
		// For example, identifier "G", Type 3, Count 125 and Time.time 4321.7 give "G" + "03" +
		// "25" + "21", which is "G032521". A Type of 100 or more adds a third digit.
		Count %= 100;
		int second = (int)Time.time % 100;
		sb.AppendFormat("{0}{1}{2}{3}", Identifier, Type.ToString("00"), Count.ToString("00"), second.ToString("00"));

		return sb.ToString();
	}

	/// <summary>
	/// Writes the encoded game state to the "GameData" key. It does nothing while
	/// SuccessLoadGameData is false, or when encoding produced an empty string.
	/// </summary>
	public static void SaveGameData()
	{
		if(SuccessLoadGameData == false)
		{
			return;
		}

		string savedData = GetSavingData();
		if(!string.IsNullOrEmpty(savedData))
		{
			PlayerPrefs.SetString("GameData", savedData);
		}
	}

	//저장할때 사용
	public static string GetSavingData()
	{
		// Builds one JSON object with sections User, DailyMission, Record and TimeData, plus the
		// side keys and the item lists. LoadGameData reads back the same key names.
		Hashtable table = new Hashtable();
		
		Hashtable hashUser = new Hashtable();
		hashUser["CharacterIndex"] = user.CharacterIndex;
		hashUser["Gold"] = user.Gold.get();
		hashUser["Cash"] = user.Cash.get();
		hashUser["Coin"] = user.Coin.get();
		// Times are stored as yyyyMMddHHmmss strings, the format LoadGameData parses with
		// ParseExact.
		hashUser["CoinChargingTime"] = user.CoinChargingTime.ToString("yyyyMMddHHmmss");
		hashUser["UserDataDownloadTime"] = user.UserDataDownloadTime.ToString("yyyyMMddHHmmss");
		hashUser["SaveDataTime"] = user.SaveDataTime.ToString("yyyyMMddHHmmss");
		hashUser["ReportWalletTime"] = user.ReportWalletTime.ToString("yyyyMMddHHmmss");
		hashUser["RuneSlot"] = user.RuneSlot.get();
		hashUser["Stage"] = user.Stage.get();
		hashUser["TowerCount"] = user.TowerCount.get();
		hashUser["MissionReward"] = user.MissionReward;
		hashUser["StageReward"] = user.StageReward;
		hashUser["League"] = user.League.get();
		hashUser["Tier"] = user.Tier.get();
		hashUser["RankPoint"] = user.RankPoint.get();
		hashUser["ProtectCount"] = user.ProtectCount.get();
		hashUser["BestRankPoint"] = user.BestRankPoint.get();
		hashUser["TopPoint"] = user.TopPoint.get();
		hashUser["InviteFriend"] = user.InviteFriend;
		hashUser["BestDamage"] = user.BestDamage.get();
		hashUser["WeekCount"] = user.WeekCount.get();
		hashUser["Top100Reward"] = user.Top100Reward.get();
		hashUser["LeaderReward"] = user.LeaderReward.get();
		hashUser["TodayDuelPoint"] = user.TodayDuelPoint.get();
		hashUser["RenewCount"] = user.RenewCount;
		hashUser["LoseCount"] = user.LoseCount;
		hashUser["Tutorial"] = user.Tutorial;
		hashUser["CloudSaveTime"] = user.CloudSaveTime;
		hashUser["CloudLoadTime"] = user.CloudLoadTime;
		hashUser["PurhcaseCount"] = user.PurhcaseCount;
		
		table["User"] = hashUser;
		
		// Missions are created on demand, so a save made before they exist still produces three
		// entries.
		if(dailyMissions == null)
		{
			ResetDailyMission();
		}
		ArrayList arrayDailyMission = new ArrayList();
		for(int i = 0; i < dailyMissions.Length; i++)
		{
			Hashtable hashInMission = new Hashtable();
			hashInMission["Mission_Type"] = dailyMissions[i].Mission_Type;
			hashInMission["Mission_Value"] = dailyMissions[i].Mission_Value;
			arrayDailyMission.Add(hashInMission);
		}
		table["DailyMission"] = arrayDailyMission;
		
		Hashtable hashRecord = new Hashtable();
		hashRecord["TotalRankGame"] = record.TotalRankGame.get();
		hashRecord["WinRankGame"] = record.WinRankGame.get();
		hashRecord["TotalFire"] = record.TotalFire.get();
		hashRecord["ValidFire"] = record.ValidFire.get();
		hashRecord["CriticalFire"] = record.CriticalFire.get();
		hashRecord["KillCount"] = record.KillCount;
		hashRecord["DAUCount"] = record.DAUCount.get();
		hashRecord["Top100Count"] = record.Top100Count;
		hashRecord["CriticalRate"] = record.CriticalRate;
		hashRecord["BestSpeed"] = record.BestSpeed.get();
		hashRecord["BestBird"] = record.BestBird.get();
		hashRecord["BestBig"] = record.BestBig.get();
		hashRecord["BestSniper"] = record.BestSniper.get();
		hashRecord["BestGround"] = record.BestGround.get();
		hashRecord["MissionBestDamage"] = record.MissionBestDamage;
		hashRecord["AI_HitRate"] = record.AI_HitRate;
		hashRecord["AI_CriticalRate"] = record.AI_CriticalRate;
		hashRecord["AI_Delay"] = record.AI_Delay;
		hashRecord["AI_LastShot"] = record.AI_LastShot;
		
		table["Record"] = hashRecord;
		
		Hashtable hashTime = new Hashtable();
		hashTime["LastLoginTime"] = eventData.LastLoginTime.ToString("yyyyMMddHHmmss");
		hashTime["PlayCount"] = eventData.PlayCount;
		hashTime["RankGamePlayCount"] = eventData.RankGamePlayCount;
		hashTime["ShowEvent"] = eventData.ShowEvent;
		hashTime["LikeReview"] = eventData.LikeReview;
		hashTime["LikeFacebook"] = eventData.LikeFacebook;
		hashTime["LikeTwitter"] = eventData.LikeTwitter;
		hashTime["LoginFacebook"] = eventData.LoginFacebook.get();
		hashTime["LoginAfreeca"] = eventData.LoginAfreeca;
		hashTime["EscapeCount"] = eventData.EscapeCount;
		hashTime["VaporizePetCount"] = eventData.VaporizePetCount.get();
		hashTime["InviteCount"] = eventData.InviteCount.get();
		hashTime["InviteBonusCash"] = eventData.InviteBonusCash.get();
		hashTime["LastInviteTime"] = eventData.LastInviteTime.ToString("yyyyMMddHHmmss");
		hashTime["CheckTimeOfGoogleLogin"] = eventData.CheckTimeOfGoogleLogin.ToString("yyyyMMddHHmmss");
		hashTime["RandomBoxTime"] = eventData.RandomBoxTime.ToString("yyyyMMddHHmmss");
		hashTime["ShareWithFacebook"] = eventData.ShareWithFacebook.ToString("yyyyMMddHHmmss");
		hashTime["RandomBoxHP"] = eventData.RandomBoxHP.get();
		hashTime["LastRaceType"] = eventData.LastRaceType.get();
		hashTime["RaceCount"] = eventData.RaceCount.get();
		hashTime["CommanderBow"] = eventData.CommanderBow.get();
		hashTime["LadyCash"] = eventData.LadyCash.get();
		hashTime["Annuity"] = eventData.Annuity.get();
		hashTime["ShareLink"] = eventData.ShareLink.get();
		hashTime["PresentCode"] = eventData.PresentCode;
		hashTime["LastVersion"] = eventData.LastVersion;
		hashTime["ClanMasterInvite"] = eventData.ClanMasterInvite.get();
		hashTime["CloudSaveCount"] = eventData.CloudSaveCount;
		
		table["TimeData"] = hashTime;
		
		// The side collections are embedded as their raw JSON strings, which makes them strings
		// inside the outer JSON. LoadGameData writes them back into their own keys unchanged.
		table["Mailbox"] = PlayerPrefs.GetString("Mailbox", string.Empty);
		table["CollectPet"] = PlayerPrefs.GetString("CollectPet", string.Empty);
		table["FBInviteID"] = PlayerPrefs.GetString("FBInviteID", string.Empty);
		table["GiftCode"] = PlayerPrefs.GetString("GiftCode", string.Empty);
		
		// An empty list writes no key at all. LoadGameData treats a missing key as an empty list.
		if(GameData.pets.Count > 0)
		{
			ArrayList hashPets = new ArrayList();
			for(int i = 0; i < GameData.pets.Count; i++)
			{
				Pet pet = GameData.pets[i];
				Hashtable hashInPet = new Hashtable();
				hashInPet["Code"] = pet.Code;
				hashInPet["TypeOfHead"] = pet.TypeOfHead;
				hashInPet["TypeOfLeg"] = pet.TypeOfLeg.get();
				hashInPet["GrowthRate"] = pet.GrowthRate.ToString("N3");
				hashInPet["Level"] = pet.Level.get();
				hashInPet["Skill"] = pet.Skill.get();
				hashInPet["PurchaseSkillCount"] = pet.PurchaseSkillCount.get();
				hashInPet["Condition"] = pet.Condition.get();
				hashInPet["EatRune"] = pet.EatRune.get();
				hashInPet["LevelUp"] = pet.LevelUp;
				hashInPet["RateDamage"] = pet.RateDamage.ToString("N3");
				hashInPet["RateAttackSpeed"] = pet.RateAttackSpeed.ToString("N3");
				hashInPet["RateCriticalRate"] = pet.RateCriticalRate.ToString("N3");
				
				hashPets.Add(hashInPet);
			}
			table["Pets"] = hashPets;
		}
		
		if(GameData.weapons.Count > 0)
		{
			ArrayList hashWeapons = new ArrayList();
			for(int i = 0; i < GameData.weapons.Count; i++)
			{
				Weapon weapon = GameData.weapons[i];
				Hashtable hashInWeapon = new Hashtable();
				hashInWeapon["Type"] = weapon.Type;
				hashInWeapon["Level"] = weapon.Level.get();
				
				hashWeapons.Add(hashInWeapon);
			}
			table["Weapons"] = hashWeapons;
		}
		
		if(GameData.wrists.Count > 0)
		{
			ArrayList hashWrists = new ArrayList();
			for(int i = 0; i < GameData.wrists.Count; i++)
			{
				Wrist wrist = GameData.wrists[i];
				Hashtable hashInWrist = new Hashtable();
				hashInWrist["Type"] = wrist.Type;
				hashInWrist["Level"] = wrist.Level.get();
				hashWrists.Add(hashInWrist);
			}
			table["Wrists"] = hashWrists;
		}
		
		if(GameData.fingers.Count > 0)
		{
			ArrayList hashFingers = new ArrayList();
			for(int i = 0; i < GameData.fingers.Count; i++)
			{
				Finger finger = GameData.fingers[i];
				Hashtable hashInFinger = new Hashtable();
				hashInFinger["Type"] = finger.Type;
				hashInFinger["Level"] = finger.Level.get();
				hashFingers.Add(hashInFinger);
			}
			table["Fingers"] = hashFingers;
		}
		
		if(GameData.uniforms.Count > 0)
		{
			ArrayList hashUniforms = new ArrayList();
			for(int i = 0; i < GameData.uniforms.Count; i++)
			{
				Uniform uniform = GameData.uniforms[i];
				Hashtable hashInUniform = new Hashtable();
				hashInUniform["Type"] = uniform.Type;
				hashUniforms.Add(hashInUniform);
			}
			table["Uniforms"] = hashUniforms;
		}
		
		if(GameData.animals.Count > 0)
		{
			ArrayList hashAnimals = new ArrayList();
			for(int i = 0; i < GameData.animals.Count; i++)
			{
				Animal animal = GameData.animals[i];
				Hashtable hashInAnimal = new Hashtable();
				hashInAnimal["Type"] = animal.Type;
				hashAnimals.Add(hashInAnimal);
			}
			table["Animals"] = hashAnimals;
		}
		
		if(GameData.birds.Count > 0)
		{
			ArrayList hashBirds = new ArrayList();
			for(int i = 0; i < GameData.birds.Count; i++)
			{
				Bird bird = GameData.birds[i];
				Hashtable hashInBird = new Hashtable();
				hashInBird["Type"] = bird.Type;
				hashBirds.Add(hashInBird);
			}
			table["Birds"] = hashBirds;
		}
		
		if (GameData.runes.Count > 0)
		{
			ArrayList hashRunes = new ArrayList();
			for (int i = 0; i < GameData.runes.Count; i++)
			{
				Rune rune = GameData.runes[i];
				Hashtable hashInRune = new Hashtable();
				hashInRune["Code"] = rune.Code;
				hashInRune["Type"] = rune.Type.get();
				hashInRune["Class"] = rune.Class.get();
				hashInRune["Level"] = rune.Level.get();
				hashRunes.Add(hashInRune);
			}
			table["Runes"] = hashRunes;
		}
		
		string jsonString = JSON.JsonEncode(table);
		// The JSON text goes through Mng_Encryption.GetHash with a leading and a trailing key
		// entry. IsThereGameData and LoadGameData reverse this with GetDecodeData.
		string inEncode = GetEncrytString(jsonString);
		// The encoded text is Base64-encoded from UTF-8 bytes before storage. The loaders fall
		// back to the raw text when Base64 decoding fails.
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(inEncode));
	}

	/// <summary>
	/// Reports whether the "GameData" key holds data that decodes to a JSON object. A missing key,
	/// a result of "error" from the decoder, or non-object JSON gives false.
	/// </summary>
	public static bool IsThereGameData()
	{
		bool result = true;

		string savedData = PlayerPrefs.GetString("GameData", string.Empty);
		string inEncode = string.Empty;
		
		// A value that is not valid Base64 is passed to the decoder as-is rather than treated as
		// missing.
		try
		{
			inEncode = Encoding.UTF8.GetString(Convert.FromBase64String(savedData));
		}
		catch
		{
			inEncode = savedData;
		}

		if(string.IsNullOrEmpty(inEncode))
		{
			result = false;
		}
		else
		{
			// GetDecodeData signals failure with the literal string "error", which both this
			// method and LoadGameData check for.
			string plain = Mng_Encryption.Instance.GetDecodeData(inEncode);
			if(string.Equals(plain, "error"))
			{
				result = false;
			}
			else
			{
				Hashtable table = JSON.JsonDecode(plain) as Hashtable;
				if(table == null)
				{
					result = false;
				}
			}
		}
		return result;
	}

	//서버에서 세이브 데이터 불러올때 아래 함수 
	public static void LoadGameData(string savedData)
	{
		// Rebuilds all static state from a saved string. Everything is reset first, so any failure
		// leaves the defaults that SetInitialData then fills in.
		string inEncode = string.Empty;
		
		// Invalid Base64 falls back to the raw text, the same as in IsThereGameData.
		try
		{
			inEncode = Encoding.UTF8.GetString(Convert.FromBase64String(savedData));
		}
		catch
		{
			inEncode = savedData;
		}
		string plain = Mng_Encryption.Instance.GetDecodeData(inEncode);
		
		// User and event data are replaced before parsing. Fields missing from the save therefore
		// keep the defaults of the new objects.
		user = new User();
		eventData = new EventData();
		GameData.ResetDailyMission();

		// The side keys are removed so that no values from a previous account survive; they are
		// written again from the save further down.
		PlayerPrefs.DeleteKey("Mailbox");
		PlayerPrefs.DeleteKey("CollectPet");
		PlayerPrefs.DeleteKey("FBInviteID");
		PlayerPrefs.DeleteKey("GiftCode");

		// Lists are cleared before the parse, because the loops below only append.
		pets.Clear();
		weapons.Clear();
		wrists.Clear();
		fingers.Clear();
		uniforms.Clear();
		animals.Clear();
		birds.Clear();
		runes.Clear();
		
		// Any exception in this block, including a missing required key, lands in the outer catch.
		// That catch logs Error_Decode, shows the error message and calls SetInitialData.
		try
		{
			Hashtable table = JSON.JsonDecode(plain) as Hashtable;
			// The "error" marker and non-object JSON are rejected before any field is read.
			if(string.Equals(plain, "error") || table == null)
			{
				Manager_Flurry.Instance.LogEvent("Error_Decode");
				Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("ErrorDecode"));
				SetInitialData();
				return;
			}
			
			// Gold, Cash, Coin and other numbers go through Convert, so a missing key gives 0
			// instead of throwing.
			Hashtable hashUser = table["User"] as Hashtable;
			user.CharacterIndex = Convert.ToInt32(hashUser["CharacterIndex"]);
			user.Gold.set(Convert.ToInt32(hashUser["Gold"]));
			user.Cash.set(Convert.ToInt32(hashUser["Cash"]));
			user.Coin.set(Convert.ToInt32(hashUser["Coin"]));
			// Each stored time is parsed on its own. A missing or malformed time falls back to the
			// current server time instead of failing the whole load.
			try
			{
				user.CoinChargingTime = DateTime.ParseExact(hashUser["CoinChargingTime"].ToString(), "yyyyMMddHHmmss", null);
			}
			catch
			{
				user.CoinChargingTime = GameServerManager.Instance.GetCurrentServerTime();
			}
			try
			{
				user.UserDataDownloadTime = DateTime.ParseExact(hashUser["UserDataDownloadTime"].ToString(), "yyyyMMddHHmmss", null);
			}
			catch
			{
				user.UserDataDownloadTime = GameServerManager.Instance.GetCurrentServerTime();
			}
			try
			{
				user.SaveDataTime = DateTime.ParseExact(hashUser["SaveDataTime"].ToString(), "yyyyMMddHHmmss", null);
			}
			catch
			{
				user.SaveDataTime = GameServerManager.Instance.GetCurrentServerTime();
			}
			try
			{
				user.ReportWalletTime = DateTime.ParseExact(hashUser["ReportWalletTime"].ToString(), "yyyyMMddHHmmss", null);
			}
			catch
			{
				user.ReportWalletTime = GameServerManager.Instance.GetCurrentServerTime();
			}
			// RuneSlot and TowerCount default to 0 when the key is missing.
			if(hashUser["RuneSlot"] != null)
			{
				user.RuneSlot.set(Convert.ToInt32(hashUser["RuneSlot"]));
			}
			else
			{
				user.RuneSlot.set(0);
			}
			user.Stage.set(Convert.ToInt32(hashUser["Stage"]));
			if(hashUser["TowerCount"] != null)
			{
				user.TowerCount.set(Convert.ToInt32(hashUser["TowerCount"]));
			}
			else
			{
				user.TowerCount.set(0);
			}
			user.MissionReward = Convert.ToInt32(hashUser["MissionReward"]);
			user.StageReward = Convert.ToInt32(hashUser["StageReward"]);
			user.League.set(Convert.ToInt32(hashUser["League"]));
			user.Tier.set(Convert.ToInt32(hashUser["Tier"]));
			user.RankPoint.set(Convert.ToInt32(hashUser["RankPoint"]));
			user.ProtectCount.set(Convert.ToInt32(hashUser["ProtectCount"]));
			user.BestRankPoint.set(Convert.ToInt32(hashUser["BestRankPoint"]));
			user.TopPoint.set(Convert.ToInt32(hashUser["TopPoint"]));
			user.InviteFriend = Convert.ToDouble(hashUser["InviteFriend"]);
			user.BestDamage.set(Convert.ToInt32(hashUser["BestDamage"]));
			user.WeekCount.set(Convert.ToInt32(hashUser["WeekCount"]));
			user.Top100Reward.set(Convert.ToInt32(hashUser["Top100Reward"]));
			user.LeaderReward.set(Convert.ToInt32(hashUser["LeaderReward"]));
			user.TodayDuelPoint.set(Convert.ToInt32(hashUser["TodayDuelPoint"]));
			user.RenewCount = Convert.ToUInt32(hashUser["RenewCount"]);
			// A save without LoseCount gets 4, the same value SetInitialData uses.
			if(hashUser["LoseCount"] != null)
			{
				user.LoseCount = Convert.ToInt32(hashUser["LoseCount"]);
			}
			else
			{
				user.LoseCount = 4;
			}
			user.Tutorial = Convert.ToInt32(hashUser["Tutorial"]);
			// CloudSaveTime and CloudLoadTime are required, because ToString on a missing key
			// throws and sends the load to SetInitialData.
			user.CloudSaveTime = hashUser["CloudSaveTime"].ToString();
			user.CloudLoadTime = hashUser["CloudLoadTime"].ToString();
			user.PurhcaseCount = Convert.ToInt32(hashUser["PurhcaseCount"]);
			
			// Saved missions overwrite the three freshly reset slots by position. A saved list
			// longer than three throws inside the loop, and the catch rerolls all three.
			try
			{
				ArrayList hashDailyMission = (ArrayList)table["DailyMission"];
				if(hashDailyMission != null && hashDailyMission.Count > 0)
				{
					// Entries that are not objects are skipped, and those slots keep their reset
					// values.
					for(int i = 0; i < hashDailyMission.Count; i++)
					{
						Hashtable hashElem = (Hashtable)hashDailyMission[i];
						if(hashElem != null)
						{
							dailyMissions[i].Mission_Type = Convert.ToInt32(hashElem["Mission_Type"]);
							dailyMissions[i].Mission_Value = Convert.ToInt32(hashElem["Mission_Value"]);
						}
					}
				}
			}
			catch
			{
				GameData.ResetDailyMission();
			}
			
			// TimeData is required. Without it, the first field access throws and the whole load
			// falls back to initial data.
			Hashtable hashTimeData = table["TimeData"] as Hashtable;
			try
			{
				eventData.LastLoginTime = DateTime.ParseExact(hashTimeData["LastLoginTime"].ToString(), "yyyyMMddHHmmss", null);
			}
			catch
			{
				eventData.LastLoginTime = GameServerManager.Instance.GetCurrentServerTime();
			}
			eventData.PlayCount = Convert.ToInt32(hashTimeData["PlayCount"]);
			eventData.RankGamePlayCount = Convert.ToInt32(hashTimeData["RankGamePlayCount"]);
			eventData.ShowEvent = Convert.ToInt32(hashTimeData["ShowEvent"]);
			eventData.LikeReview = Convert.ToInt32(hashTimeData["LikeReview"]);
			eventData.LikeFacebook = Convert.ToInt32(hashTimeData["LikeFacebook"]);
			eventData.LikeTwitter = Convert.ToInt32(hashTimeData["LikeTwitter"]);
			eventData.LoginFacebook.set(Convert.ToInt32(hashTimeData["LoginFacebook"]));
			eventData.LoginAfreeca = Convert.ToInt32(hashTimeData["LoginAfreeca"]);
			eventData.EscapeCount = Convert.ToInt32(hashTimeData["EscapeCount"]);
			eventData.VaporizePetCount.set(Convert.ToInt32(hashTimeData["VaporizePetCount"]));
			eventData.InviteCount.set(Convert.ToInt32(hashTimeData["InviteCount"]));
			eventData.InviteBonusCash.set(Convert.ToInt32(hashTimeData["InviteBonusCash"]));
			try
			{
				eventData.LastInviteTime = DateTime.ParseExact(hashTimeData["LastInviteTime"].ToString(), "yyyyMMddHHmmss", null);
			}
			catch
			{
				eventData.LastInviteTime = GameServerManager.Instance.GetCurrentServerTime();
			}
			
			try
			{
				eventData.CheckTimeOfGoogleLogin = DateTime.ParseExact(hashTimeData["CheckTimeOfGoogleLogin"].ToString(), "yyyyMMddHHmmss", null);
			}
			catch
			{
				// A missing Google login check time is placed two days back, and the random box
				// and share times one day back. Their timers therefore count as already elapsed.
				eventData.CheckTimeOfGoogleLogin = GameServerManager.Instance.GetCurrentServerTime().AddDays(-2);
			}
			
			try
			{
				eventData.RandomBoxTime = DateTime.ParseExact(hashTimeData["RandomBoxTime"].ToString(), "yyyyMMddHHmmss", null);
				eventData.RandomBoxHP.set(Convert.ToInt32(hashTimeData["RandomBoxHP"]));
			}
			catch
			{
				eventData.RandomBoxTime = GameServerManager.Instance.GetCurrentServerTime().AddDays(-1);
				eventData.RandomBoxHP.set(0);
			}
			
			try
			{
				eventData.ShareWithFacebook = DateTime.ParseExact(hashTimeData["ShareWithFacebook"].ToString(), "yyyyMMddHHmmss", null);
			}
			catch
			{
				eventData.ShareWithFacebook = GameServerManager.Instance.GetCurrentServerTime().AddDays(-1);
			}
			
			try
			{
				eventData.LastRaceType.set(Convert.ToInt32(hashTimeData["LastRaceType"]));
				eventData.RaceCount.set(Convert.ToInt32(hashTimeData["RaceCount"]));
			}
			catch
			{
				eventData.LastRaceType.set(0);
				eventData.RaceCount.set(0);
			}
			
			try
			{
				eventData.CommanderBow.set(Convert.ToInt32(hashTimeData["CommanderBow"]));
			}
			catch
			{
				eventData.CommanderBow.set(0);
			}
			
			try
			{
				eventData.LadyCash.set(Convert.ToInt32(hashTimeData["LadyCash"]));
				eventData.Annuity.set(Convert.ToInt32(hashTimeData["Annuity"]));
			}
			catch
			{
				eventData.LadyCash.set(0);
				eventData.Annuity.set(0);
			}
			
			try
			{
				eventData.ShareLink.set(Convert.ToInt32(hashTimeData["ShareLink"]));
			}
			catch
			{
				eventData.ShareLink.set(0);
			}
			
			try
			{
				eventData.ClanMasterInvite.set(Convert.ToInt32(hashTimeData["ClanMasterInvite"]));
			}
			catch
			{
				eventData.ClanMasterInvite.set(0);
			}
			
			try
			{
				eventData.CloudSaveCount = Convert.ToInt32(hashTimeData["CloudSaveCount"]);
			}
			catch
			{
				eventData.CloudSaveCount = 0;
			}
			
			try
			{
				eventData.PresentCode = hashTimeData["PresentCode"].ToString();
			}
			catch
			{
				eventData.PresentCode = string.Empty;
			}
			
			try
			{
				// A missing LastVersion keeps the default of the new EventData.
				eventData.LastVersion = hashTimeData["LastVersion"].ToString();
			}
			catch
			{
			}
			
			// Record fields load inside their own try. A failure in the core fields replaces
			// record with a new Record, and the inner try zeroes only the mission and AI fields.
			Hashtable hashRecord = table["Record"] as Hashtable;
			try
			{
				record.TotalRankGame.set(Convert.ToInt32(hashRecord["TotalRankGame"]));
				record.WinRankGame.set(Convert.ToInt32(hashRecord["WinRankGame"]));
				record.TotalFire.set(Convert.ToInt32(hashRecord["TotalFire"]));
				record.ValidFire.set(Convert.ToInt32(hashRecord["ValidFire"]));
				record.CriticalFire.set(Convert.ToInt32(hashRecord["CriticalFire"]));
				record.KillCount = Convert.ToDouble(hashRecord["KillCount"]);
				record.DAUCount.set(Convert.ToInt32(hashRecord["DAUCount"]));
				record.Top100Count = Convert.ToInt32(hashRecord["Top100Count"]);
				record.CriticalRate = (float)Convert.ToDouble(hashRecord["CriticalRate"]);
				record.BestSpeed.set(Convert.ToInt32(hashRecord["BestSpeed"]));
				record.BestBird.set(Convert.ToInt32(hashRecord["BestBird"]));
				record.BestBig.set(Convert.ToInt32(hashRecord["BestBig"]));
				record.BestSniper.set(Convert.ToInt32(hashRecord["BestSniper"]));
				record.BestGround.set(Convert.ToInt32(hashRecord["BestGround"]));
				try
				{
					record.MissionBestDamage = Convert.ToInt32(hashRecord["MissionBestDamage"]);
					record.AI_HitRate = (float)Convert.ToDouble(hashRecord["AI_HitRate"]);
					record.AI_CriticalRate = (float)Convert.ToDouble(hashRecord["AI_CriticalRate"]);
					record.AI_Delay = (float)Convert.ToDouble(hashRecord["AI_Delay"]);
					record.AI_LastShot = Convert.ToInt32(hashRecord["AI_LastShot"]);
				}
				catch
				{
					record.MissionBestDamage = 0;
					record.AI_HitRate = 0;
					record.AI_CriticalRate = 0;
					record.AI_Delay = 0;
					record.AI_LastShot = 0;
				}
			}
			catch
			{
				// record is replaced only here, so a successful load overwrites the existing
				// record's fields in place.
				record = new Record();
			}
			
			// A missing mailbox is stored as an empty string, which GetGiftHashtables turns into
			// an empty mailbox on first use.
			if(table["Mailbox"] != null)
			{
				PlayerPrefs.SetString("Mailbox", table["Mailbox"].ToString());
			}
			else
			{
				PlayerPrefs.SetString("Mailbox", string.Empty);
			}
			
			// Missing collection, invite and gift-code keys are seeded with empty JSON lists.
			if(table["CollectPet"] != null)
			{
				PlayerPrefs.SetString("CollectPet", table["CollectPet"].ToString());
			}
			else
			{
				PlayerPrefs.SetString("CollectPet", InitCollectPet());
			}
			
			if(table["FBInviteID"] != null)
			{
				PlayerPrefs.SetString("FBInviteID", table["FBInviteID"].ToString());
			}
			else
			{
				PlayerPrefs.SetString("FBInviteID", InitFBInviteID());
			}
			
			if(table["GiftCode"] != null)
			{
				PlayerPrefs.SetString("GiftCode", table["GiftCode"].ToString());
			}
			else
			{
				PlayerPrefs.SetString("GiftCode", InitGiftCode());
			}
			
			// Pets are rebuilt field by field, and the optional fields get fallbacks.
			if(table["Pets"] != null)
			{
				ArrayList hashPets = (ArrayList)table["Pets"];
				if(hashPets != null && hashPets.Count > 0)
				{
					for(int i = 0; i < hashPets.Count; i++)
					{
						Hashtable hashInPet = (Hashtable)hashPets[i];
						if(hashInPet != null)
						{
							Pet pet = new Pet();
							pet.Code = hashInPet["Code"].ToString();
							pet.TypeOfHead = Convert.ToInt32(hashInPet["TypeOfHead"]);
							pet.TypeOfLeg.set(Convert.ToInt32(hashInPet["TypeOfLeg"]));
							pet.GrowthRate = (float)Convert.ToDouble(hashInPet["GrowthRate"]);
							pet.Level.set(Convert.ToInt32(hashInPet["Level"]));
							pet.Skill.set(Convert.ToInt32(hashInPet["Skill"]));
							// A save without PurchaseSkillCount infers 0 for a skill-less pet and
							// 1 otherwise.
							if(hashInPet["PurchaseSkillCount"] != null)
							{
								pet.PurchaseSkillCount.set(Convert.ToInt32(hashInPet["PurchaseSkillCount"]));
							}
							else if(pet.Skill.get() == 0)
							{
								pet.PurchaseSkillCount.set(0);
							}
							else
							{
								pet.PurchaseSkillCount.set(1);
							}
							// A missing condition gets a random value, as new opponent pets do.
							if(hashInPet["Condition"] != null)
							{
								pet.Condition.set(Convert.ToInt32(hashInPet["Condition"]));
							}
							else
							{
								pet.Condition.set(FrequentFunction.GetRandomValue(0, 5));
							}
							if (hashInPet["EatRune"] != null)
							{
								pet.EatRune.set(Convert.ToInt32(hashInPet["EatRune"]));
							}
							else
							{
								pet.EatRune.set(0);
							}
							pet.LevelUp = Convert.ToInt32(hashInPet["LevelUp"]);
							pet.RateDamage = (float)Convert.ToDouble(hashInPet["RateDamage"]);
							pet.RateAttackSpeed = (float)Convert.ToDouble(hashInPet["RateAttackSpeed"]);
							pet.RateCriticalRate = (float)Convert.ToDouble(hashInPet["RateCriticalRate"]);
							pets.Add(pet);
						}
					}
				}
			}
			
			// Equipment lists rebuild Type and, where stored, Level. Entries that are not objects
			// are skipped.
			if(table["Weapons"] != null)
			{
				ArrayList hashWeapons = (ArrayList)table["Weapons"];
				if(hashWeapons != null && hashWeapons.Count > 0)
				{
					for(int i = 0; i < hashWeapons.Count; i++)
					{
						Hashtable hashInWeapon = (Hashtable)hashWeapons[i];
						if(hashInWeapon != null)
						{
							Weapon weapon = new Weapon();
							weapon.Type = Convert.ToInt32(hashInWeapon["Type"]);
							weapon.Level.set(Convert.ToInt32(hashInWeapon["Level"]));
							weapons.Add(weapon);
						}
					}
				}
			}
			
			if(table["Wrists"] != null)
			{
				ArrayList hashWrist = (ArrayList)table["Wrists"];
				if(hashWrist != null && hashWrist.Count > 0)
				{
					for(int i = 0; i < hashWrist.Count; i++)
					{
						Hashtable hashInWrist = (Hashtable)hashWrist[i];
						if(hashInWrist != null)
						{
							Wrist wrist = new Wrist();
							wrist.Type = Convert.ToInt32(hashInWrist["Type"]);
							wrist.Level.set(Convert.ToInt32(hashInWrist["Level"]));
							wrists.Add(wrist);
						}
					}
				}
			}
			
			if(table["Fingers"] != null)
			{
				ArrayList hashFinger = (ArrayList)table["Fingers"];
				if(hashFinger != null && hashFinger.Count > 0)
				{
					for(int i = 0; i < hashFinger.Count; i++)
					{
						Hashtable hashInFinger = (Hashtable)hashFinger[i];
						if(hashInFinger != null)
						{
							Finger finger = new Finger();
							finger.Type = Convert.ToInt32(hashInFinger["Type"]);
							finger.Level.set(Convert.ToInt32(hashInFinger["Level"]));
							fingers.Add(finger);
						}
					}
				}
			}
			
			if(table["Uniforms"] != null)
			{
				ArrayList hashUniform = (ArrayList)table["Uniforms"];
				if(hashUniform != null && hashUniform.Count > 0)
				{
					for(int i = 0; i < hashUniform.Count; i++)
					{
						Hashtable hashInUniform = (Hashtable)hashUniform[i];
						if(hashInUniform != null)
						{
							Uniform uniform = new Uniform();
							uniform.Type = Convert.ToInt32(hashInUniform["Type"]);
							uniforms.Add(uniform);
						}
					}
				}
			}
			
			if(table["Animals"] != null)
			{
				ArrayList hashAnimal = (ArrayList)table["Animals"];
				if(hashAnimal != null && hashAnimal.Count > 0)
				{
					for(int i = 0; i < hashAnimal.Count; i++)
					{
						Hashtable hashInAnimal = (Hashtable)hashAnimal[i];
						if(hashInAnimal != null)
						{
							Animal animal = new Animal();
							animal.Type = Convert.ToInt32(hashInAnimal["Type"]);
							animals.Add(animal);
						}
					}
				}
			}
			
			if(table["Birds"] != null)
			{
				ArrayList hashBird = (ArrayList)table["Birds"];
				if(hashBird != null && hashBird.Count > 0)
				{
					for(int i = 0; i < hashBird.Count; i++)
					{
						Hashtable hashInBird = (Hashtable)hashBird[i];
						if(hashInBird != null)
						{
							Bird bird = new Bird();
							bird.Type = Convert.ToInt32(hashInBird["Type"]);
							birds.Add(bird);
						}
					}
				}
			}

			// Runes restore Code, Type, Class and Level. GetMyPlayerData matches selected rune
			// slots by Code.
			if (table["Runes"] != null)
			{
				ArrayList hashRunes = (ArrayList)table["Runes"];
				if (hashRunes != null && hashRunes.Count > 0)
				{
					for (int i = 0; i < hashRunes.Count; i++)
					{
						Hashtable hashInRunes = (Hashtable)hashRunes[i];
						if (hashInRunes != null)
						{
							Rune rune = new Rune();
							rune.Code = hashInRunes["Code"].ToString();
							rune.Type.set(Convert.ToInt32(hashInRunes["Type"]));
							rune.Class.set(Convert.ToInt32(hashInRunes["Class"]));
							rune.Level.set(Convert.ToInt32(hashInRunes["Level"]));
							runes.Add(rune);
						}
					}
				}
			}
		}
		catch
		{
			// Falling back to SetInitialData adds the starting weapon and uniform, and saves if
			// saving is enabled.
			Manager_Flurry.Instance.LogEvent("Error_Decode");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("ErrorDecode"));
			SetInitialData();
		}
	}

	/// <summary>
	/// Builds a deterministic-looking computer opponent from a stage and mission. computerRank,
	/// StageIndex times 16 plus MissionIndex, drives most stats. Stage indices at or above
	/// GetMaxStage select tower opponents with their own rules; randomness is limited to delay,
	/// condition, some types and tower choices.
	/// </summary>
	public static PlayerData GetComputer(int StageIndex, int MissionIndex)
	{
		int maxStage = VC_Function.GetMaxStage();
		PlayerData returnPlayer = new PlayerData();
		// For example, stage 2 mission 5 gives rank 37, and the traces below use that rank.
		int computerRank = StageIndex * 16 + MissionIndex;
        
		returnPlayer.UserID = "ComputerMission";
		
		// Regular stages take a localized name from "CN" plus the rank. Tower opponents use the
		// TowerPlayer text with the mission number counted from 1.
		if(StageIndex < VC_Function.GetMaxStage())
		{
			returnPlayer.NickName = Localization.instance.Get(Mng_Text.CombineString("CN", computerRank.ToString()));
		}
		else
		{
			returnPlayer.NickName = string.Format(Localization.instance.Get("TowerPlayer"), (MissionIndex + 1).ToString("N0"));
		}
		returnPlayer.URL_ImageUser = "none";
		returnPlayer.FacebookID = "none";
		
		// The trainer type cycles through 47 values by rank, so rank 37 uses 37 and rank 50 uses
		// 3.
		returnPlayer.TrainerType = computerRank % 47;
		
		returnPlayer.Level = StageIndex + 1;
		returnPlayer.TopPoint = 0;
		returnPlayer.KillCount = 0.0f;
		returnPlayer.Book = 0;
		returnPlayer.InviteFriend = 0;
		returnPlayer.League = 0;
		returnPlayer.Tier = 0;

		// Hit rate rises linearly with rank from 0.25. If GetMaxStage returned 8, rank 37 would
		// get 0.25 + 37/128, about 0.539.
		float divideValue = (1f / (maxStage * 16));
		returnPlayer.HitRate = 0.25f + (computerRank * divideValue); //25%부터 시작

		// Critical rate rises from 0.05 by 0.55 across all ranks. With the same maximum, rank 37
		// gets 0.05 + 37 * 0.55/128, about 0.209.
		divideValue = (0.55f/ (maxStage * 16));
		returnPlayer.CriticalRate = 0.05f + (computerRank * divideValue); //5%부터 시작

        int runeDamage = 0;
        // Rune damage appears only when version 2 is enabled and the stage is past the first. It
        // is the rank's share of all ranks times 80% of the total maximum.
        if(VC_Function.CheckVersion(2))
        {
            int maxRuneDamage = AbilityData.GetMaxTotalRuneAbility();
            if (StageIndex > 0)
            {
                // For example, with 8 stages and a maximum of 500, rank 37 gets (37/128) * 500 *
                // 0.8 = 115.
                runeDamage = (int)(((float)computerRank / (16 * maxStage)) * maxRuneDamage * 0.8f);
            }
            if (runeDamage > maxRuneDamage)
            {
                runeDamage = maxRuneDamage;
            }
        }
        returnPlayer.RuneDamage = runeDamage;

		// Base delay falls from 6 at stage 0 to 3 at the last stage. With 8 stages, stage 2 gets 6
		// - 2 * 3/7, about 5.14.
		float delay = 6 + StageIndex * (-3f / (maxStage - 1));
		// Missions from 16 upward, which occur in the tower, shorten the delay by 0.0075 per
		// mission index.
		if(MissionIndex >= 16)
		{
            delay -= MissionIndex * 0.0075f;
		}
		// The final delay is a random value up to 0.5 above the base, plus another 0.1 to 0.2.
		delay = FrequentFunction.GetRandomValue(delay, delay + 0.5f) + FrequentFunction.GetRandomValue(0.1f, 0.2f);
		returnPlayer.Delay = delay;
        
		// LastShot grows from 5 at stage 0 by 40 across the stages. With 8 stages, stage 2 gives
		// (int)(5 + 11.43) = 16.
		float lastPoint = 40f / (maxStage - 1);
		returnPlayer.LastShot = (int)(5 + (StageIndex * lastPoint));
        
		int maxWeaponType = VC_Function.GetMaxTypeWeapon();
		int weaponType = 0;
		int weaponLevel = 0;
		// Stages 0 to 4 use the weapon type equal to the stage, at level (mission + 3) / 3, so
		// mission 5 is level 2. Stages 5 to 7 use newer types when this build has them, and
		// otherwise an older type at a higher level.
		if(StageIndex < VC_Function.GetMaxStage())
		{
			switch(StageIndex)
			{
				case 0:
					weaponType = 0;
					weaponLevel = (MissionIndex + 3) / 3;
					break;
					
				case 1:
					weaponType = 1;
					weaponLevel = (MissionIndex + 3) / 3;
					break;
					
				case 2:
					weaponType = 2;
					weaponLevel = (MissionIndex + 3) / 3;
					break;
					
				case 3:
					weaponType = 3;
					weaponLevel = (MissionIndex + 3) / 3;
					break;
					
				case 4:
					weaponType = 4;
					weaponLevel = (MissionIndex + 3) / 3;
					break;
					
				case 5:
					// Without newer weapons, the older type gets (mission + 15) / 3, so mission 5
					// is level 6 instead of 2.
					if(maxWeaponType <= 4)
					{
						weaponType = 4;
						weaponLevel = (MissionIndex + 3 * 5) / 3;
					}
					else
					{
						weaponType = 5 + MissionIndex % 2;
						weaponLevel = (MissionIndex + 3) / 3;
					}
					break;
					
				case 6:
					if(maxWeaponType <= 6)
					{
						weaponType = 5 + MissionIndex % 2;
						weaponLevel = (MissionIndex + 3 * 5) / 3;
					}
					else
					{
						weaponType = 7 + MissionIndex % 2;
						weaponLevel = (MissionIndex + 3) / 3;
					}
					break;
					
				case 7:
					if(maxWeaponType <= 8)
					{
						weaponType = 7 + MissionIndex % 2;
						weaponLevel = (MissionIndex + 3 * 5) / 3;
					}
					else
					{
						weaponType = 9 + MissionIndex % 2;
						weaponLevel = (MissionIndex + 3) / 3;
					}
					break;
			}
		}
		else
		{
			// Tower opponents use the build's top weapon pair, alternating by mission parity, at
			// level mission / 3.
			switch(maxWeaponType)
			{
				case 4:
				weaponType = 4;
				break;
				
				case 6:
				weaponType = 5 + MissionIndex % 2;
				break;
				
				case 8:
				weaponType = 7 + MissionIndex % 2;
				break;
				
				case 10:
				weaponType = 9 + MissionIndex % 2;
				break;
				
				case 12:
				weaponType = 11 + MissionIndex % 2;
				break;
			}
            
            weaponLevel = MissionIndex / 3;
		}
        
		returnPlayer.weapon.Type = weaponType;
		// Weapon levels are capped at 10.
		if(weaponLevel > 10)
		{
			weaponLevel = 10;
		}
		returnPlayer.weapon.Level.set(weaponLevel);

		int wristType = -1;
		int wristLevel = 0;
		// Stage 0 opponents have no wrist item. Later stages start at level (mission + 5) / 5, and
		// every second stage adds three levels within the same base type.
		if(StageIndex > 0)
		{
			wristLevel = (MissionIndex + 5) / 5;
			if(StageIndex < VC_Function.GetMaxStage())
			{
				switch(StageIndex)
				{
				case 1:
					wristType = 0;
					break;
				
				case 2:
					wristType = 0;
					wristLevel += 3;
					break;
				
				case 3:
					wristType = 3;
					break;
				
				case 4:
					wristType = 3;
					wristLevel += 3;
					break;
				
				case 5:
					wristType = 6;
					break;
				
				case 6:
					wristType = 6;
					wristLevel += 3;
					break;
				
				case 7:
					wristType = 6;
					wristLevel += 3 * 2;
					break;
				}
			}
			else
			{
				// In the tower, the base is two below the top wrist type, at level mission / 5.
				wristType = VC_Function.GetMaxTypeWrist() - 2;
                
                wristLevel = MissionIndex / 5;
			}
			
			// The type is offset by rank modulo 3, so rank 37 adds 1. If CheckMaxTypeWrist has to
			// pull the type down, six levels are added to make up for it.
			wristType += computerRank % 3;
			int originalType = wristType;
			VC_Function.CheckMaxTypeWrist(ref wristType);
			if(originalType != wristType)
			{
				wristLevel += 3 * 2;
			}
		}
		returnPlayer.wrist.Type = wristType;
		
		if(wristLevel > 10)
		{
			wristLevel = 10;
		}
		returnPlayer.wrist.Level.set(wristLevel);

		int fingerType = -1;
		int fingerLevel = 0;
		// Finger items need version 2 and a stage above 2. They follow the wrist pattern, but
		// their offset is (rank + 1) modulo 3.
		if(VC_Function.CheckVersion(2))
		{
			if(StageIndex > 2)
			{
				fingerLevel = (MissionIndex + 3) / 3;
				if(StageIndex < VC_Function.GetMaxStage())
				{
					switch(StageIndex)
					{
					case 3:
						fingerType = 0;
						break;
						
					case 4:
						fingerType = 3;
						break;
						
					case 5:
						fingerType = 6;
						break;
						
					case 6:
						fingerType = 6;
						fingerLevel += 3;
						break;
						
					case 7:
						fingerType = 6;
						fingerLevel = 10;
						break;

					}
				}
				else
				{
					fingerType = VC_Function.GetMaxTypeFinger() - 2;
                    
                    fingerLevel = MissionIndex / 5;
				}
				
				fingerType += (computerRank + 1) % 3;
				int originalType = fingerType;
				VC_Function.CheckMaxTypeFinger(ref fingerType);
				if(originalType != fingerType)
				{
					fingerLevel += 3 *2;
				}
			}
		}
		returnPlayer.finger.Type = fingerType;

		if(fingerLevel > 10)
		{
			fingerLevel = 10;
		}
		returnPlayer.finger.Level.set(fingerLevel);

		int uniformType = 0;
		// The uniform's base group comes from the stage and the offset from mission modulo 3.
		// Stage 0 and tower stages fall outside the base groups and keep type 0.
		switch(StageIndex)
		{
		case 0:
			uniformType = 0;
			break;
		case 1:
		case 2:
			uniformType = 1;
			break;
		case 3:
		case 4:
			uniformType = 4;
			break;
		case 5:
		case 6:
		case 7:
			uniformType = 7;
			break;
		}
		if(uniformType > 0)
		{
			uniformType += MissionIndex % 3;
		}
		returnPlayer.uniform.Type = uniformType;
		
		int maxAnimalType = VC_Function.GetMaxTypeAnimal();
		int animalType = -1;
		// Animals need version 4 and first appear after stage 3, scaling toward two below the
		// maximum type. The tower picks at random near the top type.
		if(VC_Function.CheckVersion(4))
		{
			if(StageIndex < VC_Function.GetMaxStage())
			{
				if(StageIndex > 3) //node 4까지는 없음
				{
					// For example, with 8 stages and a top type of 6, stage 6 gives (int)(3 * 4/4)
					// = 3.
					animalType = (int)((StageIndex - 3) * ((maxAnimalType - 2f) / (maxStage - 4f)));
				}
			}
			else
			{
				animalType = FrequentFunction.GetRandomValue(maxAnimalType - 2, maxAnimalType + 1);
			}
		}
        if(animalType > maxAnimalType)
		{
			animalType = maxAnimalType;
		}
		returnPlayer.animal.Type = animalType;

		//pet0
		int maxClassOfPet = VC_Function.GetMaxClassOfPets();
		// On stage 0 the first pet's level climbs from 1 by 29/15 per mission, so mission 5 gives
		// (int)(9.67) + 1 = 10. Every later stage uses level 29.
		float multiplicationForLevel = 29f / 15f;
		
		int petClass = 0;
		int petHeadType = -1;
		
		int petLevel = -1;
		
		if(StageIndex == 0)
		{
			petLevel = (int)(MissionIndex * multiplicationForLevel) + 1;
		}
		else
		{
			petLevel = 29;
		}
        
		// The pet class scales with the stage over the maximum class. With 8 stages and a maximum
		// class of 4, stage 2 gives class 1.
		petClass = (int)(StageIndex * ((float)maxClassOfPet / maxStage));
        if(petClass > maxClassOfPet)
		{
			petClass = maxClassOfPet;
		}
        
		// Counts the head types in the range 0 to 164 that have this class, then takes the one at
		// position rank modulo that count. With 10 matching types, rank 37 takes the eighth match,
		// index 7.
		if(petClass >= 0)
		{
			int petTypeOfSameClass = 0;
			for(int i = 0; i < 165; i++)
			{
				if(petClass == AbilityData.GetPetClass(i))
				{
					petTypeOfSameClass++;
				}
			}
			petHeadType = computerRank % petTypeOfSameClass;
			
			petTypeOfSameClass = 0;
			for(int i = 0; i < 165; i++)
			{
				if(petClass == AbilityData.GetPetClass(i))
				{
					if(petHeadType == petTypeOfSameClass)
					{
						petHeadType = i;
						break;
					}
					petTypeOfSameClass++;
				}
			}
		}
		returnPlayer.pet0.TypeOfHead = petHeadType;

		if(petLevel >= 30)
		{
			petLevel = 29;
		}
		returnPlayer.pet0.Level.set(petLevel);
		
		// Ability rates are initialized after the level is set.
		returnPlayer.pet0.InitAbilitiesRate(true);

        //펫0 강화
        //룬 강화도 가능한 상황이라면, 
		float runeDamageEatRate = AbilityData.GetEatRuneDamageRate(0, 0);
		// Rune enhancement appears from stage 3 when version 3 is enabled. Its per-rank rate is
		// the rank's share of 80% of the gap between the lowest and the highest eat rates, varied
		// by 0.9 to 1.1.
		float runeDamageEatMax = AbilityData.GetEatRuneDamageRate(VC_Function.GetMaxClassOfRunes(), 4);
		float maxEnforceValueByStage = (runeDamageEatMax - runeDamageEatRate) * 0.8f;
		float runeDamageRate = 0.0f;
		int eatCount = 0;
		if(VC_Function.CheckVersion(3) && StageIndex >= 3)
		{
			runeDamageRate = computerRank * (maxEnforceValueByStage / (maxStage * 16));
            runeDamageRate *= FrequentFunction.GetRandomValue(0.9f, 1.1f);

            if (StageIndex < VC_Function.GetMaxStage())
            {
                // The eat count is 5 minus the stages remaining, and at least 1. With 8 stages,
                // stage 6 gives 3 and stage 3 gives 1; tower opponents always get 5.
                eatCount = 5 - (maxStage - StageIndex);
                if (eatCount <= 0)
                {
                    eatCount = 1;
                }
            }
            else
            {
                eatCount = 5;
            }
		}
        // The per-eat rate is capped at the maximum eat rate before it is multiplied by the eat
        // count.
        if(runeDamageRate > runeDamageEatMax)
		{
			runeDamageRate = runeDamageEatMax;
		}
        returnPlayer.pet0.AddRateRuneDamage(runeDamageRate * eatCount);
		
		int petLegType = 0;
		// The leg type cycles by rank modulo 4, so rank 37 gets 1. Tower opponents get a random
		// leg from 3 upward.
		if(StageIndex < maxStage)
		{
			petLegType = computerRank % 4;
		}
		else
		{
			petLegType = FrequentFunction.GetRandomValue(3, VC_Function.GetMaxPetLegType() + 1);
		}
		returnPlayer.pet0.TypeOfLeg.set(petLegType);

		returnPlayer.pet0.Condition.set(FrequentFunction.GetRandomValue(0,5));

		// Only level 29 pets get a skill, cycling by rank through the available skills starting at
		// 1.
		if(returnPlayer.pet0.Level.get() >= 29)
		{
			returnPlayer.pet0.Skill.set(computerRank % VC_Function.GetMaxTypeOfSkill() + 1);
		}
		else
		{
			returnPlayer.pet0.Skill.set(0);
		}

		//pet1
		petHeadType = -1;
		petLevel = -1;

		// Up to the second-to-last stage, the second pet's level is 15 plus half the first pet's
		// stage 0 curve, or 0.65 of it past the middle stage. Stage 2 mission 5 gives (int)(15 +
		// 10.67 * 0.5) = 20.
		if(StageIndex < maxStage - 1)
		{
			float multiply = 0.5f;
			if(StageIndex > maxStage / 2.0f)
			{
				multiply = 0.65f;
			}
			
			petLevel = (int)(15f + ((MissionIndex * multiplicationForLevel) + 1f) * multiply);
		}
		else
		{
			petLevel = 29;
		}
		
		// The second pet's class is one below the first, but not below 0; stage 0 has no second
		// pet. Tower missions 100 and up use the top class, earlier ones the class below it.
		if(StageIndex <= 0)
		{
			petClass = -1;
		}
		else if(StageIndex < VC_Function.GetMaxStage())
		{
			petClass = petClass - 1;
			if(petClass < 0)
			{
				petClass = 0;
			}
		}
		else if(MissionIndex >= 100)
		{
			petClass = maxClassOfPet;
		}
		else
		{
			petClass = maxClassOfPet - 1;
		}
		
		if(petClass >= 0)
		{
			int petTypeOfSameClass = 0;
			for(int i = 0; i < 165; i++)
			{
				if(petClass == AbilityData.GetPetClass(i))
				{
					petTypeOfSameClass++;
				}
			}
			// The pick is offset by half the number of matching types, so the second pet's head
			// differs from the first one's whenever the class has two or more types.
			petHeadType = (computerRank + (petTypeOfSameClass / 2)) % petTypeOfSameClass;
			
			petTypeOfSameClass = 0;
			for(int i = 0; i < 165; i++)
			{
				if(petClass == AbilityData.GetPetClass(i))
				{
					if(petHeadType == petTypeOfSameClass)
					{
						petHeadType = i;
						break;
					}
					petTypeOfSameClass++;
				}
			}
		}
		returnPlayer.pet1.TypeOfHead = petHeadType;

		if(petLevel >= 30)
		{
			petLevel = 29;
		}
		returnPlayer.pet1.Level.set(petLevel);
		
		returnPlayer.pet1.InitAbilitiesRate(true);

        //펫1 강화
		runeDamageRate = 0.0f;
		eatCount = 0;
        // The second pet uses the same rune enhancement rules as the first, with its own random
        // factor.
        if (VC_Function.CheckVersion(3) && StageIndex >= 3)
        {
            runeDamageRate = computerRank * (maxEnforceValueByStage / (maxStage * 16));
            runeDamageRate *= FrequentFunction.GetRandomValue(0.9f, 1.1f);

            if (StageIndex < VC_Function.GetMaxStage())
            {
                eatCount = 5 - (maxStage - StageIndex);
                if (eatCount <= 0)
                {
                    eatCount = 1;
                }
            }
            else
            {
                eatCount = 5;
            }
        }
        if (runeDamageRate > runeDamageEatMax)
        {
            runeDamageRate = runeDamageEatMax;
        }
        returnPlayer.pet1.AddRateRuneDamage(runeDamageRate * eatCount);

		petLegType = 0;
		// The leg type is offset by 2 from the first pet's, (rank + 2) modulo 4.
		if(StageIndex < maxStage)
		{
			petLegType = (computerRank + 2) % 4;
		}
		else
		{
			petLegType = FrequentFunction.GetRandomValue(3, VC_Function.GetMaxPetLegType() + 1);
		}
		returnPlayer.pet1.TypeOfLeg.set(petLegType);

		returnPlayer.pet1.Condition.set(FrequentFunction.GetRandomValue(0,5));
		
		if(returnPlayer.pet1.Level.get() >= 29)
		{
			// The skill is offset by half the skill count, so the two pets tend to have different
			// skills.
			returnPlayer.pet1.Skill.set((computerRank + VC_Function.GetMaxTypeOfSkill() / 2) % VC_Function.GetMaxTypeOfSkill() + 1);
		}
		else
		{
			returnPlayer.pet1.Skill.set(0);
		}
		
		return returnPlayer;
	}

	/// <summary>
	/// Builds a special-rank computer from a copy of the local player's data, randomizes it through
	/// SetBotPlayerData, then replaces hit and critical rates according to the rank type. Delay 1
	/// and LastShot 1000 are fixed.
	/// </summary>
	public static PlayerData GetComputerSpecialRank(int SRankType)
	{
		// The copy constructor is used so that the randomization changes botInfo rather than the
		// freshly built local data.
		PlayerData myData = GetMyPlayerData();
		PlayerData botInfo = new PlayerData(myData);
		botInfo.UserID = "ComputerMission";
		botInfo.NickName = Localization.instance.Get(Mng_Text.CombineString("CN_SpecialRank", SRankType.ToString()));
		botInfo.URL_ImageUser = "none";
		botInfo.FacebookID = "none";
		
		// The return value is ignored because SetBotPlayerData changes botInfo in place.
		SetBotPlayerData(botInfo);
		
		float hitRate = 0f;
		float criticalRate = 0f;
		// Each type sets hit and critical rate ranges. Bird and Big lean toward high critical
		// rates, and unknown types use 0.8 to 1.0 hit with 0.4 to 0.6 critical.
		switch(SRankType)
		{
		case (int)SpecialRankType.Normal:
			hitRate = FrequentFunction.GetRandomValue(0.5f, 0.6f);
			criticalRate = FrequentFunction.GetRandomValue(0.05f, 0.1f);
			break;
			
		case (int)SpecialRankType.Speed:
			hitRate = FrequentFunction.GetRandomValue(0.8f, 1.0f);
			criticalRate = FrequentFunction.GetRandomValue(0.05f, 0.1f);
			break;
			
		case (int)SpecialRankType.Bird:
			hitRate = FrequentFunction.GetRandomValue(0.8f, 1.0f);
			criticalRate = FrequentFunction.GetRandomValue(0.8f, 1.0f);
			break;
			
		case (int)SpecialRankType.Big:
			hitRate = FrequentFunction.GetRandomValue(0.9f, 1.0f);
			criticalRate = FrequentFunction.GetRandomValue(0.8f, 1.0f);
			break;
			
		default:
			hitRate = FrequentFunction.GetRandomValue(0.8f, 1.0f);
			criticalRate = FrequentFunction.GetRandomValue(0.4f, 0.6f);
			break;
		}
		botInfo.HitRate = hitRate;
		
		botInfo.CriticalRate = criticalRate;
		
		botInfo.Delay = 1f;
		
		botInfo.LastShot = 1000;
		
		return botInfo;
	}

    #region Hash
    /// <summary>
    /// Passes the data between a first and a last key entry to Mng_Encryption.GetHash.
    /// GetSavingData stores the result, and GetDecodeData reverses it on load.
    /// </summary>
    public static string GetEncrytString(string data)
    {
		PostDataSet[] sets = new PostDataSet[3];
		sets[0] = new PostDataSet ("firstkey", "wb");
		sets[1] = new PostDataSet ("data", data);
		sets[2] = new PostDataSet ("lastkey", "sb"); 
		
		return Mng_Encryption.Instance.GetHash(sets);
	}
	#endregion

	/// <summary>
	/// Sets up a fresh account: 5000 gold, 10 cash, 6 coins, no league or stage progress, empty
	/// side collections, and weapon 0 with uniform 0.
	/// </summary>
	public static void SetInitialData()
	{
		user.CharacterIndex = 0;
		user.Gold.set(5000);
		user.Cash.set(10);
		user.Coin.set(6);
		user.CoinChargingTime = GameServerManager.Instance.GetCurrentServerTime();
		user.UserDataDownloadTime = GameServerManager.Instance.GetCurrentServerTime();
		// Save and wallet report times start one day back, so checks on their intervals count as
		// already elapsed.
		user.SaveDataTime = GameServerManager.Instance.GetCurrentServerTime().AddDays(-1);
		user.ReportWalletTime = GameServerManager.Instance.GetCurrentServerTime().AddDays(-1);
        user.MissionReward = 0;
        user.StageReward = 0;
		user.Stage.set(0);
		user.League.set(0);
		user.Tier.set(0);
		user.RankPoint.set(0);
		user.ProtectCount.set(0);
		user.BestRankPoint.set(0);
        user.BestDamage.set(0);
        user.LoseCount = 4;
		user.Tutorial = 0;
		user.CloudSaveTime = GameServerManager.Instance.GetCurrentServerTime().AddDays(-10).ToString("yyyyMMdd");
		user.CloudLoadTime = GameServerManager.Instance.GetCurrentServerTime().AddDays(-10).ToString("yyyyMMdd");

		// The side keys are deleted here and recreated on first use by their Init helpers.
		PlayerPrefs.DeleteKey("Mailbox");
		PlayerPrefs.DeleteKey("CollectPet");
		PlayerPrefs.DeleteKey("FBInviteID");
		PlayerPrefs.DeleteKey("GiftCode");
		
		// Last login and invite dates are set to yesterday's date, so IsDayFirstLogin and
		// IsDayFirstInvite are true on the first check.
		eventData.LastLoginTime = DateTime.ParseExact(GameServerManager.Instance.GetCurrentServerTime().AddDays(-1).ToString("yyyyMMdd"), "yyyyMMdd", null);
		eventData.LastInviteTime = DateTime.ParseExact(GameServerManager.Instance.GetCurrentServerTime().AddDays(-1).ToString("yyyyMMdd"), "yyyyMMdd", null);
		eventData.LastVersion = GameServerManager.Instance.GetVersion();
		// The items added here are the types SelectedWeaponType and SelectedUniformType fall back
		// to, so their lookups succeed.
		weapons.Add(new Weapon(0));
		uniforms.Add(new Uniform(0));

		// The save is still subject to the SuccessLoadGameData gate.
		SaveGameData();
	}
	
	/// <summary>
	/// Replaces the missions with three new ones with progress 0. Each slot draws its type from a
	/// separate band: slot 0 from GetRandomValue(0, 4), slot 1 from (4, 6) and slot 2 from (6, 14).
	/// </summary>
	public static void ResetDailyMission()
	{
		dailyMissions = new DailyMission[3];
		for(int i = 0; i < dailyMissions.Length; i++)
		{
			dailyMissions[i] = new DailyMission();
			int missionType = 0;
			switch(i)
			{
			case 0:
				missionType = FrequentFunction.GetRandomValue(0, 4);
				break;
			case 1:
				missionType = FrequentFunction.GetRandomValue(4, 6);
				break;
			case 2:
				missionType = FrequentFunction.GetRandomValue(6, 14);
				break;
			}
			dailyMissions[i].Mission_Type = missionType;
			dailyMissions[i].Mission_Value = 0;
		}
	}

	/// <summary>
	/// Finds the title tier for a kill count and the progress toward the next tier. Only the first
	/// 13 plus AManager's Version thresholds are checked, never more than all 23.
	/// </summary>
	public static void GetNickNameIndex(double KillCount, ref int NickNameIndex, ref float percent)
	{
		NickNameIndex = -1;
		int[] NickNameArray = new int[]
		{
			50,
			150,
			350,
			700,
			1250,
			2050,
			3150,
			4600,
			6450,
			8750,
			11550,
			14900,
			18850,
			23450,
			28750,
			34800,
			41650,
			49350,
			57950,
			100000,
			300000,
			600000,
			1000000
		};
		// For example, a Version value of 4 checks 17 thresholds, and the highest reachable tier
		// is then 17.
		int checkLength = 13 + AManager.instance.Version.get();
		if(checkLength > NickNameArray.Length)
		{
			checkLength = NickNameArray.Length;
		}
		
		// The first threshold above KillCount gives the tier. Percent is the position between that
		// threshold and the previous one: 500 kills lies between 350 and 700, so the tier is 3 and
		// percent is 150/350, about 0.43.
		for(int i = 0; i < checkLength; i++)
		{
			if(KillCount < NickNameArray[i])
			{
				NickNameIndex = i;
				// In the first tier, percent is measured from zero, so 20 kills give 20/50 = 0.4.
				if(i > 0)
				{
					float range = NickNameArray[i] - NickNameArray[i - 1];
					double killsInRange = KillCount - NickNameArray[i - 1];
					percent = (float)(killsInRange / range);
				}
				else
				{
					percent = (float)KillCount / NickNameArray[i];
				}
				break;
			}
		}
		
		// A count at or beyond the last checked threshold gets tier checkLength with full
		// progress, 1.
		if(NickNameIndex < 0)
		{
			NickNameIndex = checkLength;
			percent = 1f;
		}
	}

	/// <summary>
	/// Every mission index maps to Normal.
	/// </summary>
	public static SpecialRankType GetMissionType(int MissionIndex)
	{
		return SpecialRankType.Normal;
	}

	/// <summary>
	/// Picks a random user id from a bundled, encoded resource list, trying to avoid ids that
	/// belong to the player's friends. It returns "none" when the list cannot be read, has 500
	/// entries or fewer, or gives an empty id.
	/// </summary>
	public static string GetRandomUserID()
	{
		string result = string.Empty;
		try
		{
			// A missing resource or unreadable content throws inside the try, and the catch turns
			// that into "none".
			TextAsset ta = Resources.Load("TextAsset/RandomUser",typeof(TextAsset)) as TextAsset;
			string userIDs = Mng_Encryption.Instance.GetDecodeData(ta.text);
			
			Hashtable table = Procurios.Public.JSON.JsonDecode(userIDs) as Hashtable;
			int count = int.Parse(table["UserCount"].ToString());
			int tryLimit = 0;
			// Ids are sampled only when the list has more than 500 entries. Smaller lists leave
			// result empty, which becomes "none".
			if(count > 500)
			{
				while(true)
				{
					string key = Mng_Text.CombineString("FB", FrequentFunction.GetRandomValue(0, count).ToString());
					result = table[key].ToString();
					// After more than 200 retries the last sampled id is returned even if it
					// belongs to a friend.
					if(tryLimit > 200)
					{
						break;
					}
					if(!string.IsNullOrEmpty(result))
					{
						// A non-empty id that is not a friend is accepted. An empty one ends the
						// search and becomes "none" below.
						if(!Manager_Facebook.instance.IsMyFriend(result))
						{
							break;
						}
					}
					else
					{
						break;
					}
					tryLimit++;
				}
			}
		}
		catch
		{
			result = string.Empty;
		}
		
		// Callers get "none" rather than an empty string, the absent marker used for images and
		// ids elsewhere in this class.
		if(string.IsNullOrEmpty(result))
		{
			result = "none";
		}
		return result;
	}

}
