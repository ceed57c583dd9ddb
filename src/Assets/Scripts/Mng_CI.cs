/*
 * Splash sequence: the publisher logo shows for a second, then the developer logo; Android plugins
 * and Flurry are initialized half a second later, and the 1_Title scene loads after another half
 * second. The advertising ID is requested before the first wait.
 */
using UnityEngine;
using System.Collections;

public class Mng_CI : MonoBehaviour {

	public PackedSprite PS_Publisher;

	public PackedSprite PS_Developer;

	void Start () 
	{
		PS_Developer.gameObject.SetActive(false);

		StartCoroutine(StartInCoroutine());
	}

	IEnumerator StartInCoroutine()
	{
		Manager_Android.instance.GetAdvertisingId();

		yield return new WaitForSeconds(1.0f);

		PS_Publisher.gameObject.SetActive(false);

		PS_Developer.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(0.5f);
		
		Manager_Android.instance.InitAllPlugIn();
		
		Manager_Flurry.Instance.Init();
		
		yield return new WaitForSeconds(0.5f);
		
		Application.LoadLevel("1_Title");
	}

}
