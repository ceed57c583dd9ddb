/*
 * Runs the pet race with the Server clock fixed to an hour of today. Boot sets that clock before
 * booting, so the race-hour checks see it from the start, and can put a head-3 pet in slot 0.
 * EnterRace confirms the race box. RaceToEnd seeds the random generator, waits out one race and
 * closes its end box back to the main menu.
 */
using System;
using UnityEngine;
using Xunit;

// The pet race (Mng_Popup.Show_PopupRace -> GoToRace -> 4_Race), with the server's clock at a chosen hour.
public class RaceTests : GameTest
{
	void Boot(double hour, bool withPet)
	{
		Server.ServerTime = DateTime.Today.AddHours(hour);
		BootToMainMenu(() => { if(withPet) SelectNewPet(3, 0); });
	}

	string EnterRace()
	{
		Run("click Mng_Popup Show_PopupRace");
		return Run("click MessageBox_OKCancel Click_BtnOK") + Run("wait 1");
	}

	// one race from the QRace box to its end; what the end box said
	string RaceToEnd(int seed)
	{
		UnityEngine.Random.seed = seed;
		Assert.Contains("== scene 4_Race ==", EnterRace());
		Assert.Contains("Get ready!", Run("show RaceManager"));
		// The race is over when OnRace is false and the first racer is moving, with up to 70
		// seconds allowed.
		Assert.True(StandIn.RunUntil(() => !Find<RaceManager>().OnRace && Find<RaceManager>().racer[0].MovingSpeed > 0f, 70));
		string end = Run("wait 1");
		Assert.Contains("Lbl_Distance: 0 m to go", Run("show RaceManager"));
		// A win ends in a mailbox box, anything else in a plain OK box.
		Run(end.Contains("MessageBox_GoToMailbox") ? "click MessageBox_GoToMailbox Click_BtnOK" : "click MessageBox_OK Click_BtnOK");
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 2 && Find<Mng_MainUI>() != null, 10));
		return end;
	}

	[Fact]
	public void RaceGivesTheGiftOnlyOnAWinAndAThirdRaceInAWindowIsRefused()
	{
		Boot(12.5, true);
		int gifts = GameData.GetGifts().Length;

		// Seed 0 wins and seed 2 loses; only the win adds a one-gem cash gift from Pet Race.
		Assert.Contains("You won the race!", RaceToEnd(0));
		Gift[] mailbox = GameData.GetGifts();
		Assert.Equal(gifts + 1, mailbox.Length);
		Assert.Contains(mailbox, g => g.Sender == "Pet Race" && g.Type == (int)GiftType.Cash && g.Count == 1);

		Assert.Contains("Better luck next time!", RaceToEnd(2));
		Assert.Equal(gifts + 1, GameData.GetGifts().Length);
		Assert.Equal(2, GameData.eventData.LastRaceType.Get());
		Assert.Equal(2, GameData.eventData.RaceCount.Get());

		// At 12:30 two races fill the window, so a third is refused in scene 2 and not counted.
		Assert.Contains("The next race opens at 17:00.", EnterRace());
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, GameData.eventData.RaceCount.Get());
	}

	[Fact]
	public void RaceNeedsAPetAndTheRaceHours()
	{
		Boot(10, false);
		Assert.Contains("Put a pet in your team to race.", EnterRace());
		SelectNewPet(3, 0);
		Assert.Contains("Races open at 7:00-9:00", EnterRace());
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(0, GameData.eventData.RaceCount.Get());
	}
}
