/*
 * Shows one pet from GameData.pets in a popup and handles what the player can do with it: equip it
 * to one of two slots, remove, level, evolve, vaporize, feed or clear runes, reroll its skill and
 * restore its condition. Renew(petIndex) stores the index in Index and redraws labels, buttons and
 * the preview from the pet, the selected uniform, wrist and runes; the handlers read the pet
 * through Index, so Renew must run first. Most paid actions are split into a Click_ method that
 * checks funds or limits and opens a confirm box naming a handler below. That handler applies the
 * change, spends currency, calls Renew again and refreshes the main menu's pet previews.
 * ClosePopup saves game data before hiding.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_PetInfo : PopupParent {
	//==========
	// Define
	//==========
	public GameObject Btn_RandomLevelUp;
	public GameObject Btn_EatRune;
	public GameObject Btn_SitRune;
	public SpriteText Lbl_RemainEatRune;
    public GameObject Btn_ComposePet;
	public GameObject Btn_Evolve;
	public GameObject Btn_Vaporize;
	public GameObject Btn_PurchaseSkill;
	public SpriteText Lbl_PurchaseSkill;
	public SpriteText Lbl_PurchaseSkillPrice;
	public PackedSprite PS_Texture;
	public PackedSprite PS_Class;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_Class;
	public SpriteText Lbl_LegType;
	public PackedSprite PS_Skill;
	public PackedSprite PS_Condition;
	public SpriteText Lbl_Condition;
	public SpriteText Lbl_Level;
	public SpriteText Lbl_GrowthRate;
	public SpriteText Lbl_State;
	public SpriteText Lbl_Damage;
	public SpriteText Lbl_RuneDamage;
	public SpriteText Lbl_AttackSpeed;
	public SpriteText Lbl_CriticalRate;
	public SpriteText Lbl_BonusDamage;
	public SpriteText Lbl_BonusAttackSpeed;
	public SpriteText Lbl_BonusCriticalRate;
	public SpriteText Lbl_Abilities;
	public PreviewPet preview;
	public GameObject Popup_Equiped;
	public GameObject Popup_Unequiped;
	public GameObject Btn_UpCondition;
	/// <summary>
	/// Index of the shown pet in GameData.pets, set by Renew; click and confirm handlers act on
	/// whichever pet was last renewed.
	/// </summary>
	int Index;
	/// <summary>
	/// Last spawned evolution effect, kept so a repeated evolve destroys the previous one before
	/// spawning another.
	/// </summary>
	GameObject EvolutionEffect;
	//====================
	protected override void Show() {
		// Clear
		Lbl_State.Text = string.Empty;
	}

	/// <summary>
	/// Clears the preview models that Renew builds at its end through preview.CreatePet.
	/// </summary>
	protected override void Hide() {
		preview.RemoveAll();
	}

	protected override void Renew(int petIndex) {
        Btn_ComposePet.SetActive(false);
        // The compose button appears only when CheckVersion(3) passes; the same check guards
        // Click_BtnCompose, Click_BtnEatRune and Click_ShitRune.
        if (VC_Function.CheckVersion(3)) {
            Btn_ComposePet.SetActive(true);
        }

		Index = petIndex;
		Pet pet = GameData.pets[petIndex];
		// A null slot returns after only the compose button and Index are set, leaving the other
		// labels as last drawn.
		if (pet == null) {
			return;
		}

		// Default
		Lbl_Name.Text = Mng_Text.GetPetName(pet.TypeOfHead);
		// UVs are reset to the full texture before the head texture loaded from the asset bundle
		// is swapped in.
		PS_Texture.SetUVs(new Rect(0f, 0f, 1f, 1f));
		// The asset name is "Txt_Pet" plus the head type number, e.g. head 7 gives Txt_Pet7 under
		// AssetBundle/Textures/.
		string FileName = Mng_Text.CombineString("Txt_Pet", pet.TypeOfHead.ToString());
		string FilePath = Mng_Text.CombineString("AssetBundle/Textures/", FileName);
		PS_Texture.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(FilePath, "Prefabs", FileName, typeof(Texture2D)));
		int PetClass = AbilityData.GetPetClass(pet.TypeOfHead);
		PS_Class.PlayAnim(PetClass);
		Lbl_Class.Text = Mng_Text.GetPetClass(PetClass);
		Lbl_LegType.Text = Mng_Text.GetPetLegType(pet.TypeOfLeg.get());
		// At or above the max leg type the label gets the max evolution suffix, and the evolve
		// button below stays hidden.
		if (pet.TypeOfLeg.get() >= VC_Function.GetMaxPetLegType()) {
			Lbl_LegType.Text += Localization.instance.Get("MaxEvolution");
		}
		// Skill
		PS_Skill.PlayAnim(pet.Skill.get());

		// Purchase Skill
		Btn_PurchaseSkill.SetActive(false);
		// Level 29 is the top: Lbl_Level shows Level+1 (so 30), and RandomLevelUp never raises a
		// pet past 29. Skill purchase, runes and vaporize open only here.
		if (pet.Level.get() >= 29) {
			Btn_PurchaseSkill.SetActive(true);
			// Skill 0 means no skill yet, so the button reads purchase instead of re-purchase.
			if (pet.Skill.get() == 0) {
				// Purchase
				Lbl_PurchaseSkill.Text = Localization.instance.Get("PurchaseSkill");
			} else {
				// Re Purchase
				Lbl_PurchaseSkill.Text = Localization.instance.Get("RePurchaseSkill");
			}
			// The price comes from GetPriceOfPurchaseSkill and doubles with each purchase; it is
			// shown with thousand separators.
			Lbl_PurchaseSkillPrice.Text = GetPriceOfPurchaseSkill(pet.PurchaseSkillCount.get()).ToString("N0");
		}

		// Condition
		Lbl_Condition.Text = Localization.instance.Get(Mng_Text.CombineString("Condition", pet.Condition.get().ToString()));
		PS_Condition.PlayAnim(pet.Condition.get());

		// Up Condition
		Btn_UpCondition.SetActive(false);
		// 4 is the value UpCondition restores, so the button shows only below it.
		if (pet.Condition.get() < 4) {
			Btn_UpCondition.SetActive(true);
		}

		Lbl_Level.Text = (pet.Level.get() + 1).ToString();
		if (pet.Level.get() >= 29) {
			Btn_RandomLevelUp.SetActive(false);
			Btn_EatRune.SetActive(false);
			Btn_SitRune.SetActive(false);
			if (VC_Function.CheckVersion(3)) {
				// Up to five runes can be eaten; the label shows how many remain, e.g. EatRune 2
				// gives 3. At five the sit button replaces the eat button.
				if (pet.EatRune.get() < 5) {
					Btn_EatRune.SetActive(true);
					Lbl_RemainEatRune.Text = string.Format(Localization.instance.Get("RemainEatRune"), (5 - pet.EatRune.get()).ToString("N0"));
				} else {
					Btn_SitRune.SetActive(true);
				}
			}
			Btn_Vaporize.SetActive(true);
		} else {
			Btn_RandomLevelUp.SetActive(true);
			Btn_EatRune.SetActive(false);
			Btn_SitRune.SetActive(false);
			Btn_Vaporize.SetActive(false);
		}

		// 진화
		Btn_Evolve.SetActive(false);
		if (pet.TypeOfLeg.get() < VC_Function.GetMaxPetLegType()) {
			Btn_Evolve.SetActive(true);
		}

		// 능력
		int Abilities1 = 0;
		int Abilities2 = 0;
		int Abilities3 = 0;
		// Base damage, attack speed and critical rate come back through the ref arguments and feed
		// the growth rate, bonus and final values below.
		AbilityData.GetPetDefaultAbilities(pet.TypeOfHead, pet.Level.get(), pet.TypeOfLeg.get(), pet.GrowthRate,
											pet.RateDamage, pet.RateAttackSpeed, pet.RateCriticalRate,
											ref Abilities1, ref Abilities2, ref Abilities3);

		float GrowthRate = 0f;
		// Growth rate is the summed base abilities per level, shown times 6: a sum of 30 at level
		// 10 gives 3, displayed as 18.00.
		GrowthRate = (float)(Abilities1 + Abilities2 + Abilities3) / (float)pet.Level.get();
		if (GrowthRate > 0f) {
			Lbl_GrowthRate.Text = string.Format(Localization.instance.Get("PetGrowthRate"), (GrowthRate * 6f).ToString("N2"));
		} else {
			Lbl_GrowthRate.Text = string.Empty;
		}

		//==========
		// Bonus
		//==========
		int BonusDamage = 0;
		int BonusAttackSpeed = 0;
		int BonusCriticalRate = 0;
		Uniform TmpUniform = null;
		// Uniform and wrist are looked up only when their index is non-negative; otherwise null
		// goes to GetPetBonusAbilities.
		if (GameData.GetUniformIndex(GameData.SelectedUniformType) >= 0) {
			TmpUniform = GameData.uniforms[GameData.GetUniformIndex(GameData.SelectedUniformType)];
		}
		Wrist TmpWrist = null;
		if (GameData.GetWristIndex(GameData.SelectedWristType) >= 0) {
			TmpWrist = GameData.wrists[GameData.GetWristIndex(GameData.SelectedWristType)];
		}
		AbilityData.GetPetBonusAbilities(TmpUniform, TmpWrist,
											Abilities1, Abilities2, Abilities3,
											ref BonusDamage, ref BonusAttackSpeed, ref BonusCriticalRate);

		//==========
		// Final
		//==========
		// Character
		float RealDamage = 0f;
		float RealAttackSpeed = 0f;
		float RealCriticalRate = 0f;
		// Final values use base plus bonus points before the display scaling by 6 further down, so
		// that scaling touches only the point labels.
		AbilityData.GetPetRealAbilities(Abilities1 + BonusDamage, Abilities2 + BonusAttackSpeed, Abilities3 + BonusCriticalRate, ref RealDamage, ref RealAttackSpeed, ref RealCriticalRate);

		// Rune
		float RunePoint = 0f;
		// Adds up the abilities of the three selected rune slots; a negative index means no rune
		// and is skipped. Rune points raise damage only.
		for (int i=0; i<3; i++) {
			int RuneIndex = GameData.GetRuneIndex(GameData.GetSelectedRuneCode(i));
			if (RuneIndex >= 0) {
				Rune TmpRune = GameData.runes[RuneIndex];
				float TmpValue = AbilityData.GetRuneAbilities(TmpRune.Type.get(), TmpRune.Class.get(), TmpRune.Level.get());
				RunePoint += TmpValue;
			}
		}
		RealDamage += RunePoint;

		// Real
		Lbl_Abilities.Text = string.Format(Localization.instance.Get("WeaponAbilities"), RealDamage, RealAttackSpeed.ToString("N2"), (RealCriticalRate * 100f).ToString("N2"));

		// Point labels show each value times 6, rounded up: base damage 5 with bonus 2 shows 30 +
		// 12 = 42. Bonus values are scaled in place, so the bonus checks below see the scaled
		// numbers.
		Abilities1 = Mathf.CeilToInt((float)Abilities1 * 6f);
		Abilities2 = Mathf.CeilToInt((float)Abilities2 * 6f);
		Abilities3 = Mathf.CeilToInt((float)Abilities3 * 6f);
		BonusDamage = Mathf.CeilToInt((float)BonusDamage * 6f);
		BonusAttackSpeed = Mathf.CeilToInt((float)BonusAttackSpeed * 6f);
		BonusCriticalRate = Mathf.CeilToInt((float)BonusCriticalRate * 6f);

		Lbl_Damage.Text = (Abilities1 + BonusDamage).ToString();
		// Rune damage is the pet's total abilities times its rune damage rate, rounded up, then
		// scaled by 6 and rounded up again like the other points.
		if (pet.GetRateRuneDamage() > 0f) {
			int RuneValue = Mathf.CeilToInt((float)AbilityData.GetTotalAbilities(pet.TypeOfHead, pet.Level.get(), pet.TypeOfLeg.get(), pet.GrowthRate) * pet.GetRateRuneDamage());
            RuneValue = Mathf.CeilToInt((float)RuneValue * 6f);
			Lbl_RuneDamage.Text = string.Format(Localization.instance.Get("FormatRuneDamge"), RuneValue.ToString());
		} else {
			Lbl_RuneDamage.Text = string.Empty;
		}
		Lbl_AttackSpeed.Text = (Abilities2 + BonusAttackSpeed).ToString();
		Lbl_CriticalRate.Text = (Abilities3 + BonusCriticalRate).ToString();
		
		if (BonusDamage > 0) {
			Lbl_BonusDamage.Text = string.Format(Localization.instance.Get("BonusPoint"), BonusDamage.ToString());
		} else {
			Lbl_BonusDamage.Text = string.Empty;
		}
		if (BonusAttackSpeed > 0) {
			Lbl_BonusAttackSpeed.Text = string.Format(Localization.instance.Get("BonusPoint"), BonusAttackSpeed.ToString());
		} else {
			Lbl_BonusAttackSpeed.Text = string.Empty;
		}
		if (BonusCriticalRate > 0) {
			Lbl_BonusCriticalRate.Text = string.Format(Localization.instance.Get("BonusPoint"), BonusCriticalRate.ToString());
		} else {
			Lbl_BonusCriticalRate.Text = string.Empty;
		}
		// Pet
		bool IsEquiped = false;
		// The pet counts as equipped when its code matches either of the two selected pet slots;
		// this picks which of the two popup variants is shown.
		for (int i=0; i<2; i++) {
			if (pet.Code == GameData.GetSelectedPetCode(i)) {
				IsEquiped = true;
				break;
			}
		}
		Popup_Equiped.SetActive(IsEquiped);
		Popup_Unequiped.SetActive(!IsEquiped);

		// Preview
		preview.CreatePet(pet.TypeOfHead, pet.TypeOfLeg.get(), GameData.SelectedUniformType, pet.GetRateRuneDamage());
	}

	/// <summary>
	/// Equips into slot 0 with no checks, then saves and closes through ClosePopup.
	/// </summary>
	void Click_BtnSlot1() {
		FrequentFunction.PlayOneShotAudio("Audio/Etc/PetEquip");
		GameData.SetSelectedPetCode(0, GameData.pets[Index].Code);
		Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(0);
		ClosePopup();
	}

	void Click_BtnSlot2() {
		// Slot 1 stays locked while the user level is 0 or below; the message names the first
		// stage as the requirement.
		if (GameData.user.GetLevel() <= 0) {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("MissionLimitAbility"), Localization.instance.Get("StageName0")));
			return;
		}

		FrequentFunction.PlayOneShotAudio("Audio/Etc/PetEquip");
		GameData.SetSelectedPetCode(1, GameData.pets[Index].Code);
		Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(1);
		ClosePopup();
	}

	void Click_BtnRelease() {
		FrequentFunction.PlayOneShotAudio("Audio/Etc/PetUnequip");
		string TmpCode = GameData.pets[Index].Code;
		// Clears only the first slot holding this pet's code and refreshes that slot's preview.
		for (int i=0; i<2; i++) {
			if (TmpCode == GameData.GetSelectedPetCode(i)) {
				GameData.SetSelectedPetCode(i, string.Empty);
				Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(i);
				break;
			}
		}
		ClosePopup();
	}

	void Click_BtnRemove() {
		// The flag is set to 1 so a manual removal plays the removal sound and logs the event;
		// VaporizePet sets it to 0 before calling RemovePet.
		PlayerPrefs.SetInt("RemovePetAudio", 1);
		Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QRemovePet"), gameObject, "RemovePet");
	}

	void RemovePet() {
		// Refuses when fewer than three pets exist, so removal through here never leaves fewer
		// than two.
		if (GameData.pets.Count < 3) {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotRemovePet"));
			return;
		}
		if (PlayerPrefs.GetInt("RemovePetAudio", 1) == 1) {
			int PetClass = AbilityData.GetPetClass(GameData.pets[Index].TypeOfHead);
			Dictionary<string, string> Parameters = new Dictionary<string, string> ();
			Parameters.Add ("Class", PetClass.ToString());
			Manager_Flurry.Instance.LogEvent ("Func_PetRemove", Parameters);

			FrequentFunction.PlayOneShotAudio("Audio/Etc/PetRemove");
		}
		// Reset to 1 after reading, so the next removal defaults to sound and logging on.
		PlayerPrefs.SetInt("RemovePetAudio", 1);
		
		// Removal is by code; both preview slots are refreshed since the removed pet may have been
		// equipped in either.
		GameData.RemovePet(GameData.pets[Index].Code);
		// Renew Preview
		for (int i=0; i<2; i++) {
			Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(i);
		}
		ClosePopup();
	}

	void Click_BtnExplanation() {
		Manager_Flurry.Instance.LogEvent ("Click_PetInfo_Explanation");
		Mng_MessageBox.instance.CreateMessageBox_Explanation(Localization.instance.Get(Mng_Text.CombineString("PE_", GameData.pets[Index].TypeOfHead.ToString())));
	}

	void Click_BtnRandomLevelUp() {
		// Costs 5000 gold; the funds check runs only here, before the confirm box, and
		// RandomLevelUp spends the gold without checking again.
		if (Mng_MainUI.instance.IsEnoughGold(5000)) {
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QRandomLevelUp"), gameObject, "RandomLevelUp");
		}
	}

	void RandomLevelUp() {
		int PetClass = AbilityData.GetPetClass(GameData.pets[Index].TypeOfHead);
		// Levels stop at 29: with Remain 0 or less only the max level message shows and no gold is
		// spent.
		int Remain = 29 - GameData.pets[Index].Level.get();
		if (Remain > 0) {
			Dictionary<string, string> Parameters = new Dictionary<string, string> ();
			Parameters.Add ("Class", PetClass.ToString());
			Manager_Flurry.Instance.LogEvent ("Func_PetRandomLevelUp", Parameters);

			Mng_MainUI.instance.MngMainMenu.CreateLevelUpEffect(preview.Tf_Parent, preview.Tf_Parent.position);
			// Integer Random.Range excludes the upper bound, so rolls are 5 to 10; at level 25
			// Remain is 4, so a roll of 8 adds 4.
			int RandomValue = Random.Range(5, 11);
			if (RandomValue > Remain) {
				RandomValue = Remain;
			}
			GameData.pets[Index].Level.Add(RandomValue);
			GameData.PurchaseGold(-5000, 0);
			Renew(Index);
			Mng_MainUI.instance.Renew_Wallet(false);

			// Renew Preview
			for (int i=0; i<2; i++) {
				Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(i);
			}
			// Set after Renew, which leaves Lbl_State untouched, so the message survives the
			// redraw.
			Lbl_State.SetColor(Color.yellow);
			Lbl_State.Text = string.Format(Localization.instance.Get("CompleteLevelUp"), RandomValue);
		} else {
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("MSGPetMaxLevel"));
		}
	}

	void Btn_ClickEvolve () {
		// Evolution costs 2 gems; the amount, the handler name and Index go to the consume money
		// box.
		int NeedGem = 2;
		if (Mng_MainUI.instance.IsEnoughCash(NeedGem)) {
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(0, NeedGem, Localization.instance.Get("QEvolvePet"), gameObject, "EvolvePet", Index);
		}
	}

	/// <summary>
	/// Receives the index back from the message box; the parameter shadows the field.
	/// </summary>
	void EvolvePet (int Index) {
		Pet pet = GameData.pets[Index];
		if (pet.TypeOfLeg.get() >= VC_Function.GetMaxPetLegType()) {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return;
		}
		FrequentFunction.PlayOneShotAudio("Audio/Etc/Evolution");
		// Any old effect is destroyed before a new one is created and parented under the preview.
		if (EvolutionEffect != null) {
			Destroy(EvolutionEffect);
		}
		EvolutionEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Etc/Pf_Evolution", typeof(GameObject)), preview.Tf_Parent.position, Quaternion.identity);
		if (EvolutionEffect != null) {
			EvolutionEffect.transform.parent = preview.Tf_Parent;
		}
		bool IsSuccess = false;
		int Legs = pet.TypeOfLeg.get();
		// The success chance comes from GetSuccessRateEvolvePet for the current leg type; on
		// success the leg type goes up by one. The 2 gems are spent on failure as well.
		if (Random.Range(0f, 1f) <= VC_Function.GetSuccessRateEvolvePet(pet.TypeOfLeg.get())) {
			IsSuccess = true;
			pet.TypeOfLeg.Add(1);
			
			Lbl_State.SetColor(Color.green);
			Lbl_State.Text = Localization.instance.Get("EvolutionSuccess");
		} else {
			Lbl_State.SetColor(Color.red);
			Lbl_State.Text = Localization.instance.Get("EvolutionFail");
		}
		Dictionary<string, string> Parameters = new Dictionary<string, string> ();
		Parameters.Add ("Leg Type", Legs.ToString());
		Parameters.Add ("Success", IsSuccess.ToString());
		Manager_Flurry.Instance.LogEvent ("Func_PetEvolve", Parameters);
		// Clamps the leg type so it never stays above the max.
		if (pet.TypeOfLeg.get() >= VC_Function.GetMaxPetLegType()) {
			pet.TypeOfLeg.set(VC_Function.GetMaxPetLegType());
		}
		Renew(Index);
		GameData.PurchaseCash(-2);
		Mng_MainUI.instance.Renew_Wallet(false);
		
		// Renew Preview
		for (int i=0; i<2; i++) {
			Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(i);
		}
	}

	// ==========
	// [진화의축복]
	// ==========
	void Click_BtnVaporize () {
		// 레벨 29 펫이 3개 이상이어야 한다.
		int TmpCount = 0;
		// Counts pets at level 29; three or more are required.
		for (int i=0; i<GameData.pets.Count; i++) {
			if (GameData.pets[i].Level.get() >= 29) {
				TmpCount++;
			}
		}
		if (TmpCount <= 2) {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotVaporizePetMaxLevelOfPet"));
			return;
		}
		// 펫의 최대일일진화횟수
		if (GameData.eventData.VaporizePetCount.get() >= 5) {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotVaporizePetDaily"));
			return;
		}
		// 펫의 수는 3 이상이어야 한다.
		if (GameData.pets.Count < 3) {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotVaporizePet"));
			return;
		}
		Pet pet = GameData.pets[Index];
		// 0.5 is shown as 50 percent here and used as the success chance in VaporizePet, so the
		// two values and the reward tables must match.
		float Ratio = 0.5f;
		int rewardCash = 0;
		string Msg = string.Empty;
		int PetClass = AbilityData.GetPetClass(pet.TypeOfHead);
		// Reward is class plus one cash for classes 0 to 7; any other class leaves 0.
		switch (PetClass) {
		case 0:
			rewardCash = 1;
			break;
		case 1:
			rewardCash = 2;
			break;
		case 2:
			rewardCash = 3;
			break;
		case 3:
			rewardCash = 4;
			break;
		case 4:
			rewardCash = 5;
			break;
		case 5:
			rewardCash = 6;
			break;
		case 6:
			rewardCash = 7;
			break;
		case 7:
			rewardCash = 8;
			break;
		}
		// The third value is the number of vaporizations left, e.g. a count of 3 shows 2.
		Msg = string.Format(Localization.instance.Get("QVaporizePet"), (Ratio*100f).ToString("N0"), rewardCash.ToString("N0"), (5-GameData.eventData.VaporizePetCount.get()).ToString("N0"));
		Mng_MessageBox.instance.CreateMessageBox_OKCancel(Msg, gameObject, "VaporizePet");
	}

	void VaporizePet () {
		Pet pet = GameData.pets[Index];
		// Rechecked because the confirm arrives after the click.
		if (pet.Level.get() < 29) {
			return;
		}
		float Ratio = 0.5f;
		int rewardCash = 0;
		int PetClass = AbilityData.GetPetClass(pet.TypeOfHead);
		switch (PetClass) {
		case 0:
			rewardCash = 1;
			break;
		case 1:
			rewardCash = 2;
			break;
		case 2:
			rewardCash = 3;
			break;
		case 3:
			rewardCash = 4;
			break;
		case 4:
			rewardCash = 5;
			break;
		case 5:
			rewardCash = 6;
			break;
		case 6:
			rewardCash = 7;
			break;
		case 7:
			rewardCash = 8;
			break;
		}

		bool IsSuccess = false;
		// Success when the roll is below 0.5; the reward is added as a cash gift through
		// GameData.AddGift instead of straight to the wallet.
		if (Random.Range(0f, 1f) < Ratio) {
			IsSuccess = true;
			string Sender = Localization.instance.Get("Mailbox_Sender_Vaporize");
			string Msg = string.Format(Localization.instance.Get("Mailbox_Message_Vaporize"), rewardCash.ToString());
			GameData.AddGift((int)GiftType.Cash, rewardCash, Sender, Msg, 90, string.Empty, Localization.instance.Get("VaporizePetSuccess"));
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
		} else {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/FailVaporize");
			FrequentFunction.PlayOneShotAudio("Audio/Etc/PetRemove");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("VaporizePetFail"));
		}
		Dictionary<string, string> Parameters = new Dictionary<string, string> ();
		Parameters.Add ("Class", PetClass.ToString());
		Parameters.Add ("Success", IsSuccess.ToString());
		Manager_Flurry.Instance.LogEvent ("Func_PetVaporize", Parameters);

		// The count rises on failure as well as success.
		GameData.eventData.VaporizePetCount.Add(1);

		// Flag 0 makes RemovePet skip its own removal sound and analytics event, since both were
		// handled here; RemovePet then deletes the pet in either outcome.
		PlayerPrefs.SetInt("RemovePetAudio", 0);
		RemovePet();
	}

	// ==========
	// [열매먹이기]
	// ==========
	void Click_BtnEatRune () {
        if (!VC_Function.CheckVersion(3)) {
            return;
        }
		// 레벨 29 일때만
		Pet pet = GameData.pets[Index];
		if (pet.Level.get() < 29) {
			return;
		}
		// Eating is handled by a separately instantiated Popup_EatRune, initialised with the pet
		// index.
		Popup_EatRune TmpPopup = (Popup_EatRune)Instantiate(Resources.Load("Prefabs/MainMenu/Popup_EatRune", typeof(Popup_EatRune)), Vector3.zero, Quaternion.identity);
		if (TmpPopup != null) {
			TmpPopup.Init(Index);
		}
	}

	void Click_ShitRune () {
        if (!VC_Function.CheckVersion(3)) {
            return;
        }
		// 레벨 29 일때만
		Pet pet = GameData.pets[Index];
		if (pet.Level.get() < 29) {
			return;
		}
		// Sitting is offered only once all five runes have been eaten.
		if (pet.EatRune.get() < 5) {
			return;
		}
		Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QShitRune"), gameObject, "ShitRune");
	}

	void ShitRune () {
		Pet pet = GameData.pets[Index];
		Dictionary<string, string> Parameters = new Dictionary<string, string> ();
		Parameters.Add ("Class", pet.EatRune.get().ToString());
		Manager_Flurry.Instance.LogEvent ("Func_PetShitRune", Parameters);

		// Resets the eaten count and rune damage rate, then saves at once because this path does
		// not go through ClosePopup.
		pet.EatRune.set(0);
		pet.RemoveRateRuneDamage();
		GameData.pets[Index] = pet;
		GameData.SaveGameData();
		Renew(Index);
		Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("ShitRuneComplete"));
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ShitRune");
	}

    // ==========
    // [펫조합:우주돈까스에그/루벨리에그]
    // ==========
    void Click_BtnCompose() {
        if (!VC_Function.CheckVersion(3)) {
            return;
        }
        // 레벨 29 일때만
		Pet pet = GameData.pets[Index];
		// Composing needs level 29; below it the player gets a sound and a message instead of the
		// popup.
		if (pet.Level.get() < 29) {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToMaxLevelForCompose"));
			return;
		}
		Manager_Flurry.Instance.LogEvent ("Click_PetInfo_Compose");
        // The compose popup is loaded from Resources and given the pet index.
        Popup_ComposePet TmpPopup = (Popup_ComposePet)Instantiate(Resources.Load("Prefabs/MainMenu/Popup_ComposePet", typeof(Popup_ComposePet)), Vector3.zero, Quaternion.identity);
		if (TmpPopup != null) {
			TmpPopup.Init(Index);
		}
    }
	// ==========
	// [스킬재구매]
	// ==========
	void Click_BtnPurchaseSkill() {
		Pet pet = GameData.pets[Index];
		int Price = GetPriceOfPurchaseSkill(pet.PurchaseSkillCount.get());
		if (Mng_MainUI.instance.IsEnoughCash(Price)) {
			string TmpAsk = string.Format(Localization.instance.Get("QPurchaseSkill"), Price.ToString("N0"));
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(TmpAsk, gameObject, "PurchaseSkill");
		}
	}

	void PurchaseSkill() {
		Pet pet = GameData.pets[Index];
		Dictionary<string, string> Parameters = new Dictionary<string, string> ();
		Parameters.Add ("Pet Class", AbilityData.GetPetClass(pet.TypeOfHead).ToString());
		Parameters.Add ("Count", pet.PurchaseSkillCount.get().ToString());
		Manager_Flurry.Instance.LogEvent ("Func_PetPurchaseSkill", Parameters);

		// The price is read before the count increments, matching the price shown in
		// Click_BtnPurchaseSkill.
		int Price = GetPriceOfPurchaseSkill(pet.PurchaseSkillCount.get());
		GameData.PurchaseCash(-Price);
		Mng_MainUI.instance.Renew_Wallet(false);

		int RandomSkill = 0;
		// Rerolls in 1 to GetMaxTypeOfSkill until the result differs from the current skill; 0 (no
		// skill) is never picked.
		while (true) {
			RandomSkill = Random.Range(1, VC_Function.GetMaxTypeOfSkill() + 1);
			if (RandomSkill != pet.Skill.get()) {
				break;
			}
		}
		pet.Skill.set(RandomSkill);
		pet.PurchaseSkillCount.Add(1);
		GameData.SaveGameData();
		Renew(Index);
		// Renew Preview
		for (int i=0; i<2; i++) {
			Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(i);
		}

		FrequentFunction.PlayOneShotAudio("Audio/Etc/LevelUp");
		RenewPopupPets ();
	}
	// ==========
	// [상태초기화]
	// ==========
	void Click_BtnUpCondition() {
		// 4000 gold; UpCondition spends the same amount as a separate literal.
		int Price = 4000;
		if (Mng_MainUI.instance.IsEnoughGold(Price)) {
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QUpCondition"), gameObject, "UpCondition");
		}
	}

	void UpCondition() {
		Pet pet = GameData.pets[Index];
		// Does nothing when condition is already 4 or higher, so no gold is spent.
		if (pet.Condition.get() < 4) {
			Dictionary<string, string> Parameters = new Dictionary<string, string> ();
			Parameters.Add ("Pet Class", AbilityData.GetPetClass(pet.TypeOfHead).ToString());
			Parameters.Add ("State", pet.Condition.get().ToString());
			Manager_Flurry.Instance.LogEvent ("Func_PetUpCondition", Parameters);

			pet.Condition.set(4);
			GameData.PurchaseGold(-4000, 0);
			Mng_MainUI.instance.Renew_Wallet(false);
			Renew(Index);
			// Renew Preview
			for (int i=0; i<2; i++) {
				Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(i);
			}
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
			RenewPopupPets ();
		}
	}
	// ==========
	// [스킬설명]
	// ==========
	void Click_BtnSkillExplanation() {
		Pet pet = GameData.pets[Index];
		if (pet.Level.get() < 29) {
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToMaxLevelForSkill"));
		} else {
			// With no skill yet the explanation button falls through to the purchase flow.
			if (pet.Skill.get() > 0) {
				Mng_MessageBox.instance.CreateMessageBox_Explanation(Localization.instance.Get(Mng_Text.CombineString("SkillExplanation", pet.Skill.get().ToString())));
			} else {
				Click_BtnPurchaseSkill();
			}
		}
	}

	int GetPriceOfPurchaseSkill (int PurchaseSkillCount) {
		// 2^(count+2): 4 cash for the first purchase, then 8, 16, 32.
		return (int)Mathf.Pow(2f, PurchaseSkillCount + 2);
	}

	void RenewPopupPets () {
		// The pet list popup is renewed only while it is active in the hierarchy.
		if (Mng_Popup.instance.popupPet.gameObject.activeInHierarchy) {
			Mng_Popup.instance.popupPet.RenewPopup();
		}
	}
	void ClosePopup() {
		// Saves before hiding so equip and removal changes persist.
		GameData.SaveGameData();
		RenewPopupPets();
		Mng_Popup.instance.HidePopup();
	}
}
