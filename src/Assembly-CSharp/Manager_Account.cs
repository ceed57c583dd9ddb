/*
 * Holds the signed-in account for the session on an object kept across scene loads, and keeps the
 * credentials in PlayerPrefs so AutoLogin can sign in again later. SetUserID stores each value as
 * GameData.GetEncrytString output wrapped in Base64. AutoLogin undoes the Base64 and passes the
 * text to Mng_Encryption before calling Mng_quavaRio.Login. Awake and LogOut both clear the
 * in-memory fields through ResetAccount, which also resets the Manager_PayLetter points.
 */
using System;
using System.Text;
using UnityEngine;

public class Manager_Account : UnityEngine.MonoBehaviour
{
	public string UserID;
	private string NickName;
	private string URL_ImageUser;
	private static Manager_Account _instance;
	/// <summary>
	/// Finds the scene object on first access and caches it; returns null if no such object exists
	/// yet.
	/// </summary>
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
	/// <summary>
	/// Logged in means only that UserID is non-empty; SetUserID sets it and ResetAccount clears it.
	/// </summary>
	public bool IsLogIn()
	{
		bool result = true;
		if (string.IsNullOrEmpty(this.UserID))
		{
			result = false;
		}
		return result;
	}
	/// <summary>
	/// Returns the marker "none" in place of an empty image URL.
	/// </summary>
	public string GetMyURLImage()
	{
		string url = this.URL_ImageUser;
		if (string.IsNullOrEmpty(url))
		{
			url = "none";
		}
		return url;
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
		string userID = UnityEngine.PlayerPrefs.GetString("UserID", string.Empty);
		string password = UnityEngine.PlayerPrefs.GetString("UserPassword", string.Empty);
		// Both stored values must be non-empty, and LogOut writes empty strings, so after a logout
		// no attempt is made. Any exception from decoding or from Login is swallowed, which leaves
		// the user logged out.
		if (!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(password))
		{
			try
			{
				userID = Encoding.UTF8.GetString(Convert.FromBase64String(userID));
				userID = Mng_Encryption.Instance.GetDecodeData(userID);
				password = Encoding.UTF8.GetString(Convert.FromBase64String(password));
				password = Mng_Encryption.Instance.GetDecodeData(password);
				Mng_quavaRio.instance.Login(userID, password, true);
			}
			catch
			{
			}
		}
	}
	public void SetUserID(string userID, string password)
	{
		this.UserID = userID;
		string encodedID = Convert.ToBase64String(Encoding.UTF8.GetBytes(GameData.GetEncrytString(userID)));
		string encodedPassword = Convert.ToBase64String(Encoding.UTF8.GetBytes(GameData.GetEncrytString(password)));
		UnityEngine.PlayerPrefs.SetString("UserID", encodedID);
		UnityEngine.PlayerPrefs.SetString("UserPassword", encodedPassword);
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
