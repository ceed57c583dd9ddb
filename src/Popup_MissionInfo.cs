/*
 * Shows the computer opponent for the stage and mission indexes saved in PlayerPrefs, and starts
 * the game against it. Renew stores the opponent in GameData.opponentInfo for the preview, or
 * shows an error and closes the popup.
 */
using UnityEngine;

public class		Popup_MissionInfo : PopupParent
{	
	public	UserPreview	userPreview;
	
	protected override void Show()
	{
	}

	protected override void Hide()
	{
		userPreview.Hide();
	}

	protected override void Renew()
	{
		RenewAll();
	}
	
	public void		RenewAll( )
	{
		int level = PlayerPrefs.GetInt("StageIndex", -1);
		int index = PlayerPrefs.GetInt("MissionIndex", -1);
		
		// Both keys default to -1, so if either is missing the popup takes the error path.
		if(level >= 0 && index >= 0 )
		{
			GameData.opponentInfo = GameData.GetComputer(level, index);
			userPreview.RenewUI(GameData.opponentInfo, false);
		}
		else
		{
			ClosePopup();
		}
	}
	
	#region UIEvent
	private void	Click_BtnGameStart()
	{
		// Without enough coin the popup only closes and no game starts.
		if(Mng_MainUI.instance.IsEnoughCoin() == true)
		{
			GameData.SRankType = GameData.GetMissionType(PlayerPrefs.GetInt("MissionIndex", -1));

			Mng_MainUI.instance.GameStart();
		}
		else
		{
			Mng_Popup.instance.HidePopup();
		}
	}
	
	private void	ClosePopup()
	{
		Mng_MessageBox.instance.CreateMessageBox_Error();
		Mng_Popup.instance.HidePopup();
	}
	#endregion
}
