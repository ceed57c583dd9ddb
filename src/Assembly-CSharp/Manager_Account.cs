using System;
using System.Text;
using UnityEngine;

public class Manager_Account : UnityEngine.MonoBehaviour
{
	public string UserID;
	private string NickName;
	private string URL_ImageUser;
	private static Manager_Account _instance;
	public static Manager_Account Instance
	{
		get
		{
			if (Manager_Account._instance == null)
			{
				Manager_Account._instance = (UnityEngine.Object.FindObjectOfType(typeof(Manager_Account)) as Manager_Account);
			}
			return Manager_Account._instance;
		}
	}
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		this.ResetAccount();
	}
	public bool IsLogIn()
	{
		bool result = true;
		if (string.IsNullOrEmpty(this.UserID))
		{
			result = false;
		}
		return result;
	}
	public string GetMyURLImage()
	{
		string text = this.URL_ImageUser;
		if (string.IsNullOrEmpty(text))
		{
			text = "none";
		}
		return text;
	}
	public void ResetAccount()
	{
		this.UserID = string.Empty;
		this.NickName = string.Empty;
		this.URL_ImageUser = string.Empty;
		Manager_PayLetter.instance.ResetPoint();
	}
	public void AutoLogin()
	{
		string @string = UnityEngine.PlayerPrefs.GetString("UserID", string.Empty);
		string string2 = UnityEngine.PlayerPrefs.GetString("UserPassword", string.Empty);
		if (!string.IsNullOrEmpty(@string) && !string.IsNullOrEmpty(string2))
		{
			try
			{
				@string = Encoding.UTF8.GetString(Convert.FromBase64String(@string));
				@string = Mng_Encryption.Instance.GetDecodeData(@string);
				string2 = Encoding.UTF8.GetString(Convert.FromBase64String(string2));
				string2 = Mng_Encryption.Instance.GetDecodeData(string2);
				Mng_quavaRio.instance.Login(@string, string2, true);
			}
			catch
			{
			}
		}
	}
	public void SetUserID(string TmpUserID, string password)
	{
		this.UserID = TmpUserID;
		string value = Convert.ToBase64String(Encoding.UTF8.GetBytes(GameData.GetEncrytString(TmpUserID)));
		string value2 = Convert.ToBase64String(Encoding.UTF8.GetBytes(GameData.GetEncrytString(password)));
		UnityEngine.PlayerPrefs.SetString("UserID", value);
		UnityEngine.PlayerPrefs.SetString("UserPassword", value2);
	}
	public void LogOut()
	{
		this.ResetAccount();
		UnityEngine.PlayerPrefs.SetString("UserID", string.Empty);
		UnityEngine.PlayerPrefs.SetString("UserPassword", string.Empty);
		Mng_MainUI.instance.Renew_User();
	}
	public void ShowPopupLogin()
	{
		MessageBox_Login messageBox_Login = UnityEngine.Object.FindObjectOfType(typeof(MessageBox_Login)) as MessageBox_Login;
		if (messageBox_Login != null)
		{
			UnityEngine.Object.Destroy(messageBox_Login.gameObject);
		}
		UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("MessageBox/MessageBox_Login"));
	}
}
