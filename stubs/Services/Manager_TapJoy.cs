// Stand-in for the TapJoy offer wall (Manager_TapJoy, the game's wrapper of the TapJoy SDK): the offer wall shows no offers and the point query finds no points, so no cash is credited.
using UnityEngine;

public class Manager_TapJoy : MonoBehaviour
{
	static Manager_TapJoy _instance;
	public static Manager_TapJoy instance { get { return ServiceSupport.Get(ref _instance); } }

	void Awake()
	{
		ServiceSupport.Claim(ref _instance, this);
	}

	public void ShowAdList() { }

	public void QueryPoint() { }
}
