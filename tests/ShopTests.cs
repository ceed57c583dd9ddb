// The equipment shops of the main menu (weapons, wrists, fingers, uniforms, animals, birds) and the main menu preview,
// driven through the host's 2_MainMenu builder and commands.
using System;
using System.Collections;
using System.Linq;
using System.Text;
using Procurios.Public;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	// the main menu, once last week's Top 100 it shows on entry (and its note to log in with Facebook) is closed again
	void Boot(Action edit = null)
	{
		// Waits up to 10 s for the Top 100 popup, dismisses the note's OK, then closes the popup,
		// in that order.
		BootToMainMenu(edit);
		Assert.True(StandIn.RunUntil(() => Find<Popup_Top100>() != null, 10));
		Run("click MessageBox_OK Click_BtnOK");
		Run("click Popup_NewTop100 Click_BtnClose");
	}

	// opens a shop from the main menu (Mng_Popup.Click_Btn<shop>) and taps item `type` of its list
	void Open(string shop, int type)
	{
		Run("click Mng_Popup Click_Btn" + shop);
		// Half a second lets the list build before the item button is tapped.
		Run("wait 0.5");
		Run("click scrollList/Item" + type + "/Btn_Item");
	}

	// a purchase or upgrade asked of the popup, confirmed in MessageBox_ConsumeMoney
	string Confirm(string popup, string button)
	{
		// The three outputs are joined; the trailing second lets the result of the purchase or
		// upgrade appear.
		return Run("click " + popup + " " + button) + Run("click MessageBox_ConsumeMoney Click_BtnOK") + Run("wait 1");
	}

	static string Text(string key)
	{
		return Localization.instance.Get(key);
	}

	// "type:level" of each item of `key` in the saved game in PlayerPrefs, decoded as the game loads it
	static string SavedItems(string key)
	{
		// An item with no Level entry counts as level 0, so two such items read "0:0,1:0".
		return string.Join(",", Saved(key).Cast<Hashtable>().Select(i => i["Type"] + ":" + (i["Level"] ?? 0)));
	}

	static bool Shows(Component preview, string model)
	{
		// Unity names an instantiated copy after its prefab with "(Clone)" appended, so this finds
		// a model instantiated anywhere under the preview.
		return preview.GetComponentsInChildren<Transform>().Any(t => t.name == model + "(Clone)");
	}

	[Fact]
	public void WeaponBoughtWithGoldAndWithCash()
	{
		// Stage 32 lets weapons 1 and 2 be bought. Logging in with Facebook first makes the server
		// keep a wallet under the Facebook ID.
		Boot(() => { GameData.user.Stage.Set(32); GameData.user.Gold.set(20000); GameData.user.Cash.set(50); });
		Run("click Mng_MainUI LoginFacebook");
		Run("wait 2");
		Open("Weapons", 1);
		// Weapon 1 costs 13,900 gold: 20000 − 13900 = 6100. That amount shows on the gold label
		// and in the server wallet, and the 50 cash is untouched.
		Assert.Contains("[MessageBox_ConsumeMoney] " + Text("QPurchase") + " | 13,900", Confirm("Popup_Weapons", "Click_BtnPurchaseGold"));
		// The list holds 13 weapons here; under client version 1 it holds 5.
		Assert.Equal(13, Find<Popup_Weapons>().scrollList.Count);
		Assert.Equal(1, GameData.SelectedWeaponType);
		Assert.Equal(6100, GameData.user.Gold.get());
		Assert.Equal("6,100", Find<Mng_MainUI>().Lbl_Gold.Text);
		Wallet wallet = Server.Wallets[Manager_Facebook.instance.ID];
		Assert.Equal(6100, wallet.Gold);
		Assert.Equal(50, wallet.Cash);
		Run("click scrollList/Item2/Btn_Item");
		// Weapon 2 takes 30 cash (50 → 20) and no gold, and it becomes the saved selection and the
		// preview model.
		Confirm("Popup_Weapons", "Click_BtnPurchaseCash");
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedWeaponType"));
		Assert.Equal(6100, GameData.user.Gold.get());
		Assert.Equal("20", Find<Mng_MainUI>().Lbl_Cash.Text);
		Assert.Equal("0:0,1:0,2:0", SavedItems("Weapons"));
		Assert.True(Shows(Find<Mng_MainMenu>().previewCharacter, "WeaponC2"));
	}

	[Fact]
	public void WeaponUpgradeDrawsAtItsRateChargesEitherWayAndClosingCountsTheMission()
	{
		// Weapon 0 at level 4 is priced 2800 + 4 × 1400 = 8400.
		Boot(() => { GameData.user.Gold.set(100000); GameData.weapons[0].Level.set(4); });
		GameData.dailyMissions[2].Mission_Type = (int)DailyMissionType.UpgradeOfWeapons;
		GameData.dailyMissions[2].Mission_Value = 0;
		Open("Weapons", 0);
		Assert.Equal("8,400", Find<Popup_Weapons>().Lbl_PriceUpgrade.Text);
		// A success comes first, then a failure. For each, seeds are tried from 1 upward until the
		// first Range draw falls on the wanted side of the upgrade rate. The seed is set again
		// right before the confirming OK, so the game's next draw is that one.
		foreach(bool success in new bool[] { true, false })
		{
			int seed = 1;
			for(; ; seed++)
			{
				UnityEngine.Random.seed = seed;
				if((UnityEngine.Random.Range(0f, 1f) <= EtcData.GetRateOfUpgrade(GameData.weapons[0].Level.get())) == success)
					break;
			}
			int level = GameData.weapons[0].Level.get(), gold = GameData.user.Gold.get(), price = 2800 + level * 1400;
			// The question shows the rate as a whole percent.
			Assert.Contains(string.Format("{0:N0}%", EtcData.GetRateOfUpgrade(level) * 100f), Run("click Popup_Weapons Click_BtnUpgrade"));
			UnityEngine.Random.seed = seed;
			Assert.Contains(Text(success ? "MSGSuccessUpgrade" : "MSGFailUpgrade"), Run("click MessageBox_ConsumeMoney Click_BtnOK"));
			Assert.Equal(level + (success ? 1 : 0), GameData.weapons[0].Level.get());
			// Gold is charged either way: 8400 at level 4 and 9800 at level 5. Only the success
			// raises the level, to 5.
			Assert.Equal(gold - price, GameData.user.Gold.get());
		}
		Assert.Equal("0:5", SavedItems("Weapons"));
		// Two upgrades were made, yet closing the popup raises the daily mission by one.
		Run("click Mng_Popup HidePopup");
		Assert.Equal(1, GameData.dailyMissions[2].Mission_Value);
	}

	[Fact]
	public void WristAndFingerBoughtUpgradedAndReleased()
	{
		// Stage 64 lets wrist 3 and finger 2 be bought. Seed 1 fixes the upgrade outcome, so the
		// level is read back rather than assumed.
		Boot(() => { GameData.user.Stage.Set(64); GameData.user.Gold.set(50000); GameData.user.Cash.set(50); });
		UnityEngine.Random.seed = 1;
		Open("Wrist", 3);
		Confirm("Popup_Wrists", "Click_BtnPurchaseGold");
		Confirm("Popup_Wrists", "Click_BtnUpgrade");
		// Wrist 3 costs 22,500 gold and its upgrade costs 6,600.
		Assert.Equal(50000 - 22500 - 6600, GameData.user.Gold.get());
		Assert.Equal("3:" + GameData.wrists[0].Level.get(), SavedItems("Wrists"));
		Assert.True(Shows(Find<Mng_MainMenu>().previewCharacter, "Wrist3"));
		// Release sets the selection to −1 and removes the model from the preview.
		Run("click Popup_Wrists Click_BtnRelease");
		Assert.Equal(-1, PlayerPrefs.GetInt("SelectedWristType"));
		Assert.False(Shows(Find<Mng_MainMenu>().previewCharacter, "Wrist3"));
		Run("wait 0.5");
		Open("Finger", 2);
		Confirm("Popup_Fingers", "Click_BtnPurchaseCash");
		Confirm("Popup_Fingers", "Click_BtnUpgrade");
		// Finger 2 costs 5 cash (50 → 45), and its upgrade takes 2,800 gold.
		Assert.Equal(45, GameData.user.Cash.get());
		Assert.Equal(50000 - 22500 - 6600 - 2800, GameData.user.Gold.get());
		Assert.Equal("2:" + GameData.fingers[0].Level.get(), SavedItems("Fingers"));
		Assert.Equal(2, GameData.SelectedFingerType);
		Run("click Popup_Fingers Click_BtnRelease");
		Assert.Equal(-1, GameData.SelectedFingerType);
	}

	[Fact]
	public void UniformsBoughtWithCashAndWithInvitedFriends()
	{
		// Uniform 1 costs 39 cash, so 100 → 61.
		Boot(() => { GameData.user.Cash.set(100); GameData.user.InviteFriend = 30; });
		Open("Uniform", 1);
		Confirm("Popup_Uniforms", "Click_BtnPurchaseCash");
		Assert.Equal(61, GameData.user.Cash.get());
		Assert.Equal(1, GameData.SelectedUniformType);
		Run("click scrollList/Item4/Btn_Item");
		// Buying with invites needs a Facebook login; the message's OK logs in, which has finished
		// two seconds later.
		Assert.Contains(Text("NeedToFBLogin2"), Run("click Popup_Uniforms Click_BtnPurchaseInviteFriend"));
		Run("click MessageBox_OK Click_BtnOK");
		Run("wait 2");
		Assert.True(Manager_Facebook.instance.IsLogIn());
		// Thirty invites are not enough for uniform 4, and the box reports the count and 33%.
		Assert.Contains("[MessageBox_NotEnoughInviteFriend] 30 invites | 33%", Run("click Popup_Uniforms Click_BtnPurchaseInviteFriend"));
		Run("click scrollList/Item2/Btn_Item");
		// Uniform 2 is bought with the 30 invites and no cash.
		Run("click Popup_Uniforms Click_BtnPurchaseInviteFriend");
		Assert.Equal(61, GameData.user.Cash.get());
		Assert.Equal(2, GameData.SelectedUniformType);
		Assert.Equal("0:0,1:0,2:0", SavedItems("Uniforms"));
	}

	[Fact]
	public void AnimalModelWithTwoIdleClipsStillLoopsItsWalk()
	{
		Boot(() => { GameData.user.Stage.Set(80); GameData.user.Gold.set(20000); });
		// the model set by reflection: a store in code would tell the engine stand-in's wiring that no prefab authors these fields
		AnimationAnimal model = Resources.Load("AssetBundle/Animals/Animal0", typeof(AnimationAnimal)) as AnimationAnimal;
		AnimationClip walk = Resources.Load("Animations/Walk0", typeof(AnimationClip)) as AnimationClip;
		// Only two idle clips are left, and the walk clip comes from Animations.
		typeof(AnimationAnimal).GetField("AC_Idle").SetValue(model, model.AC_Idle.Take(2).ToArray());
		typeof(AnimationAnimal).GetField("AC_Walk").SetValue(model, walk);
		Open("Animal", 0);
		Confirm("Popup_Animals", "Click_BtnPurchaseGold");
		Assert.True(Shows(Find<Mng_MainMenu>().previewAnimal, "Animal0"));
		AnimationAnimal shown = Find<Mng_MainMenu>().previewAnimal.GetComponentInChildren<AnimationAnimal>();
		// The preview's animation still plays the walk clip on loop.
		Assert.Equal(WrapMode.Loop, shown.AnimationController[walk.name].wrapMode);
	}

	[Fact]
	public void AnimalsBoughtInOrderAndReleased()
	{
		Boot(() => { GameData.user.Stage.Set(80); GameData.user.Gold.set(20000); GameData.user.Cash.set(30); });
		Open("Animal", 1);
		// Animal 1 is refused until animal 0 is owned, and the message names animal 0.
		Assert.Contains(string.Format(Text("NeedToBeforeAnimal"), Text("AnimalName0")), Run("click Popup_Animals Click_BtnPurchaseCash"));
		Run("click scrollList/Item0/Btn_Item");
		Confirm("Popup_Animals", "Click_BtnPurchaseGold");
		Run("click scrollList/Item1/Btn_Item");
		Confirm("Popup_Animals", "Click_BtnPurchaseCash");
		// Animal 0 costs 14,500 gold (20000 → 5500), and animal 1 costs 19 cash (30 → 11).
		Assert.Equal(5500, GameData.user.Gold.get());
		Assert.Equal(11, GameData.user.Cash.get());
		Assert.Equal("0:0,1:0", SavedItems("Animals"));
		Assert.True(Shows(Find<Mng_MainMenu>().previewAnimal, "Animal1"));
		Run("click Popup_Animals Click_BtnRelease");
		Assert.Equal(-1, GameData.SelectedAnimalType);
		Assert.False(Shows(Find<Mng_MainMenu>().previewAnimal, "Animal1"));
	}

	[Fact]
	public void BirdsBoughtWithInvitedFriendsAndWithCashAndReleased()
	{
		Boot(() => { GameData.user.Cash.set(30); GameData.user.InviteFriend = 10; });
		Run("click Mng_MainUI LoginFacebook");
		Run("wait 2");
		Open("Bird", 0);
		// Bird 0 is taken with the 10 invites after the login, and bird 1 with 12 cash (30 → 18).
		Run("click Popup_Birds Click_BtnPurchaseInviteFriend");
		Run("click scrollList/Item1/Btn_Item");
		Confirm("Popup_Birds", "Click_BtnPurchaseCash");
		Assert.Equal(18, GameData.user.Cash.get());
		Assert.Equal("0:0,1:0", SavedItems("Birds"));
		Assert.True(Shows(Find<Mng_MainMenu>().previewBird, "Bird1"));
		Run("click Popup_Birds Click_BtnRelease");
		Assert.Equal(-1, GameData.SelectedBirdType);
		Assert.False(Shows(Find<Mng_MainMenu>().previewBird, "Bird1"));
	}

	[Fact]
	public void EquippedItemsShowInMainMenuPreview()
	{
		// The edit runs before the main menu is built, so the preview is made from these
		// selections.
		Boot(() =>
		{
			GameData.weapons.Add(new Weapon(2));
			GameData.wrists.Add(new Wrist(3));
			GameData.fingers.Add(new Finger(1));
			GameData.uniforms.Add(new Uniform(4));
			GameData.animals.Add(new Animal(0));
			GameData.birds.Add(new Bird(5));
			GameData.SelectedWeaponType = 2;
			GameData.SelectedWristType = 3;
			GameData.SelectedFingerType = 1;
			GameData.SelectedUniformType = 4;
			GameData.SelectedAnimalType = 0;
			GameData.SelectedBirdType = 5;
		});
		Mng_MainMenu menu = Find<Mng_MainMenu>();
		Assert.True(Shows(menu.previewCharacter, "WeaponC2") && Shows(menu.previewCharacter, "Wrist3") && Shows(menu.previewCharacter, "Finger1"));
		// The uniform shows as a material named "4" on the preview's PetLegs.
		Assert.Equal("4", menu.previewCharacter.GetComponentInChildren<PetLegs>().Mt_Renderer.material.name);
		Assert.True(Shows(menu.previewAnimal, "Animal0"));
		Assert.True(Shows(menu.previewBird, "Bird5"));
	}

	[Fact]
	public void NotEnoughGoldOffersTheWalletOnTheGoldTab()
	{
		// Stage 16 with the boot's 5000 gold, which is short of the 13,900 for weapon 1.
		Boot(() => GameData.user.Stage.Set(16));
		Open("Weapons", 1);
		Assert.Contains("[MessageBox_OKCancel] " + Text("WarnNotEnoughGold"), Run("click Popup_Weapons Click_BtnPurchaseGold"));
		// The warning's OK opens Popup_Wallet on its gold tab, and nothing is charged or added.
		Run("click MessageBox_OKCancel Click_BtnOK");
		Popup_Wallet wallet = Find<Popup_Wallet>();
		Assert.True(wallet.gameObject.activeInHierarchy && wallet.RBtn_Item[(int)ITEM_CATEGORY.ITEM_CATEGORY_GOLD].Value);
		Assert.Equal(5000, GameData.user.Gold.get());
		Assert.Equal("0:0", SavedItems("Weapons"));
	}

	[Fact]
	public void AlreadyPurchasedItemIsNotSoldAgain()
	{
		Boot();
		Open("Uniform", 0);
		// Uniform 0 is owned from the start, so the purchase is refused before any confirm box.
		Assert.Contains(Text("MSGAlreadyPurchased"), Run("click Popup_Uniforms Click_BtnPurchaseCash"));
		Assert.Null(Find<MessageBox_ConsumeMoney>());
		Assert.Single(GameData.uniforms);
	}

	[Fact]
	public void LevelTooLowKeepsShopsAndWeaponsClosed()
	{
		Boot(() => GameData.user.Gold.set(100000));
		// At the boot stage, the wrist, finger and animal shops stay closed, each naming the stage
		// it needs. Weapon 3 is listed, but buying it is refused.
		foreach(var gate in new[] { ("Wrist", 1), ("Finger", 3), ("Animal", 4) })
			Assert.Contains(string.Format(Text("MissionLimitAbility"), Text("StageName" + gate.Item2)), Run("click Mng_Popup Click_Btn" + gate.Item1));
		Assert.False(Find<Popup_Wrists>() != null || Find<Popup_Fingers>() != null || Find<Popup_Animals>() != null);
		Open("Weapons", 3);
		Assert.Contains(string.Format(Text("MissionLimitAbility"), Text("StageName2")), Run("click Popup_Weapons Click_BtnPurchaseGold"));
		Assert.Single(GameData.weapons);
	}

	[Fact]
	public void MaxLevelWeaponIsNotUpgraded()
	{
		// At level 10, Btn_Upgrade is hidden, and calling its handler anyway only shows
		// MSGMaxLevel, with no gold taken.
		Boot(() => GameData.weapons[0].Level.set(10));
		Open("Weapons", 0);
		Assert.False(Find<Popup_Weapons>().Btn_Upgrade.activeSelf);
		Assert.Contains(Text("MSGMaxLevel"), Run("click Popup_Weapons Click_BtnUpgrade"));
		Assert.Equal(10, GameData.weapons[0].Level.get());
		Assert.Equal(5000, GameData.user.Gold.get());
	}

	[Fact]
	public void FirstVersionListsFiveWeaponsAndOpensNoFingerAnimalOrBird()
	{
		// With client version 1, the finger, animal and bird buttons print no popup, and the
		// weapon list has 5 entries instead of 13.
		Server.ClientVersion = 1;
		Boot(() => GameData.user.Stage.Set(80));
		foreach(string shop in new string[] { "Finger", "Animal", "Bird" })
			Assert.DoesNotContain("[Popup_", Run("click Mng_Popup Click_Btn" + shop));
		Open("Weapons", 0);
		Assert.Equal(5, Find<Popup_Weapons>().scrollList.Count);
	}
}
