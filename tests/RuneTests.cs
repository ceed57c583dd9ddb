// The runes of the main menu (buy, equip and slots, compose, feed to a pet, remove), driven through the host's
// 2_MainMenu builder and commands (PetRuneTest: PetTests.cs).
using System.Collections;
using UnityEngine;
using Xunit;

public class RuneTests : PetRuneTest
{
	// rune `index` of the rune list opened in Popup_RuneInfo
	string OpenRune(int index)
	{
		// The four outputs are joined in order, so a caller can assert on text from any step; the
		// slot is tapped only after the list has had half a second to open.
		return Run("click Mng_Popup Click_BtnRunes") + Run("wait 0.5") + Run("click Popup_Runes/Slot" + index + "/Btn_BG") + Run("wait 0.5");
	}

	/// <summary>
	/// Boot leaves 5000 gold, so the gold rune costs 1750: 5000 − 1750 = 3250, and the next test's
	/// 1749 gold is one short of it.
	/// </summary>
	[Fact]
	public void RuneBoughtWithGoldAndCash()
	{
		BootToMainMenu();
		Run("click Mng_Popup Click_BtnRunes");
		Run("wait 0.5");
		Assert.Contains("[Popup_GetRune]", Run("click Popup_Runes Click_BtnPurchase0"));
		Rune rune = GameData.runes[0];
		// A gold rune lands in class 0 or 1 (InRange includes both ends); the cash rune below
		// lands in class 1 to 3.
		Assert.InRange(rune.Class.get(), 0, 1);
		Assert.Equal(3250, GameData.user.Gold.get());
		// The saved game in PlayerPrefs already holds the new rune's code right after the click.
		Assert.Equal(rune.Code, (string)((Hashtable)Saved("Runes")[0])["Code"]);
		// The rune's class name is printed on Popup_GetRune only after the seven-second reveal.
		Assert.Contains(Mng_Text.GetRuneName(rune.Class.get()), Run("wait 7") + Run("show Popup_GetRune"));
		Run("click Popup_GetRune Click_BtnClose");
		Run("wait 0.5");
		Assert.Null(Find<Popup_GetRune>());
		// Once the popup is closed, slot 0 of the rune list shows the bought rune's class name.
		Assert.Equal(Mng_Text.GetRuneName(rune.Class.get()), Find<Popup_Runes>().Slots[0].Lbl_Name.Text);

		Run("click Popup_Runes Click_BtnPurchase1");
		Assert.InRange(GameData.runes[1].Class.get(), 1, 3);
		Assert.Equal(3, GameData.user.Cash.get());
		// The cash purchase leaves 3 cash, and both runes are in the saved game.
		Assert.Equal(2, Saved("Runes").Count);
	}

	[Fact]
	public void RunePurchaseRefused()
	{
		// With the server's client version at 1, the runes button leaves popupRunes inactive;
		// raising AManager's Version to 2 lets it open.
		Server.ClientVersion = 1;
		BootToMainMenu(() => GameData.user.Cash.set(6));
		Run("click Mng_Popup Click_BtnRunes");
		Assert.False(Find<Mng_Popup>().popupRunes.gameObject.activeSelf);
		AManager.instance.Version.set(2);
		Run("click Mng_Popup Click_BtnRunes");
		Run("wait 0.5");
		// 6 cash is not enough for the cash rune, and 1749 gold is one short of the gold rune's
		// 1750.
		Assert.Contains(Text("WarnNotEnoughCash"), Run("click Popup_Runes Click_BtnPurchase1"));
		GameData.user.Gold.set(1749);
		Assert.Contains(Text("WarnNotEnoughGold"), Run("click Popup_Runes Click_BtnPurchase0"));
		// With 30 runes held, a gold purchase shows FullRunes and neither adds a rune nor takes
		// any of the 5000 gold.
		for(int i = 0; i < 30; i++)
			AddRune(0);
		GameData.user.Gold.set(5000);
		Assert.Contains("[MessageBox_OK] " + Text("FullRunes"), Run("click Popup_Runes Click_BtnPurchase0"));
		Assert.Equal(30, GameData.runes.Count);
		Assert.Equal(5000, GameData.user.Gold.get());
	}

	[Fact]
	public void RunesEquippedInThreeSlotsAddGunDamage()
	{
		// Slot 0 is free, slot 1 costs 10 cash and slot 2 costs 20, so 40 − 10 − 20 = 10 cash
		// remains.
		BootToMainMenu(() => { GameData.user.Cash.set(40); AddRune(0); AddRune(1); AddRune(0); });
		OpenRune(0);
		Run("click Popup_RuneInfo Click_BtnSlot0");
		Assert.Equal(GameData.runes[0].Code, GameData.GetSelectedRuneCode(0));
		OpenRune(1);
		// The first click only buys the slot (RuneSlot becomes 1); a second click of the same
		// button equips the rune.
		Assert.Contains(string.Format(Text("PurchaseRuneSlot"), "10"), Confirm("Popup_RuneInfo", "Click_BtnSlot1"));
		Assert.Equal(1, GameData.user.RuneSlot.get());
		Assert.Equal(30, GameData.user.Cash.get());
		Run("click Popup_RuneInfo Click_BtnSlot1");
		Assert.Equal(GameData.runes[1].Code, GameData.GetSelectedRuneCode(1));
		OpenRune(2);
		Assert.Contains(string.Format(Text("PurchaseRuneSlot"), "20"), Confirm("Popup_RuneInfo", "Click_BtnSlot2"));
		Run("click Popup_RuneInfo Click_BtnSlot2");
		Assert.Equal(GameData.runes[2].Code, GameData.GetSelectedRuneCode(2));
		Assert.Equal(10, GameData.user.Cash.get());
		// The three equipped runes give 26 on the runes popup, and the weapons popup shows the
		// same 26 with two decimals as bonus damage.
		Assert.Equal(string.Format(Text("RuneDamage"), "26"), Find<Popup_Runes>().Lbl_Abilities.Text);
		Run("click Mng_Popup Click_BtnWeapons");
		Run("wait 0.5");
		Assert.Equal(string.Format(Text("BonusPoint"), 26f.ToString("N2")), Find<Popup_Weapons>().Lbl_BonusDamage.Text);
	}

	[Fact]
	public void TwoRunesComposedIntoOneOfTheNextClass()
	{
		// Composing costs the "1,990" the popup shows, so 3000 − 1990 = 1010 gold is left.
		BootToMainMenu(() => { GameData.user.Gold.set(3000); AddRune(0); AddRune(1); AddRune(0); });
		string other = GameData.runes[2].Code;
		OpenRune(0);
		Assert.Contains("[Popup_ComposeRune] 1/1 | 1,990 | 999,999", Run("click Popup_RuneInfo Compose"));
		// Without a second rune chosen, composing is refused with SelectOtherPetForRune.
		Assert.Contains(Text("SelectOtherPetForRune"), Run("click Popup_ComposeRune Click_BtnCompose0"));
		// Slot 0 of the compose list is the rune whose code is kept in other: that code is gone
		// afterwards, while rune 0 moves from class 0 to class 1.
		Run("click Popup_ComposeRune/Slot0/Btn_BG");
		Confirm("Popup_ComposeRune", "Click_BtnCompose0");
		Assert.Equal(1, GameData.runes[0].Class.get());
		Assert.Equal(-1, GameData.GetRuneIndex(other));
		Assert.Equal(1010, GameData.user.Gold.get());
		Assert.Equal(2, Saved("Runes").Count);
		// The success box and the new class name on Popup_RuneInfo appear only after five seconds.
		Assert.Contains("[MessageBox_OK] " + Text("ComposePetSuccess"), Run("wait 5"));
		Assert.Equal(Mng_Text.GetRuneName(1), Find<Popup_RuneInfo>().Lbl_Name.Text);
	}

	[Fact]
	public void RuneCompositionRefused()
	{
		// Rune 1 is equipped in slot 0 and is then picked as the second rune, so composing is
		// refused.
		BootToMainMenu(() => { AddRune(0); AddRune(0); });
		GameData.SetSelectedRuneCode(0, GameData.runes[1].Code);
		OpenRune(0);
		Run("click Popup_RuneInfo Compose");
		Run("click Popup_ComposeRune/Slot0/Btn_BG");
		Assert.Contains(Text("CanNotComposeEquipedRune"), Run("click Popup_ComposeRune Click_BtnCompose0"));
		Run("click Popup_ComposeRune Click_BtnClose");
		// With AManager's Version at 5, the compose button opens no popup, and both runes are
		// kept.
		AManager.instance.Version.set(5);
		Run("click Popup_RuneInfo Compose");
		Assert.Null(Find<Popup_ComposeRune>());
		Assert.Equal(2, GameData.runes.Count);
	}

	[Fact]
	public void RuneFedToAPetRaisesItsDamage()
	{
		Pet pet = null;
		// Rune 0 is equipped and rune 1 is not; the eat popup lists them in that order, as its two
		// messages below show.
		BootToMainMenu(() => { pet = AddPet(0, 29); AddRune(0); AddRune(1); });
		string eaten = GameData.runes[1].Code;
		GameData.SetSelectedRuneCode(0, GameData.runes[0].Code);
		OpenPet(0);
		Run("click Popup_PetInfo Click_BtnEatRune");
		Assert.Contains(Text("NeedToSelectRune"), Run("click Popup_EatRune Click_BtnEatRune"));
		Run("click Popup_EatRune/Slot0/Btn_BG");
		Assert.Contains(Text("NeedToUnequipRune"), Run("click Popup_EatRune Click_BtnEatRune"));
		Run("click Popup_EatRune/Slot1/Btn_BG");
		Confirm("Popup_EatRune", "Click_BtnEatRune");
		Assert.Equal(-1, GameData.GetRuneIndex(eaten));
		// After one rune is eaten, EatRune is 1, the damage rate matches AbilityData to four
		// decimals, and the remaining count reads 4.
		Assert.Equal(1, pet.EatRune.get());
		Assert.Equal(AbilityData.GetEatRuneDamageRate(1, 2), pet.GetRateRuneDamage(), 4);
		Assert.Null(Find<Popup_EatRune>());
		Assert.Equal(string.Format(Text("RemainEatRune"), "4"), Find<Popup_PetInfo>().Lbl_RemainEatRune.Text);
		Assert.NotEqual(string.Empty, Find<Popup_PetInfo>().Lbl_RuneDamage.Text);
		// With Version at 2, the eat button on Popup_PetInfo opens no popup.
		AManager.instance.Version.set(2);
		Run("click Popup_PetInfo Click_BtnEatRune");
		Assert.Null(Find<Popup_EatRune>());
	}

	[Fact]
	public void RuneRemovedWhileFourOrMoreAreKept()
	{
		// Four runes allow one removal; with three left, the next removal shows CanNotRemoveRune
		// and all three are kept.
		BootToMainMenu(() => { for(int i = 0; i < 4; i++) AddRune(0); });
		string code = GameData.runes[3].Code;
		OpenRune(3);
		Confirm("Popup_RuneInfo", "Click_BtnRemove");
		Assert.Equal(-1, GameData.GetRuneIndex(code));
		Assert.Equal(3, Saved("Runes").Count);
		OpenRune(0);
		Assert.Contains("[MessageBox_OK] " + Text("CanNotRemoveRune"), Confirm("Popup_RuneInfo", "Click_BtnRemove"));
		Assert.Equal(3, GameData.runes.Count);
	}
}
