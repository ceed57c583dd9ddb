// Stand-in for the Supersonic offer wall (Manager_Supersonic, the game's wrapper of the Supersonic SDK): the offer wall shows no offers and the point query finds no points, so no cash is credited.
using UnityEngine;

public class Manager_Supersonic : MonoBehaviour
{
	static Manager_Supersonic _instance;
	public static Manager_Supersonic instance { get { return ServiceSupport.Get(ref _instance); } }

	void Awake()
	{
		ServiceSupport.Claim(ref _instance, this);
	}

	public void ShowAdList() { }

	public void QueryPoint() { }
}
