using UnityEngine;
using System;
using System.Collections;

// One request of GameServerManager: its key, a stamp unique per request, the form sent and what the answer needs.
public class DataPack
{
	static int RequestCount = 0;

	public string Key;
	public string iTime;
	public WWWForm wwwform;
	public ArrayList Data = new ArrayList();
	public GameObject CallBackGameObject;
	public string CallBackFunctionName;

	public DataPack(string key, GameObject callbackGO, string callbackFn)
	{
		RequestCount++;
		Key = key;
		iTime = DateTime.Now.ToString("yyyyMMddHHmmssfff") + RequestCount.ToString();
		CallBackGameObject = callbackGO;
		CallBackFunctionName = callbackFn;
	}
}

// A request still waiting for its answer.
public class SendDataInfo
{
	public string Key;
	public string iTime;

	public SendDataInfo(string key, string iTime)
	{
		Key = key;
		this.iTime = iTime;
	}
}
