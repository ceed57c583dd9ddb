/*
 * Draws an on-screen IMGUI form for sending a push notification with a title and message through
 * GameServerManager. Sending needs a password match and respects a 10-second cooldown. The send
 * time, title and message are saved in PlayerPrefs, so the cooldown and the last text survive a
 * restart. OnSendGCM marks the cooldown: SendGCM sets it, FixedUpdate clears it once 10 seconds
 * have passed, and OnGUI colours the button red while it is set. Each step is appended to a
 * timestamped log shown on the right half of the screen.
 */
using System;
using System.Text;
using UnityEngine;

public class Manager_SendGCM : UnityEngine.MonoBehaviour
{
	private bool OnSendGCM;
	private string strTitle = string.Empty;
	private string strMessage = string.Empty;
	private string password = string.Empty;
	private string strLog = string.Empty;
	private DateTime sendGCMTime = default(DateTime);
	private void Awake()
	{
		this.strTitle = UnityEngine.PlayerPrefs.GetString("GCMTitle", string.Empty);
		this.strMessage = UnityEngine.PlayerPrefs.GetString("GCMMessage", string.Empty);
		try
		{
			// Restores the cooldown from the saved send time. A missing or unparsable value falls
			// back to 15 seconds ago, which is already past the 10-second window, so sending is
			// allowed at once. Example: saved at 12:00:00 and restarted at 12:00:04 gives 4
			// seconds elapsed, so OnSendGCM starts true.
			this.sendGCMTime = DateTime.ParseExact(UnityEngine.PlayerPrefs.GetString("GCMSendTime", string.Empty), "yyyyMMddHHmmss", null);
		}
		catch
		{
			this.sendGCMTime = DateTime.Now.AddSeconds(-15.0);
		}
		TimeSpan timeSpan = DateTime.Now - this.sendGCMTime;
		if (timeSpan.TotalSeconds >= 10.0)
		{
			this.OnSendGCM = false;
		}
		else
		{
			this.OnSendGCM = true;
		}
		this.AddLog("Init Success !");
	}
	private void OnGUI()
	{
		UnityEngine.GUI.Label(new Rect(10f, Screen.height * 0.1f, 200f, 100f), "Title");
		this.strTitle = UnityEngine.GUI.TextArea(new Rect(10f, Screen.height * 0.15f, Screen.width * 0.5f - 10f, 100f), this.strTitle);
		UnityEngine.GUI.Label(new Rect(10f, Screen.height * 0.3f, Screen.width * 0.6f, 100f), "Message");
		this.strMessage = UnityEngine.GUI.TextArea(new Rect(10f, Screen.height * 0.35f, Screen.width * 0.5f - 10f, 100f), this.strMessage);
		UnityEngine.GUI.Label(new Rect(10f, Screen.height * 0.5f, Screen.width * 0.6f, 100f), "PassWord");
		this.password = UnityEngine.GUI.TextArea(new Rect(10f, Screen.height * 0.55f, Screen.width * 0.5f - 10f, 100f), this.password);
		if (this.OnSendGCM)
		{
			UnityEngine.GUI.color = Color.red;
		}
		else
		{
			UnityEngine.GUI.color = Color.green;
		}
		if (UnityEngine.GUI.Button(new Rect(10f, Screen.height * 0.8f, Screen.width * 0.5f - 10f, 100f), "Send !"))
		{
			this.SendGCM();
		}
		UnityEngine.GUI.color = Color.white;
		this.strLog = UnityEngine.GUI.TextArea(new Rect(Screen.width * 0.5f + 10f, 10f, Screen.width * 0.5f - 20f, Screen.height - 20), this.strLog);
	}
	/// <summary>
	/// Checks run in the order password, non-empty title and message, then cooldown; the first
	/// failure logs a line and stops.
	/// </summary>
	private void SendGCM()
	{
		if (!string.Equals(this.password, "ADMIN_PASSWORD_PLACEHOLDER"))
		{
			this.AddLog("Password Error ! ");
			return;
		}
		if (string.IsNullOrEmpty(this.strTitle) || string.IsNullOrEmpty(this.strMessage))
		{
			this.AddLog("Insert Title Or Message !");
			return;
		}
		if (this.OnSendGCM)
		{
			this.AddLog("Wait Please ~ !");
			return;
		}
		this.AddLog("Send GCM");
		GameServerManager.Instance.SendGCM(this.strTitle, this.strMessage, this.strMessage);
		this.OnSendGCM = true;
		this.sendGCMTime = DateTime.Now;
		UnityEngine.PlayerPrefs.SetString("GCMTitle", this.strTitle);
		UnityEngine.PlayerPrefs.SetString("GCMMessage", this.strMessage);
		UnityEngine.PlayerPrefs.SetString("GCMSendTime", this.sendGCMTime.ToString("yyyyMMddHHmmss"));
	}
	private void FixedUpdate()
	{
		if (this.OnSendGCM && DateTime.Now > this.sendGCMTime.AddSeconds(10.0))
		{
			this.AddLog("You Can Send GCM ! Now !");
			this.OnSendGCM = false;
		}
	}
	public void AddLog(string log)
	{
		this.strLog = this.strLog + log + "(" + DateTime.Now + ")\n";
	}
}
