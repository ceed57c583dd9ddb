/*
 * Shows a muzzle flare. It is hidden at start, and each ShowMuzzle call shows it for 0.05 seconds.
 */
using UnityEngine;
using System.Collections;

public class Muzzle : MonoBehaviour
{
	void Start()
	{
		gameObject.SetActive(false);
	}

	public void ShowMuzzle()
	{
		gameObject.SetActive(true);
		StartCoroutine(this.MuzzleInCoroutine());
	}

	IEnumerator MuzzleInCoroutine()
	{
		// Each flash gets a random scale from GetRandomValue(1.0, 1.5) and a random z rotation, so
		// flashes look different.
		gameObject.transform.localScale = Vector3.one * FrequentFunction.GetRandomValue(1.0f, 1.5f);
		Vector3 angle = gameObject.transform.localEulerAngles;
		angle.z = FrequentFunction.GetRandomValue(0.0f, 360.0f);
		gameObject.transform.localEulerAngles = angle;

		gameObject.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		gameObject.SetActive(false);
	}
}
