/*
 * A weapon shop popup driven by PopupParent's Show, Hide and Renew hooks. Init fills the scroll
 * list once and tags each entry with its list index as Data; it then picks SelectedType from the
 * stored weapon selection. RenewAll turns SelectedType into an owned-weapon index and shows buy or
 * upgrade buttons, keeping the prices in PriceOfGold and PriceOfCash. It also computes base and
 * bonus stats, adding uniform, finger and rune bonuses. Buy and upgrade buttons validate, then
 * open a consume-money box whose confirmation calls Purchase or Upgrade. Those apply the change
 * through GameData and rerun RenewAll.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_Weapons : PopupParent {
	public GameObject[] items;
	public UIScrollList scrollList;

	public PackedSprite PS_Image;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_Level;
	public SpriteText Lbl_Abilities;
	public SpriteText Lbl_BonusDamage;
	public SpriteText Lbl_BonusAttackSpeed;
	public SpriteText Lbl_BonusCriticalRate;

	public GameObject Btn_PurchaseGold;
	public SpriteText Lbl_PricePurchaseGold;
	public GameObject Btn_PurchaseCash;
	public SpriteText Lbl_PricePurchaseCash;
	public GameObject Btn_Upgrade;
	public SpriteText Lbl_PriceUpgrade;

	public PackedSprite PS_MarkSelected;

	/// <summary>
	/// SelectedType is the list position and weapon type; SelectedIndex is the position in
	/// GameData.weapons, negative when not owned.
	/// </summary>
	int SelectedType = 0;
	int	SelectedIndex = 0;
	/// <summary>
	/// Set by the buy button before the confirmation box; Purchase reads it.
	/// </summary>
	PurchaseType	purchaseType;
	protected SInt	PriceOfGold = new SInt();
	protected SInt	PriceOfCash = new SInt();

	/// <summary>
	/// Base stats of the selected weapon at its current level, cached by RenewAll so
	/// Click_BtnUpgrade can show the gain of one more level.
	/// </summary>
	int Level = 0;
	float Damage = 0f;
	float AttackSpeed = 0f;
	float CriticalRate = 0f;

	protected override void	Show()
	{
		Init();
	}

	/// <summary>
	/// Each hide counts toward the weapon-upgrade daily mission.
	/// </summary>
	protected override void Hide()
	{
		Mng_DailyMission.instance.CountDailyMission((int)DailyMissionType.UpgradeOfWeapons);
	}

	protected override void	Renew()
	{
		RenewAll();
	}

	void Init()
	{
		// The list is built only on the first Show. Entries past the highest weapon type are
		// destroyed, so while no kept entry is null or lacks a container, list position equals
		// weapon type.
		if (scrollList.Count <= 0)
		{
			for (int i = 0; i < items.Length; ++i)
			{
				if (items[i] != null)
				{
					if (i <= VC_Function.GetMaxTypeWeapon())
					{
						UIListItemContainer ct = items[i].GetComponent<UIListItemContainer>();
						if (ct != null) scrollList.AddItem(ct);
					}
					else Destroy(items[i].gameObject);
				}
			}
		}

		scrollList.repositionOnEnable = false;
		// The selection mark is detached from every entry so that RenewAll can reattach it to the
		// current one.
		for (int i = 0; i < scrollList.Count; i++)
		{
			UIListItemContainer item = scrollList.GetItem(i).gameObject.GetComponent<UIListItemContainer>();
			item.RemoveChild(PS_MarkSelected.gameObject);
			item.Data = i;
		}
		scrollList.ScrollListTo (0f);

		// An unowned stored type falls back to 0, and the selection is clamped to the last list
		// entry.
		if (GameData.GetWeaponIndex (GameData.SelectedWeaponType) < 0)
			GameData.SelectedWeaponType = 0;

		SelectedType = GameData.SelectedWeaponType;
		if (SelectedType >= scrollList.Count)
			SelectedType = scrollList.Count - 1;
	}

	void Click_ScrollListItem()
	{
		UIListItemContainer selectedItem = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		SelectedType = (int)selectedItem.Data;
		RenewAll ();
	}

	void RenewAll()
	{
		// A negative selection closes the popup instead of rendering.
		if (SelectedType < 0)
		{
			Mng_Popup.instance.HidePopup();
			return;
		}

		SelectedIndex = GameData.GetWeaponIndex (SelectedType);

		UIListItemContainer selectedItem = scrollList.GetItem(SelectedType).gameObject.GetComponent<UIListItemContainer>();
		selectedItem.MakeChild(PS_MarkSelected.gameObject);
		PS_MarkSelected.transform.localPosition = new Vector3(0f, 0f, -5f);

		Level = 0;
		PriceOfGold.set(0);
		PriceOfCash.set(0);

		int PriceGold = 0;
		int	PriceToken = 0;

		Btn_PurchaseGold.SetActive(false);
		Btn_PurchaseCash.SetActive(false);
		Btn_Upgrade.SetActive(false);

		if (SelectedIndex >= 0)
		{
			GameData.SelectedWeaponType = SelectedType;
			Level = GameData.weapons[SelectedIndex].Level.get();

			// Upgrades are offered below level 10; the label shows only the gold price, though the
			// token price is still kept.
			if (Level < 10)
			{
				PriceData.GetPriceOfUpgradeWeapon(SelectedType, GameData.weapons[SelectedIndex].Level.get(), ref PriceGold, ref PriceToken);
				Btn_Upgrade.SetActive(true);
				Lbl_PriceUpgrade.Text = PriceGold.ToString("N0");
			}

			Mng_MainUI.instance.MngMainMenu.RenewCharacter();
		}
		else
		{
			// For an unowned weapon each currency button appears only when its price is positive,
			// so both can show.
			PriceData.GetPriceOfPurchaseWeapon(SelectedType, ref PriceGold, ref PriceToken);

			if (PriceGold > 0)
			{
				Btn_PurchaseGold.SetActive(true);
				Lbl_PricePurchaseGold.Text = PriceGold.ToString("N0");
			}
			if (PriceToken > 0)
			{
				Btn_PurchaseCash.SetActive(true);
				Lbl_PricePurchaseCash.Text = PriceToken.ToString("N0");
			}

		}

		PriceOfGold.set(PriceGold);
		PriceOfCash.set(PriceToken);

		Damage = 0f;
		AttackSpeed = 0f;
		CriticalRate = 0f;
		AbilityData.GetWeaponDefaultAbilities(	SelectedType,
												Level,
												ref Damage,
												ref AttackSpeed,
												ref CriticalRate);

		// Bonus stats use the equipped uniform and finger only when they are owned; otherwise null
		// is passed.
		Uniform uniform = null;
		Finger finger = null;
		if (GameData.GetUniformIndex(GameData.SelectedUniformType) >= 0)
			uniform = GameData.uniforms[GameData.GetUniformIndex(GameData.SelectedUniformType)];
		if (GameData.GetFingerIndex(GameData.SelectedFingerType) >= 0)
			finger = GameData.fingers[GameData.GetFingerIndex(GameData.SelectedFingerType)];

		float Damage_Add = 0f;
		float AttackSpeed_Add = 0f;
		float CriticalRate_Add = 0f;
		AbilityData.GetWeaponBonusAbilities(
			uniform, finger,
			Damage, AttackSpeed, CriticalRate,
			ref Damage_Add, ref AttackSpeed_Add, ref CriticalRate_Add);

		float addDmgByRune = 0.0f;
		// There are three rune slots; each selected, owned rune adds its damage bonus.
		for (int i = 0; i < 3; i++)
		{
			string selectedRune = GameData.GetSelectedRuneCode(i);

			int runeIndex = GameData.GetRuneIndex(selectedRune);
			if (runeIndex >= 0)
			{
				Rune selRune = GameData.runes[runeIndex];
				addDmgByRune += AbilityData.GetRuneAbilities(selRune.Type.get(), selRune.Class.get(), selRune.Level.get());
			}
		}
		Damage_Add += addDmgByRune;

		if (Damage_Add != 0f)
			Lbl_BonusDamage.Text = string.Format(Localization.instance.Get("BonusPoint"), Damage_Add.ToString("N2"));
		else
			Lbl_BonusDamage.Text = string.Empty;

		// Attack speed bonus shows its absolute value in a minus template, e.g. -0.15 appears as
		// "0.15".
		if (AttackSpeed_Add != 0f)
			Lbl_BonusAttackSpeed.Text = string.Format(Localization.instance.Get("BonusPoint-"), Mathf.Abs(AttackSpeed_Add).ToString("N2"));
		else
			Lbl_BonusAttackSpeed.Text = string.Empty;

		// Critical rate is a fraction shown as a percent: 0.05 appears as "5.00".
		if (CriticalRate_Add != 0f)
			Lbl_BonusCriticalRate.Text = string.Format(Localization.instance.Get("BonusPoint"), (CriticalRate_Add * 100f).ToString("N2"));
		else
			Lbl_BonusCriticalRate.Text = string.Empty;

		PS_Image.PlayAnim(SelectedType);
		Lbl_Name.Text = Mng_Text.GetWeaponName(SelectedType);
		Lbl_Level.Text = string.Format(Localization.instance.Get("UpgradeLevel"), Level);
		Lbl_Abilities.Text = string.Format(Localization.instance.Get("WeaponAbilities"),
											(Damage + Damage_Add).ToString("N1"),
											(AttackSpeed + AttackSpeed_Add).ToString("N2"),
											((CriticalRate + CriticalRate_Add) * 100f).ToString("N2"));

		scrollList.PositionItems();
	}

	void Click_BtnPurchaseGold()
	{
		if (IsPurchasable() == false) return;

		purchaseType = PurchaseType.Gold;
		if (Mng_MainUI.instance.IsEnoughGold(PriceOfGold.get()))
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(PriceOfGold.get(), 0, Localization.instance.Get("QPurchase"), gameObject, "Purchase", SelectedType);
	}

	void Click_BtnPurchaseCash()
	{
		if (IsPurchasable() == false) return;

		purchaseType = PurchaseType.Cash;
		if (Mng_MainUI.instance.IsEnoughCash(PriceOfCash.get()))
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(0, PriceOfCash.get(), Localization.instance.Get("QPurchase"), gameObject, "Purchase", SelectedType);
	}

	/// <summary>
	/// Purchase is blocked if the type exceeds the highest weapon type, if the weapon is already
	/// owned, or if the player's level is too low. Types 0–4 need level equal to the type, 5–6 need
	/// type+1 and 7 or more need 8. Example: type 6 needs level 7, and the message names key
	/// StageName6.
	/// </summary>
	bool IsPurchasable()
	{
		if (SelectedType > VC_Function.GetMaxTypeWeapon())
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return false;
		}

		if (SelectedIndex >= 0)
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGAlreadyPurchased"));
			return false;
		}

		int AbilityCondition = 0;
		if (SelectedType < 5) AbilityCondition = SelectedType;
		else if (SelectedType < 7) AbilityCondition = SelectedType + 1;
		else  AbilityCondition = 8;

		if (GameData.user.GetLevel() < AbilityCondition)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("MissionLimitAbility"), Localization.instance.Get(Mng_Text.CombineString("StageName", (AbilityCondition - 1).ToString()))));
			return false;
		}

		return true;
	}

	void Purchase(int Type)
	{
		// The other currency's price is zeroed so that PurchaseWeapon gets only the chosen cost.
		// Example: with 500 gold and 20 cash, a gold buy passes 500 and 0.
		switch(purchaseType)
		{
		case PurchaseType.Gold:
			PriceOfCash.set(0);
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
			break;

		case PurchaseType.Cash:
			PriceOfGold.set(0);
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
			break;
		}

		Dictionary<string, string>	data = new Dictionary<string, string>();
		data.Add("Type", Type.ToString());
		data.Add("By", purchaseType.ToString());
		Manager_Flurry.Instance.LogEvent("Func_WeaponPurchase", data);

		GameData.PurchaseWeapon(Type, PriceOfGold.get(), PriceOfCash.get());

		// After buying, the new weapon becomes the selection, the wallet and panel refresh, and
		// the wallet is reported to the server.
		GameData.SelectedWeaponType = Type;
		Mng_MainUI.instance.Renew_Wallet(false);
		RenewAll();
		GameServerManager.Instance.ReportWallet();
	}

	void Click_BtnUpgrade()
	{
		if (SelectedType > VC_Function.GetMaxTypeWeapon())
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return;
		}

		if (SelectedIndex < 0)
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGNotPurchased"));
			return;
		}

		if (GameData.weapons[SelectedIndex].Level.get() >= 10)
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGMaxLevel"));
			return;
		}

		// isEnough ends as the last check that applied: cash when its price is positive, otherwise
		// gold. With both prices zero it stays false and no box opens.
		bool isEnough = false;
		if (PriceOfGold.get() > 0)
		{
			if (Mng_MainUI.instance.IsEnoughGold(PriceOfGold.get()))
				isEnough = true;
			else
				isEnough = false;
		}
		if (PriceOfCash.get() > 0)
		{
			if (Mng_MainUI.instance.IsEnoughCash(PriceOfCash.get()))
				isEnough = true;
			else
				isEnough = false;
		}

		if (isEnough)
		{
			// Success rate at the current level, shown in the question as a percent, e.g. 0.7
			// shows 70.
			float rate = EtcData.GetRateOfUpgrade(GameData.weapons[SelectedIndex].Level.get());
			float Damage = 0f;
			float AttackSpeed = 0f;
			float CriticalRate = 0f;
			AbilityData.GetWeaponDefaultAbilities(	SelectedType,
													Level + 1,
													ref Damage,
													ref AttackSpeed,
													ref CriticalRate);
			// Gains are measured against the values RenewAll cached, so RenewAll must have run for
			// this same selection.
			float Damage_Add = Damage - this.Damage;
			float AttackSpeed_Add = AttackSpeed - this.AttackSpeed;
			float CriticalRate_Add = CriticalRate - this.CriticalRate;
			string Question = string.Format(Localization.instance.Get("QUpgradeWeapon"),
											Damage_Add.ToString("N1"),
											AttackSpeed_Add.ToString("N3"),
											(CriticalRate_Add * 100f).ToString("N2"),
											rate * 100f);
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(PriceOfGold.get(), PriceOfCash.get(), Question, gameObject, "Upgrade", SelectedType);
		}
	}

	void Upgrade(int Type)
	{
		float rate = EtcData.GetRateOfUpgrade(GameData.weapons[SelectedIndex].Level.get());
		int Result = 0;
		string Message = "MSGFailUpgrade";
		// A draw at or below rate succeeds, so a rate of 0.7 succeeds about 70% of the time;
		// Result 1 or 0 goes to UpgradeWeapon.
		if (UnityEngine.Random.Range (0f, 1f) <= rate)
		{
			Result = 1;
			Message = "MSGSuccessUpgrade";
			FrequentFunction.PlayOneShotAudio("Audio/Etc/UpgradeSuccess");
		}
		else
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/UpgradeFail");
		}

		Dictionary<string, string>	data = new Dictionary<string, string>();
		data.Add("Type", Type.ToString());
		// The logged level is the one before UpgradeWeapon runs.
		data.Add("Level", GameData.weapons[SelectedIndex].Level.ToString());
		Manager_Flurry.Instance.LogEvent("Func_WeaponUpgrade", data);

		Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get(Message));
		GameData.UpgradeWeapon(Type, Result, PriceOfGold.get(), PriceOfCash.get());
		Mng_MainUI.instance.Renew_Wallet(false);
		RenewAll();
	}

	void Click_BtnExplanation()
	{
		// The key is "WeaponExplanation" plus the type number, e.g. type 3 gives
		// "WeaponExplanation3".
		Mng_MessageBox.instance.CreateMessageBox_Explanation(Localization.instance.Get(Mng_Text.CombineString("WeaponExplanation", SelectedType.ToString())));
	}
}
