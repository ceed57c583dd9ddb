// Stand-in for the store's in-app billing (Manager_Billing, the game's wrapper of Google Play billing): every purchase comes back unpaid and gives nothing. Only a test's SetNextPurchasePaid makes the next purchase paid; then its receipt goes to the game's receipt check (GameServerManager.CheckReceipt) as a store purchase would, and only a receipt that check accepts gives the cash (GameData.BuyCash).
using System.Collections.Generic;
using UnityEngine;

public class Manager_Billing : MonoBehaviour
{
	static Manager_Billing _instance;
	public static Manager_Billing instance { get { return ServiceSupport.Get(ref _instance); } }

	public string LastResult = string.Empty;
	string nextReceipt, nextSignature;
	Dictionary<string, int> pending = new Dictionary<string, int>();

	void Awake()
	{
		ServiceSupport.Claim(ref _instance, this);
	}

	public void Init()
	{
		// no store to connect to, no unfinished purchase to restore
	}

	public void SetNextPurchasePaid(string receipt, string signature)
	{
		nextReceipt = receipt;
		nextSignature = signature;
	}

	public void Purchase(int productIndex)
	{
		if (string.IsNullOrEmpty(nextReceipt) || string.IsNullOrEmpty(nextSignature))
		{
			LastResult = "failed: not paid";
			Debug.Log("Manager_Billing: purchase " + productIndex + " failed: not paid");
			return;
		}
		pending[nextReceipt] = productIndex;
		MonoBehaviour server = ServiceSupport.Find("GameServerManager");
		ServiceSupport.Call(server, "SetCallback", gameObject, "OnValidReceipt");
		ServiceSupport.Call(server, "CheckReceipt", nextReceipt, nextSignature);
		LastResult = "paid: receipt sent to the check";
		nextReceipt = nextSignature = null;
	}

	void OnValidReceipt(string receipt)
	{
		int productIndex;
		if (!pending.TryGetValue(receipt, out productIndex))
		{
			return;
		}
		pending.Remove(receipt);
		ServiceSupport.CallStatic("GameData", "BuyCash", ServiceSupport.CallStatic("GameData", "GetQuantityCash", productIndex));
	}
}
