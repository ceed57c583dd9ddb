// Stand-in for Flurry Analytics (Manager_Flurry, the game's wrapper of the Flurry SDK): keeps every logged event and error in public lists instead of sending them.
using System.Collections.Generic;
using UnityEngine;

public class Manager_Flurry : MonoBehaviour
{
	public class FlurryEvent
	{
		public string Name;
		public Dictionary<string, string> Parameters;
	}

	static Manager_Flurry _instance;
	public static Manager_Flurry Instance { get { return ServiceSupport.Get(ref _instance); } }

	public bool SessionStarted;
	public List<FlurryEvent> Events = new List<FlurryEvent>();
	public List<string> Errors = new List<string>();

	void Awake()
	{
		ServiceSupport.Claim(ref _instance, this);
	}

	public void Init()
	{
		SessionStarted = true;
	}

	public void LogEvent(string eventName)
	{
		LogEvent(eventName, null);
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		FlurryEvent e = new FlurryEvent();
		e.Name = eventName;
		e.Parameters = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters);
		Events.Add(e);
	}

	public void LogEventWithoutDefault(string eventName, Dictionary<string, string> parameters)
	{
		LogEvent(eventName, parameters);
	}

	public void LogError(string errorID, string message, string errorClass)
	{
		Errors.Add(errorID + " " + errorClass + ": " + message);
	}
}
