/*
 * Holds clan bot entries set in the inspector, and a coroutine that walks them one by one, waiting
 * DelayTime seconds before logging each entry and logging once more at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so entries can be edited in the inspector inside ClanBotList.
/// </summary>
[Serializable]
public class ClanBot
{
	public string ClanName;
	public int MemberCount;
	public int MemberAvgScore;
}

public class TestServer : MonoBehaviour {
	public float DelayTime;
	public int AvgMemberCount;
	public ClanBot[] ClanBotList;
	
	public string ID;
	public string ClanID;
	public int Score;
	
	void Start () {
		Fire();
	}
	
	private void Fire()
	{
		// Returns early when there is no bot list or no delay.
		if(ClanBotList == null || DelayTime == 0) {
			return;
		}
	}
	
	private IEnumerator FireInCoroutine()
	{
		for(int i = 0; i < ClanBotList.Length; ++i)
		{
			int MemberCount = ClanBotList[i].MemberCount;
			
			// Avg Member Count
			if(MemberCount <= 0) {
				// A count of zero or less becomes the average times a random 0.9–1.1 factor, e.g.
				// 100 gives 90 to 110.
				MemberCount = (int)(AvgMemberCount * UnityEngine.Random.Range(0.9f,1.1f));	
			}
			
			yield return new WaitForSeconds(DelayTime);

			Debug.Log("Clan : " + Time.time);
				
		}
	
		Debug.Log("Finish : " + Time.time);
	}
}
