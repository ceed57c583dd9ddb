/*
 * Tower dialog: while open it hides the main top deck and shows either a waiting text or the next
 * tower number. Going on checks login, stage progress and a 100000 cap, then asks for
 * confirmation. The confirmed GoToNextTower stores stage and mission indexes, builds a computer
 * opponent and starts the game.
 */
using UnityEngine;

public class MessageBox_Tower : MonoBehaviour
{
	public SpriteText Lbl_MyTowerCount;

	void Start()
	{
		Mng_MainUI.instance.GO_TopDeck.SetActive(false);
		RenewMyScore();
	}

	void RenewMyScore()
	{
		// The tower opens only once the user level exceeds GetMaxStage() - 1; with a max stage of
		// 10, level 9 still waits. The shown number is TowerCount + 1, so a count of 0 shows tower
		// 1.
		if( GameData.user.GetLevel() <= VC_Function.GetMaxStage() - 1)
		{
			Lbl_MyTowerCount.Text = Localization.instance.Get("WaitTower");
		}
		else
		{
			Lbl_MyTowerCount.Text = string.Format(Localization.instance.Get("TowerCount"), (GameData.user.TowerCount.get() + 1).ToString("N0"));
		}
	}

	void  Click_BtnGoToTower()
	{
		if( Manager_Facebook.instance.IsLogIn() == false)
		{
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("CanNotPlayRankGameWithoutID"), Mng_MainUI.instance.gameObject, "LoginFacebook");
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			return;
		}
		else if( GameData.user.GetLevel() <= VC_Function.GetMaxStage() - 1)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotTower"));
			return;
		}
		else if( GameData.user.TowerCount.get() < 100000)
		{
			string Message = string.Format(Localization.instance.Get("QGoToNextTower"), (GameData.user.TowerCount.get() + 1).ToString("N0"));
			Mng_MessageBox.instance.CreateMessageBox_OKCancel(Message, gameObject, "GoToNextTower");
		}
		else
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("EndTower"));
		}
	}

	void GoToNextTower()
	{
		if( Mng_MainUI.instance.IsEnoughCoin())
		{
			int StageIndex = VC_Function.GetMaxStage();
			// The mission index is the raw TowerCount, one less than the tower number shown to the
			// player.
			int MissionIndex = GameData.user.TowerCount.get();

			PlayerPrefs.SetInt("StageIndex", StageIndex);
			PlayerPrefs.SetInt("MissionIndex", MissionIndex);
			GameData.opponentInfo = GameData.GetComputer(StageIndex, MissionIndex);

			GameData.SRankType = SpecialRankType.Normal;
			Mng_MainUI.instance.GameStart();
		}
	}

	void  Click_BtnClose()
	{
		Mng_MainUI.instance.GO_TopDeck.SetActive(true);
		Destroy( gameObject);
	}
}
