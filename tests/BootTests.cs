/*
 * Drives the game from scene 0 through GameTest's host helpers and checks three boot paths: a
 * returning player's saved data surviving a full restart into the main menu, the provision popup
 * holding login back until both of its toggles are agreed, and a stopped server ending in the
 * reconnect message and a quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void ReturningPlayerReachesMainMenuWithWallet()
	{
		BootToMainMenu(() =>
		{
			GameData.user.Gold.set(1234);
			Pet pet = new Pet();
			pet.Code = "P1";
			pet.TypeOfHead = 17;
			pet.Level.set(3);
			GameData.pets.Add(pet);
			GameData.weapons.Add(new Weapon(4));
			GameData.runes.Add(new Rune("R1", 2, 1, 5));
			GameData.AddGift((int)GiftType.Cash, 7, "Center", "hello", 30, string.Empty, string.Empty);
		});
		// Save writes the prefs, which now hold the saved game, to this test's file; Reset drops
		// the in-memory prefs and every scene object, and ResetGameData clears the statics, so the
		// boot below must read each value back from that file, as a relaunch would.
		PlayerPrefs.Save();
		StandIn.Reset();
		ResetGameData();

		StandIn.LoadScene(0);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 2 && Find<Mng_MainUI>() != null, 30), Output.ToString());
		StandIn.RunSeconds(2);
		// Tutorial 6 was set by BootToMainMenu before saving, so seeing 6 again shows it was
		// loaded and not reset to a new player's 0.
		Assert.Equal(new[] { 1234, 6 }, new[] { GameData.user.Gold.get(), GameData.user.Tutorial });
		// The gold label uses a thousands separator, so 1234 is shown as 1,234.
		Assert.Contains("Lbl_Gold: 1,234", Run("show"));
		Pet loaded = GameData.pets.Single(p => p.Code == "P1");
		Assert.Equal(new[] { 17, 3 }, new[] { loaded.TypeOfHead, loaded.Level.get() });
		// Only type 4 was added in the edit; the type 0 weapon ahead of it was already there from
		// the first boot.
		Assert.Equal(new[] { 0, 4 }, GameData.weapons.Select(w => w.Type));
		Assert.Equal(5, GameData.runes.Single(r => r.Code == "R1").Level.get());
		Assert.Contains(GameData.GetGifts(), g => g.Type == (int)GiftType.Cash && g.Count == 7 && g.Message == "hello");
	}

	[Fact]
	public void ProvisionHoldsLoginUntilBothAgreed()
	{
		StandIn.LoadScene(0);
		Assert.True(StandIn.RunUntil(() => Find<MessageBox_Provision>() != null, 30));
		Run("click TBtn_AgreeProvision");
		// With only the first toggle agreed, the host reports that Btn_OK takes no tap.
		Assert.Contains("takes no tap", Run("click Btn_OK"));
		// Calling the popup's handler directly, past the button, must still not let login go on,
		// as the checks after 3 seconds show.
		Run("click MessageBox_Provision Click_BtnOK");
		Run("wait 3");
		// Provision is still 0 and the server has recorded no LastCheckDay entry, so no login
		// reached it, and the popup stays up.
		Assert.Equal(0, PlayerPrefs.GetInt("Provision", 0));
		Assert.Empty(Server.LastCheckDay);
		Assert.NotNull(Find<MessageBox_Provision>());

		Run("click TBtn_AgreeGetInformation");
		Run("click Btn_OK");
		// Once both toggles are agreed, the same click stores Provision as 1 and the boot moves on
		// to the tutorial.
		Assert.Equal(1, PlayerPrefs.GetInt("Provision", 0));
		Assert.True(StandIn.RunUntil(() => Find<Mng_Tutorial>() != null, 30));
		// The login that follows leaves the server's LastCheckDay holding the key "none".
		Assert.True(Server.LastCheckDay.ContainsKey("none"));
	}

	[Fact]
	public void ServerDownShowsReconnectMessage()
	{
		// The server is stopped before the boot, and Provision is preset to 1 so the provision
		// popup is not in the way.
		Server.Stop();
		PlayerPrefs.SetInt("Provision", 1);
		StandIn.LoadScene(0);
		string output = Run("wait 20");
		// Within 20 seconds the failed connection must show an OK box with the localized
		// Error_Reconnect text, and confirming it makes the host print the quit marker.
		Assert.Contains("[MessageBox_OK] " + Localization.instance.Get("Error_Reconnect"), output);
		Assert.Contains("== quit ==", Run("click MessageBox_OK Click_BtnOK"));
	}
}
