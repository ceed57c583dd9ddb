// Stand-in for PayLetter (Manager_PayLetter, the game's wrapper of the Indonesian token wallet): the wallet holds no tokens here: the balance stays 0, item purchases fail, no waiting purchase is delivered.
using UnityEngine;

public class Manager_PayLetter : MonoBehaviour
{
	public class PointValue
	{
		int value;
		public int get() { return value; }
		public void set(int v) { value = v; }
	}

	static Manager_PayLetter _instance;
	public static Manager_PayLetter instance { get { return ServiceSupport.Get(ref _instance); } }

	public PointValue Point = new PointValue();
	public string LastResult = string.Empty;

	void Awake()
	{
		ServiceSupport.Claim(ref _instance, this);
	}

	public void ResetPoint()
	{
		Point.set(0);
	}

	// the balance query answers 0 tokens; the token shop then shows it
	public void GetBalance(string userid)
	{
		Point.set(0);
		ServiceSupport.Send("Popup_WalletCash", "RenewExplanation", null);
	}

	public void ItemPurchase(string userid, string type, string price, int index)
	{
		LastResult = "failed: not enough tokens";
		Debug.Log("Manager_PayLetter: purchase " + type + " for " + price + " failed: not enough tokens");
	}

	public void CheckWaitingMineral(string userid)
	{
		// no purchase waits for delivery
	}
}
