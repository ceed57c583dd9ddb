// Stand-in for the game's Android plug-in (Manager_Android: advertising id, plug-in start, Freedom cheat-tool check, AppDriver offer wall, crediting offer-wall points; PointType): the advertising id is the host's setting (LocalAdID, empty by default), no cheat tool is installed, the offer wall shows nothing, and credited points become cash in the game.
using UnityEngine;

public enum PointType
{
	Game
}

public class Manager_Android : MonoBehaviour
{
	public static string LocalAdID = string.Empty;

	static Manager_Android _instance;
	public static Manager_Android instance { get { return ServiceSupport.Get(ref _instance); } }

	public string AdID { get { return LocalAdID; } }

	void Awake()
	{
		ServiceSupport.Claim(ref _instance, this);
	}

	public string GetAdvertisingId()
	{
		return AdID;
	}

	public void InitAllPlugIn() { }

	public void checkFreedom()
	{
		// no Android package list here: the Freedom app is not found (the game's own process check still runs)
	}

	public void AppDriver_ShowOfferWall(int apId, string adID) { }

	// points the offer-wall server reports become the player's cash, and the wallet is shown again
	public void AddCash(PointType type, int value)
	{
		if (value <= 0)
		{
			return;
		}
		ServiceSupport.CallStatic("GameData", "PurchaseCash", value);
		ServiceSupport.Send("Mng_MainUI", "Renew_Wallet", false);
	}
}
