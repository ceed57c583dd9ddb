// The pets of the main menu (buy, equip, the pet info actions, compose, the collection book), driven through the host's
// 2_MainMenu builder and commands. PetRuneTest is the common start of these and of RuneTests.
using System;
using System.Collections;
using System.Text;
using Procurios.Public;
using UnityEngine;
using Xunit;

public abstract class PetRuneTest : GameTest
{
	/// <summary>
	/// Localized text for a key, so assertions compare against whatever the current language shows.
	/// </summary>
	protected static string Text(string key)
	{
		return Localization.instance.Get(key);
	}

	protected static Pet AddPet(int head, int level)
	{
		// The special code takes the list's current count, so pets added in a row get different
		// counts in their codes; no purchase is involved.
		Pet pet = new Pet(GameData.GetSpecialCode("P", head, GameData.pets.Count), head, 0.5f);
		pet.InitAbilitiesRate(true);
		pet.Level.set(level);
		GameData.pets.Add(pet);
		return pet;
	}

	protected static Rune AddRune(int runeClass)
	{
		// Adds a rune of the given class straight to GameData.runes, its code counted from the
		// list's size like AddPet.
		Rune rune = new Rune(GameData.GetSpecialCode("R", runeClass, GameData.runes.Count), 0, runeClass, 2);
		GameData.runes.Add(rune);
		return rune;
	}

	// a tap on a button that asks first, then OK in the box it opened
	protected string Confirm(string popup, string button)
	{
		return Run("click " + popup + " " + button) + Run("click MessageBox_OKCancel Click_BtnOK") + Run("wait 1");
	}

	// pet `index` of the pet list opened in Popup_PetInfo
	protected string OpenPet(int index)
	{
		// The half-second waits let each popup open before the next tap.
		return Run("click Mng_Popup Click_BtnPets") + Run("wait 0.5") + Run("click Popup_Pets/Slot" + index + "/Btn_BG") + Run("wait 0.5");
	}
}

public class PetTests : PetRuneTest
{
	[Fact]
	public void PetEggBoughtWithGoldAndCashIsCollectedAndEquipped()
	{
		// Cash 30 covers one 20-cash egg (30 to 10 below); the gold egg spends the boot's gold
		// down to 0.
		BootToMainMenu(() => GameData.user.Cash.set(30));
		// Mission type 9 counts the gold egg: its value goes to 1 and stays 1 after the cash egg.
		GameData.dailyMissions[0] = new DailyMission { Mission_Type = 9 };
		Run("click Mng_Popup Click_BtnPets");
		Run("wait 0.5");
		Assert.Contains("[Popup_GetPet]", Run("click Popup_Pets Click_BtnPurchase0"));
		Pet pet = GameData.pets[0];
		// The gold egg gives a class 0 or 1 pet; the cash egg below gives class 1 to 3.
		Assert.InRange(AbilityData.GetPetClass(pet.TypeOfHead), 0, 1);
		Assert.Equal(0, GameData.user.Gold.get());
		Assert.Equal(1, GameData.dailyMissions[0].Mission_Value);
		// The first pet lands in slot 0, is marked in the collection and is saved first under
		// Pets.
		Assert.Equal(pet.Code, GameData.GetSelectedPetCode(0));
		Assert.True(GameData.IsExistPetInCollect(pet.TypeOfHead));
		Assert.Equal(pet.Code, (string)((Hashtable)Saved("Pets")[0])["Code"]);
		// Eight seconds let the main menu's name label catch up with the new pet.
		Run("wait 8");
		Assert.Equal(Mng_Text.GetPetName(pet.TypeOfHead), Find<Mng_MainMenu>().Lbl_Name[0].Text);
		Run("click Popup_GetPet Click_BtnClose");
		Run("wait 0.5");
		Assert.Null(Find<Popup_GetPet>());
		Assert.True(Find<Popup_Pets>().gameObject.activeInHierarchy);

		Run("click Popup_Pets Click_BtnPurchase1");
		Assert.Equal(2, GameData.pets.Count);
		Assert.InRange(AbilityData.GetPetClass(GameData.pets[1].TypeOfHead), 1, 3);
		Assert.Equal(10, GameData.user.Cash.get());
		Assert.Equal(1, GameData.dailyMissions[0].Mission_Value);
		Assert.Equal(string.Empty, GameData.GetSelectedPetCode(1));	// a level-0 player has one pet slot
	}

	[Fact]
	public void PetPurchaseRefusedWhenFullOrShortOfMoney()
	{
		BootToMainMenu();
		Run("click Mng_Popup Click_BtnPets");
		Run("wait 0.5");
		// Default cash is short of the cash egg, and 4999 gold is one short of the gold egg; both
		// answer with an OK/Cancel box and no pet is made.
		Assert.Contains("[MessageBox_OKCancel] " + Text("WarnNotEnoughCash"), Run("click Popup_Pets Click_BtnPurchase1"));
		GameData.user.Gold.set(4999);
		Assert.Contains("[MessageBox_OKCancel] " + Text("WarnNotEnoughGold"), Run("click Popup_Pets Click_BtnPurchase0"));
		Assert.Empty(GameData.pets);
		// Fifty pets fill the list: even with 5000 gold the gold egg is refused with FullPets and
		// the gold is left as it was.
		for(int i = 0; i < 50; i++)
			AddPet(i, 0);
		GameData.user.Gold.set(5000);
		Assert.Contains("[MessageBox_OK] " + Text("FullPets"), Run("click Popup_Pets Click_BtnPurchase0"));
		Assert.Equal(50, GameData.pets.Count);
		Assert.Equal(5000, GameData.user.Gold.get());
	}

	[Fact]
	public void PetEquippedInBothSlotsAndReleased()
	{
		Pet first = null, second = null;
		BootToMainMenu(() => { first = AddPet(0, 0); second = AddPet(1, 0); });
		OpenPet(1);
		// At stage 0 the second slot is locked and the message names the first stage; stage 16
		// below opens it.
		Assert.Contains("[MessageBox_OK] " + string.Format(Text("MissionLimitAbility"), Text("StageName0")), Run("click Popup_PetInfo Click_BtnSlot2"));
		Run("click Popup_PetInfo Click_BtnSlot1");
		Assert.Equal(second.Code, GameData.GetSelectedPetCode(0));
		Assert.Equal(Mng_Text.GetPetName(1), Find<Mng_MainMenu>().Lbl_Name[0].Text);
		GameData.user.Stage.set(16);
		OpenPet(0);
		Run("click Popup_PetInfo Click_BtnSlot2");
		Assert.Equal(first.Code, GameData.GetSelectedPetCode(1));
		Assert.Equal(Mng_Text.GetPetName(0), Find<Mng_MainMenu>().Lbl_Name[1].Text);
		OpenPet(1);
		// Releasing clears the slot in GameData, hides the main menu label and empties the saved
		// SelectedPetCode0.
		Run("click Popup_PetInfo Click_BtnRelease");
		Assert.Equal(string.Empty, GameData.GetSelectedPetCode(0));
		Assert.True(Find<Mng_MainMenu>().Lbl_Name[0].IsHidden());
		Assert.Equal(string.Empty, PlayerPrefs.GetString("SelectedPetCode0"));
	}

	[Fact]
	public void PetInfoActionsChangeThePet()
	{
		Pet pet = null;
		BootToMainMenu(() =>
		{
			GameData.user.Gold.set(20000);
			GameData.user.Cash.set(20);
			pet = AddPet(0, 0);
			for(int i = 0; i < 3; i++)
				AddPet(0, 29).EatRune.set(5);
		});
		// Condition 1 is the start for Click_BtnUpCondition, which takes it to 4 below.
		pet.Condition.set(1);	// the day's login gave each pet a new condition
		OpenPet(0);
		// Costs traced by the checks: random level up 5000 gold (20000 to 15000), evolve 2 cash
		// (20 to 18), condition up 4000 gold (15000 to 11000), skill 4 cash (18 to 14).
		Confirm("Popup_PetInfo", "Click_BtnRandomLevelUp");
		Assert.InRange(pet.Level.get(), 5, 10);
		Assert.Equal(15000, GameData.user.Gold.get());
		Assert.Equal(string.Format(Text("CompleteLevelUp"), pet.Level.get()), Find<Popup_PetInfo>().Lbl_State.Text);
		// Lbl_Level shows the stored level plus one.
		Assert.Equal((pet.Level.get() + 1).ToString(), Find<Popup_PetInfo>().Lbl_Level.Text);

		Run("click Popup_PetInfo Btn_ClickEvolve");
		Run("click MessageBox_ConsumeMoney Click_BtnOK");
		Assert.Equal(18, GameData.user.Cash.get());
		Assert.NotNull(Find<Popup_PetInfo>().preview.Tf_Parent.Find("Pf_Evolution(Clone)"));
		// Evolution succeeds or fails at random, so the label is checked against the pet's leg
		// type to cover both.
		Assert.Equal(pet.TypeOfLeg.get() == 1 ? Text("EvolutionSuccess") : Text("EvolutionFail"), Find<Popup_PetInfo>().Lbl_State.Text);

		Confirm("Popup_PetInfo", "Click_BtnUpCondition");
		Assert.Equal(4, pet.Condition.get());
		Assert.Equal(11000, GameData.user.Gold.get());

		OpenPet(1);
		Confirm("Popup_PetInfo", "Click_BtnPurchaseSkill");
		Assert.NotEqual(0, GameData.pets[1].Skill.get());
		Assert.Equal(1, GameData.pets[1].PurchaseSkillCount.get());
		Assert.Equal(14, GameData.user.Cash.get());

		GameData.pets[1].RateDamage += 0.2f;
		// The level-29 pets were fed 5 runes; clearing them resets EatRune and the rune damage
		// rate to 0.
		Confirm("Popup_PetInfo", "Click_ShitRune");
		Assert.Equal(0, GameData.pets[1].EatRune.get());
		Assert.Equal(0f, GameData.pets[1].GetRateRuneDamage());

		string code = GameData.pets[1].Code;
		string opened = Confirm("Popup_PetInfo", "Click_BtnVaporize");
		Assert.Equal(1, GameData.eventData.VaporizePetCount.get());
		Assert.Equal(-1, GameData.GetPetIndex(code));
		// The pet goes either way, but the outcome is random, so either the fail text or a
		// vaporize mail counted as 1 passes, with the output as the failure message.
		Assert.True(opened.Contains(Text("VaporizePetFail")) || PlayerPrefs.GetString("Mailbox").Contains(string.Format(Text("Mailbox_Message_Vaporize"), 1)), opened);

		code = GameData.pets[0].Code;
		OpenPet(0);
		Confirm("Popup_PetInfo", "Click_BtnRemove");
		Assert.Equal(-1, GameData.GetPetIndex(code));
		// Four pets minus the vaporized and the removed one leave two in the saved list.
		Assert.Equal(2, Saved("Pets").Count);
	}

	[Fact]
	public void PetInfoActionsRefused()
	{
		BootToMainMenu(() => { AddPet(0, 29); AddPet(0, 29); });
		OpenPet(0);
		// With two level-29 pets, vaporizing and removing are refused; a third pet and a daily
		// count of 5 then hit the daily limit, and 0 gold refuses condition up.
		Assert.Contains(Text("CanNotVaporizePetMaxLevelOfPet"), Run("click Popup_PetInfo Click_BtnVaporize"));
		Assert.Contains(Text("CanNotRemovePet"), Confirm("Popup_PetInfo", "Click_BtnRemove"));
		AddPet(0, 29);
		GameData.eventData.VaporizePetCount.set(5);
		Assert.Contains(Text("CanNotVaporizePetDaily"), Run("click Popup_PetInfo Click_BtnVaporize"));
		GameData.user.Gold.set(0);
		Assert.Contains(Text("WarnNotEnoughGold"), Run("click Popup_PetInfo Click_BtnUpCondition"));
		Assert.Equal(3, GameData.pets.Count);
	}

	[Fact]
	public void TwoPetsComposedIntoOneOfTheNextClass()
	{
		Pet main = null;
		BootToMainMenu(() => { GameData.user.Gold.set(10000); main = AddPet(0, 29); AddPet(0, 29); AddPet(1, 29); });
		string sub = GameData.pets[1].Code;
		OpenPet(0);
		// The compose popup lists one candidate and costs 4,990 gold, the drop from 10000 to 5010
		// checked after.
		Assert.Contains("[Popup_ComposePet] 1/1 | 4,990 | 999,999 | " + Mng_Text.GetPetName(0), Run("click Popup_PetInfo Click_BtnCompose"));
		Run("click Popup_ComposePet/Slot0/Btn_BG");
		// Two class-0 pets at max level give an 80% success rate.
		Assert.Equal(string.Format(Text("SuccessRateComposePet"), "80"), Find<Popup_ComposePet>().Lbl_SuccessRate.Text);
		Run("click Popup_ComposePet Click_BtnCompose0");
		// Seeding just before the OK fixes the success roll; the test expects seed 1 to succeed.
		UnityEngine.Random.seed = 1;
		Run("click MessageBox_OKCancel Click_BtnOK");
		// The main pet moves up to class 1, the sub pet is gone and the new head joins the
		// collection.
		Assert.Equal(1, AbilityData.GetPetClass(main.TypeOfHead));
		Assert.Equal(-1, GameData.GetPetIndex(sub));
		Assert.Equal(5010, GameData.user.Gold.get());
		Assert.True(GameData.IsExistPetInCollect(main.TypeOfHead));
		// The success box appears only after the six-second composition show, and the compose
		// popup is then closed.
		Assert.Contains("[MessageBox_OK] " + Text("ComposePetSuccess"), Run("wait 6"));
		Assert.Null(Find<Popup_ComposePet>());
		Assert.Equal(Mng_Text.GetPetName(main.TypeOfHead), Find<Popup_PetInfo>().Lbl_Name.Text);
	}

	[Fact]
	public void PetCompositionRulesChecked()
	{
		BootToMainMenu(() => { AddPet(0, 28); AddPet(0, 29); AddPet(0, 29); AddPet(164, 29); AddPet(164, 29); });
		OpenPet(0);
		// Pet 0 is level 28, one short of the level compose needs.
		Assert.Contains(Text("NeedToMaxLevelForCompose"), Run("click Popup_PetInfo Click_BtnCompose"));
		// Equipping pets[2] makes it the candidate that must be refused as equipped once selected.
		GameData.SetSelectedPetCode(0, GameData.pets[2].Code);
		OpenPet(1);
		Run("click Popup_PetInfo Click_BtnCompose");
		// Composing with nothing selected is refused first.
		Assert.Contains(Text("SelectOtherPetForCompose"), Run("click Popup_ComposePet Click_BtnCompose0"));
		Run("click Popup_ComposePet/Slot0/Btn_BG");
		Assert.Contains(Text("CanNotComposeEquipedPet"), Run("click Popup_ComposePet Click_BtnCompose0"));
		Run("click Popup_ComposePet Click_BtnClose");
		OpenPet(3);
		Run("click Popup_PetInfo Click_BtnCompose");
		Run("click Popup_ComposePet/Slot0/Btn_BG");
		// Head 164 pets are at the top class and can't be picked; all five pets remain.
		Assert.Contains(Text("CanNotSelectMaxClassPet"), Run("click Popup_ComposePet Click_BtnCompose0"));
		Assert.Equal(5, GameData.pets.Count);
	}

	[Fact]
	public void CollectionBookShowsTheOwnedHeads()
	{
		BootToMainMenu(() => { AddPet(3, 0); GameData.AddCollectPet(3); });
		Run("click Mng_Popup Click_BtnIllustratedBook");
		Run("wait 0.5");
		Popup_IllustratedBook book = Find<Popup_IllustratedBook>();
		// 165 heads in the book, with the one owned and collected pet counted.
		Assert.Equal(string.Format(Text("IllustratedBookPetCount"), "165", "1", "1"), book.Lbl_PetCount.Text);
		// Heads not collected are drawn black; slot 3 holds the collected head 3.
		Assert.Equal(Color.black, book.Slots[2].PS_Texture.Color);
		Assert.NotEqual(Color.black, book.Slots[3].PS_Texture.Color);
		Run("click Popup_IllustratedBook/Slot3/Btn_BG");
		Assert.Equal(Mng_Text.GetPetName(3), book.Lbl_Name.Text);
		// The number shown is the head index plus one.
		Assert.Equal(Mng_Text.CombineString(Text("Number"), "4"), book.Lbl_Number.Text);
	}
}
