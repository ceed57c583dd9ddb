using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void ReturningPlayerReachesMainMenuWithWallet()
	{
		BootToMainMenu(() => GameData.user.Gold.set(1234));
		PlayerPrefs.Save();
		StandIn.Reset();
		ResetGameData();

		StandIn.LoadScene(0);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 2 && Find<Mng_MainUI>() != null, 30), Output.ToString());
		StandIn.RunSeconds(2);
		Assert.Equal(1234, GameData.user.Gold.get());
		Assert.Contains("Lbl_Gold: 1,234", Run("show"));
	}

	[Fact]
	public void ProvisionHoldsLoginUntilBothAgreed()
	{
		StandIn.LoadScene(0);
		Assert.True(StandIn.RunUntil(() => Find<MessageBox_Provision>() != null, 30));
		Run("click TBtn_AgreeProvision");
		Assert.Contains("takes no tap", Run("click Btn_OK"));
		Run("click MessageBox_Provision Click_BtnOK");
		Run("wait 3");
		Assert.Equal(0, PlayerPrefs.GetInt("Provision", 0));
		Assert.Empty(Server.LastCheckDay);
		Assert.NotNull(Find<MessageBox_Provision>());

		Run("click TBtn_AgreeGetInformation");
		Run("click Btn_OK");
		Assert.Equal(1, PlayerPrefs.GetInt("Provision", 0));
		Assert.True(StandIn.RunUntil(() => Find<Mng_Tutorial>() != null, 30));
		Assert.True(Server.LastCheckDay.ContainsKey("none"));
	}

	// SetInitialData's own save is skipped at boot (SuccessLoadGameData is set after it): the new game is first saved
	// when the character is chosen, and a new game started again until then is the same new game.
	[Fact]
	public void NewPlayerReachesTutorialAndSavesWalletWithCharacter()
	{
		BootNewPlayer();
		Assert.Equal(new[] { 5000, 10, 6 }, new[] { GameData.user.Gold.get(), GameData.user.Cash.get(), GameData.user.Coin.get() });
		Assert.Equal(string.Empty, PlayerPrefs.GetString("GameData", string.Empty));
		for(int i = 0; i < 5; i++)
			Run("click Mng_Tutorial Click_BtnNext");
		Run("click Popup_SelectCharacter Click_BtnConfirm");
		Assert.Contains("== scene 2_MainMenu ==", Run("click MessageBox_OKCancel Click_BtnOK") + Run("wait 2"));

		GameData.user.Gold.set(0);
		GameData.LoadGameData(PlayerPrefs.GetString("GameData"));
		Assert.Equal(new[] { 5000, 10, 6, 1 }, new[] { GameData.user.Gold.get(), GameData.user.Cash.get(), GameData.user.Coin.get(), GameData.user.Tutorial });
	}

	[Fact]
	public void ServerDownShowsReconnectMessage()
	{
		Server.Stop();
		PlayerPrefs.SetInt("Provision", 1);
		StandIn.LoadScene(0);
		string output = Run("wait 20");
		Assert.Contains("[MessageBox_OK] " + Localization.instance.Get("Error_Reconnect"), output);
		Assert.Contains("== quit ==", Run("click MessageBox_OK Click_BtnOK"));
	}
}
