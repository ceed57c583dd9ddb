// Stand-in for the device utilities plug-in (EtcPlugInManager: open a web page, text-to-speech, SMS): records what was asked in public lists instead of doing it.
using System.Collections.Generic;
using UnityEngine;

public class EtcPlugInManager : MonoBehaviour
{
	static EtcPlugInManager _instance;
	public static EtcPlugInManager instance { get { return ServiceSupport.Get(ref _instance); } }

	public List<string> OpenedUrls = new List<string>();
	public List<string> SpokenTexts = new List<string>();
	public int StopRobotVoiceCount;
	public int SendSMSCount;

	void Awake()
	{
		ServiceSupport.Claim(ref _instance, this);
	}

	public void OpenUrl(string url)
	{
		OpenedUrls.Add(url);
	}

	public void RobotVoice(string text)
	{
		SpokenTexts.Add(text);
	}

	public void StopRobotVoice()
	{
		StopRobotVoiceCount++;
	}

	public void SendSMS()
	{
		SendSMSCount++;
	}
}
