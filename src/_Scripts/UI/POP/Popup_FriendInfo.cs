/*
 * Shows another player's profile. RenewAll reads the ids stored under f_info_did and f_info_fid
 * and clears them at once, so each request is used only once. It rejects empty ids and the
 * player's own Facebook id, then applies a cooldown kept as GetFriendInfoTime. It then asks
 * GameServerManager for the data with OnSuccessGetFriendInfo as the callback, which fills the
 * preview or closes the popup on Fail.
 */
using UnityEngine;
using System;

public class Popup_FriendInfo : PopupParent
{
	public SpriteText Lbl_Stage;
	public UserPreview previewFriend;

	public SpriteText Lbl_Explanation;
	
	protected override void Show()
	{
	}
	
	protected override void Hide()
	{
		Reset();
	}

	protected override void Renew()
	{
		RenewAll();
	}
	
	public void RenewAll()
	{
		Reset();
		
		string did = PlayerPrefs.GetString("f_info_did", "");
		string fid = PlayerPrefs.GetString("f_info_fid", "");
		
		PlayerPrefs.SetString("f_info_did", string.Empty);
		PlayerPrefs.SetString("f_info_fid", string.Empty);

		if (String.IsNullOrEmpty(did) && String.IsNullOrEmpty(fid))
		{
            Mng_Popup.instance.HidePopup();
			return;
		}

		if (!String.IsNullOrEmpty(did) && String.Equals(did, Manager_Facebook.instance.ID))
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotWatchMe"));
            Mng_Popup.instance.HidePopup();
			return;
		}

		if (!String.IsNullOrEmpty(fid) && String.Equals(fid, Manager_Facebook.instance.ID))
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotWatchMe"));
            Mng_Popup.instance.HidePopup();
			return;
		}
		
		bool bRequestOK = false;

		// Cooldown grows by 20 seconds per RenewCnt: RenewCnt 1 gives 20 seconds, RenewCnt 3 gives
		// 60.
		int requestTime = 20 + (20 * (GameData.game.RenewCnt - 1));
		DateTime lastRequestTime;
		lastRequestTime = new DateTime();
		try
		{
			lastRequestTime = DateTime.ParseExact(PlayerPrefs.GetString("GetFriendInfoTime", ""), "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
		}
		catch
		{
			lastRequestTime = DateTime.ParseExact("20000101010101", "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
		}

		TimeSpan diff = (GameServerManager.Instance.GetCurrentServerTime() - lastRequestTime);		

		// A negative difference, with server time before the stored time, also allows a request;
		// otherwise the remaining whole seconds are shown.
		if(diff.TotalSeconds > requestTime || diff.TotalSeconds < 0)
		{
			PlayerPrefs.SetString("GetFriendInfoTime", GameServerManager.Instance.GetCurrentServerTime().ToString("yyyyMMddHHmmss"));
			bRequestOK = true;
		}
		else
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(String.Format(Localization.instance.Get("TimeLimit"), ((int)(requestTime - diff.TotalSeconds)).ToString()));
		}

		if(bRequestOK)
		{
			GameServerManager.Instance.SetCallback(this.gameObject, "OnSuccessGetFriendInfo");
			GameServerManager.Instance.GetFriendInfo(did, fid);
		}
		else
		{
            Mng_Popup.instance.HidePopup();
			return;
		}
	}
	
	void OnSuccessGetFriendInfo(string result)
	{
		if(result == "Fail")
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NoUserInDB"));
            Mng_Popup.instance.HidePopup();
			return;
		}
		else
		{
			GameData.opponentInfo = GameData.GetPlayerData(result, false);
			
			previewFriend.gameObject.SetActive(true);
			previewFriend.RenewUI(GameData.opponentInfo, true);
			Lbl_Stage.Text = Localization.instance.Get(Mng_Text.CombineString("StageName", GameData.opponentInfo.Level.ToString()));
		}
	}
	
	void Reset()
	{
		Lbl_Stage.Text = string.Empty;

		// The preview is activated so that Hide can run on it, then deactivated until data
		// arrives.
		previewFriend.gameObject.SetActive(true);
		previewFriend.Hide();
		previewFriend.gameObject.SetActive(false);
	}
}
