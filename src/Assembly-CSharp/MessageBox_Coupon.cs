/*
 * Shows a coupon entry popup. OK rejects empty text, or text containing any listed SQL keyword,
 * with a message box. Otherwise it records the server time under CheckCouponTime in PlayerPrefs,
 * sends the code with the Facebook ID to GameServerManager, and closes.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class MessageBox_Coupon : UnityEngine.MonoBehaviour
{
	public UITextField Txt_Coupon;
	private void Start()
	{
		Manager_Flurry.Instance.LogEvent("Click_Wallet_Coupon");
	}
	private void Click_BtnOK()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		if (string.IsNullOrEmpty(this.Txt_Coupon.Text))
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("EmptyString"));
			return;
		}
		if (!this.CheckCorrectString(this.Txt_Coupon.Text))
		{
			return;
		}
		Mng_Popup.instance.HidePopup();
		PlayerPrefs.SetString("CheckCouponTime", GameServerManager.Instance.GetCurrentServerTime().ToString("yyyyMMddHHmmss"));
		GameServerManager.Instance.CheckCoupon(Manager_Facebook.instance.ID, this.Txt_Coupon.Text);
		this.Click_BtnClose();
	}
	private bool CheckCorrectString(string msg)
	{
		bool result = true;
		string[] sqlWords = new string[]
		{
			"delete",
			"drop",
			"update",
			"insert",
			"change",
			"alter",
			"select"
		};
		string lowerMsg = msg.ToLower();
		// Each word is a regex matched anywhere in the lowercased text, so a code that merely
		// contains one, such as "reselect", is rejected too; only the first match shows the
		// message.
		for (int i = 0; i < sqlWords.Length; i++)
		{
			string pattern = sqlWords[i];
			if (Regex.IsMatch(lowerMsg, pattern))
			{
				if (Mng_MessageBox.instance != null)
				{
					Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("XString"));
				}
				result = false;
				break;
			}
		}
		return result;
	}
	private void Click_BtnClose()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
