// Stand-in for local notifications (Manager_Notification, the game's wrapper of the device's notification scheduler): records when a notification was scheduled instead of scheduling it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Manager_Notification : MonoBehaviour
{
	static Manager_Notification _instance;
	public static Manager_Notification instance { get { return ServiceSupport.Get(ref _instance); } }

	public List<DateTime> Scheduled = new List<DateTime>();

	void Awake()
	{
		ServiceSupport.Claim(ref _instance, this);
	}

	public void ScheduleLocalNotification()
	{
		Scheduled.Add(DateTime.Now);
	}
}
