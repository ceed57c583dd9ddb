using UnityEngine;

// The tutorial of a new player (MessageBox/Mng_Tutorial, opened by Mng_MessageBox.ShowTutorial(step)).
// A step shows its texts ("Tutorial<step>_<n>", voice "Audio/Voice/Tutorial/<step>/<n>") one tap (Click_BtnNext) at a time,
// then does its part and moves GameData.user.Tutorial on:
// 0 title: the intro -> Popup_SelectCharacter (its confirm sets 1)
// 1 main menu: buy the first pet -> 2 (Popup_GetPet shows step 2 when the pet is bought)
// 2 main menu: the pet is equipped, the first stage starts -> 3
// 3 play (only the player and one enemy): fire -> 4
// 4 play: the match starts -> 5
// 5 main menu: the end -> 6 (finished)
public class Mng_Tutorial : MonoBehaviour
{
	public SpriteText Lbl_Text;

	static readonly int[] CountOfTexts = new int[] { 5, 1, 2, 2, 2, 1 };

	private int Step;
	private int TextIndex;

	public void InitTutorial(int step)
	{
		// step 2 needs a pet: a player who has one (tutorial played again) skips buying, one who has none buys it first
		if(step == 1 && GameData.pets.Count > 0)
			step = 2;
		else if(step == 2 && GameData.pets.Count == 0)
			step = 1;

		Step = step;
		TextIndex = 0;
		GameData.user.Tutorial = step;

		if(Step == 3 || Step == 4)
		{
			Mng_Control controller = FindObjectOfType(typeof(Mng_Control)) as Mng_Control;
			if(controller != null)
				controller.GameStart();
		}

		ShowText();
	}

	public void Click_BtnNext()
	{
		TextIndex++;
		if(TextIndex < CountOfTexts[Step])
			ShowText();
		else
			FinishStep();
	}

	void ShowText()
	{
		Lbl_Text.Text = Localization.instance.Get(Mng_Text.CombineString("Tutorial", Step.ToString(), "_" + TextIndex.ToString()));
		FrequentFunction.PlayOneShotAudio(string.Format("Audio/Voice/Tutorial/{0}/{1}", Step, TextIndex));
	}

	void FinishStep()
	{
		switch(Step)
		{
		case 0:
			Instantiate(Resources.Load("Prefabs/MainMenu/Popup_SelectCharacter", typeof(Popup_SelectCharacter)), Vector3.zero, Quaternion.identity);
			break;

		case 1:
			SetTutorial(2);
			Mng_Popup.instance.Click_BtnPets();
			break;

		case 2:
			SetTutorial(3);
			StartFirstStage();
			break;

		case 3:
			Mng_Control controller = FindObjectOfType(typeof(Mng_Control)) as Mng_Control;
			if(controller != null)
				controller.TutoFire();
			SetTutorial(4);
			InitTutorial(4);
			return;

		case 4:
			SetTutorial(5);
			GameManager gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
			if(gameManager != null)
				gameManager.StartGame();
			break;

		case 5:
			SetTutorial(6);
			break;
		}

		Destroy(gameObject);
	}

	void StartFirstStage()
	{
		if(GameData.GetPetIndex(GameData.GetSelectedPetCode(0)) < 0 && GameData.pets.Count > 0)
			GameData.SetSelectedPetCode(0, GameData.pets[0].Code);

		Mng_Popup.instance.HidePopup();

		PlayerPrefs.SetInt("StageIndex", 0);
		PlayerPrefs.SetInt("MissionIndex", 0);
		GameData.OnRankGame = false;
		GameData.opponentInfo = GameData.GetComputer(0, 0);
		GameData.SRankType = GameData.GetMissionType(0);

		if(Mng_MainUI.instance.IsEnoughCoin())
			Mng_MainUI.instance.GameStart();
	}

	void SetTutorial(int step)
	{
		GameData.user.Tutorial = step;
		GameData.SaveGameData();
	}
}
