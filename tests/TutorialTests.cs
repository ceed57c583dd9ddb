// The tutorial of a new player (Mng_Tutorial steps 0-5), the character choice and the short tutorial.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts either a new player with BootNewPlayer or an existing one with BootToMainMenu,
/// taps through the tutorial with Next, and checks GameData.user.Tutorial after each stage.
/// </summary>
public class TutorialTests : GameTest
{
	// taps the tutorial box on (the step's texts); returns what the host printed
	string Next(int taps)
	{
		// The output of every tap is joined, so a text printed by any of the taps can be asserted.
		string printed = string.Empty;
		for(int i = 0; i < taps; i++)
			printed += Run("click Mng_Tutorial Click_BtnNext");
		return printed;
	}

	string ChooseCharacter(int index)
	{
		Run("click Btn_Character" + index);
		Run("click Popup_SelectCharacter Click_BtnConfirm");
		// Returns only what the final confirmation printed, which includes the scene change in the
		// short tutorial.
		return Run("click MessageBox_OKCancel Click_BtnOK");
	}

	[Fact]
	public void NewPlayerIsLedThroughTheTutorialToTheMainMenu()
	{
		BootNewPlayer();
		// A new player starts with 5000 gold, 10 cash and 6 coins, and nothing is saved yet.
		Assert.Equal(new[] { 5000, 10, 6 }, new[] { GameData.user.Gold.get(), GameData.user.Cash.get(), GameData.user.Coin.get() });
		Assert.Equal(string.Empty, PlayerPrefs.GetString("GameData", string.Empty));
		Assert.Contains(Localization.instance.Get("CharacterName0"), Next(5));
		Run("click Btn_Character3");
		Assert.Contains(Localization.instance.Get("CharacterExplanation3"), Run("show Popup_SelectCharacter"));
		ChooseCharacter(3);
		// SetInitialData's own save is skipped at boot (SuccessLoadGameData is set after it): the new game is first saved with the character
		GameData.user.Gold.set(0);
		GameData.LoadGameData(PlayerPrefs.GetString("GameData"));
		Assert.Equal(new[] { 5000, 10, 6, 1, 3 }, new[] { GameData.user.Gold.get(), GameData.user.Cash.get(), GameData.user.Coin.get(), GameData.user.Tutorial, GameData.user.CharacterIndex });
		Assert.True(StandIn.RunUntil(() => Find<Mng_Tutorial>() != null && Application.loadedLevel == 2, 10), Output.ToString());

		Next(1);
		Assert.Equal(2, GameData.user.Tutorial);
		Run("click Popup_Pets Click_BtnPurchase0");
		// The pet popup is closed only once its touch label shows.
		Assert.True(StandIn.RunUntil(() => Find<Popup_GetPet>() != null && !Find<Popup_GetPet>().Lbl_TouchAnyScreen.IsHidden(), 15));
		Assert.Contains(Localization.instance.Get("Tutorial2_0"), Run("click Popup_GetPet Click_BtnClose"));
		Next(2);
		// Two taps move into the battle scene (level 3) with one Player, waiting to start.
		Assert.True(StandIn.RunUntil(() => Find<Mng_Tutorial>() != null && Application.loadedLevel == 3, 10), Output.ToString());
		Assert.Single(Object.FindObjectsOfType(typeof(Player)));
		Assert.Equal(GameState.WaitingStart, GameManager.gameState);

		AIEnemy ahead = null;
		// The enemy straight ahead is found by its position, and two taps must lower its HP.
		foreach(AIEnemy enemy in Object.FindObjectsOfType(typeof(AIEnemy)))
			if(enemy.transform.position == new Vector3(0.5f, 0f, 21f))
				ahead = enemy;
		float hp = ahead.GetCurrentHP();
		Next(2);
		Assert.True(ahead.GetCurrentHP() < hp);
		Assert.Contains(Localization.instance.Get("Tutorial4_0"), Run("show Mng_Tutorial"));
		Next(2);
		// Step 5 starts play, and the result popup must appear within 75 seconds.
		Assert.Equal(5, GameData.user.Tutorial);
		Assert.Equal(GameState.Play, GameManager.gameState);
		Assert.True(StandIn.RunUntil(() => Find<Popup_GameResult>() != null, 75));
		StandIn.RunSeconds(1.5f);
		Run("click Popup_GameResult Click_BtnOK");
		Assert.True(StandIn.RunUntil(() => Find<Mng_Tutorial>() != null && Application.loadedLevel == 2, 10), Output.ToString());
		Assert.Contains(Localization.instance.Get("Tutorial5_0"), Run("show Mng_Tutorial"));

		// The last tap finishes the tutorial at 6, with the bought pet selected and stage 1.
		Next(1);
		Assert.Equal(6, GameData.user.Tutorial);
		Assert.Equal(3, GameData.user.CharacterIndex);
		Assert.Single(GameData.pets);
		Assert.Equal(GameData.pets[0].Code, GameData.GetSelectedPetCode(0));
		Assert.Equal(1, GameData.user.Stage.get());
	}

	[Fact]
	public void ShortTutorialGivesThePetAndGold()
	{
		BootNewPlayer();
		// The short tutorial skips the steps: choosing a character goes straight to the main menu
		// with 10000 gold and a class 0 pet selected.
		Run("click Mng_Title StartTutorialShort");
		Assert.Contains("== scene 2_MainMenu ==", ChooseCharacter(1) + Run("wait 1"));
		Assert.Equal(6, GameData.user.Tutorial);
		Assert.Equal(1, GameData.user.CharacterIndex);
		Assert.Equal(10000, GameData.user.Gold.get());
		Assert.Single(GameData.pets);
		Assert.Equal(0, (int)AbilityData.GetPetClass(GameData.pets[0].TypeOfHead));
		Assert.Equal(GameData.pets[0].Code, GameData.GetSelectedPetCode(0));
	}

	[Fact]
	public void SettingReplaysTheTutorial()
	{
		BootToMainMenu(() =>
		{
			Pet pet = new Pet();
			pet.Code = GameData.GetSpecialCode("P", pet.TypeOfHead, 0);
			GameData.PurchasePet(pet, 0, 0);
		});
		Run("click Mng_Popup Show_PopupSetting");
		// Replaying from the settings restarts at step 2's text; two taps reach step 3 and the
		// battle scene.
		Assert.Contains(Localization.instance.Get("Tutorial2_0"), Run("click Popup_Setting Click_OnTutorial"));
		Next(2);
		Assert.Equal(3, GameData.user.Tutorial);
		Assert.True(StandIn.RunUntil(() => Find<Mng_Tutorial>() != null && Application.loadedLevel == 3, 10), Output.ToString());
	}
}
