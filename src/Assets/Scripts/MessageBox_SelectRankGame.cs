/*
 * Chooser between normal and special ranked play: normal hands off to the main UI's rank-game
 * setup, while special needs league 3 or higher and opens a fresh special-rank dialog from
 * Resources.
 */
using UnityEngine;

public class MessageBox_SelectRankGame : MonoBehaviour
{
	void  Click_BtnRankGame()
	{
		Manager_Flurry.Instance.LogEvent("Click_MultiGame_Normal");
		Mng_MainUI.instance.ReadyToRankGame();
		Click_BtnClose();
	}

	void  Click_BtnSpecialRank()
	{
		Manager_Flurry.Instance.LogEvent("Click_MultiGame_Special");
		if( GameData.user.League.get() < 3)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotEnterSpecialRank"));
			return;
		}

		ShowPopupSpecialRank();
	}

	void ShowPopupSpecialRank()
	{
		MessageBox_SpecialRank SRank = FindObjectOfType(typeof(MessageBox_SpecialRank)) as MessageBox_SpecialRank;
		if( SRank != null)
		{
			// Any open special-rank dialog is destroyed first, so only the new one remains after
			// this frame.
			Destroy( SRank.gameObject);
		}
		Instantiate( Resources.Load("MessageBox/MessageBox_SpecialRank"));

		Click_BtnClose();
	}

	void  Click_BtnClose()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Destroy( gameObject);
	}
}
