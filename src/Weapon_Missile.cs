/*
 * Shifts the missile model a random 0 to 0.1 along local z, then destroys the object three seconds
 * after Start.
 */
using UnityEngine;
using System.Collections;

public class Weapon_Missile : MonoBehaviour {
	
	public Transform Tf_Missile;
	
	void Start () 
	{
		Tf_Missile.localPosition = new Vector3(0, 0, Random.Range(0f, 0.1f));
		StartCoroutine(DestroyInCoroutine());
	}
	
	IEnumerator DestroyInCoroutine()
	{
		yield return new WaitForSeconds(3);
		Destroy(gameObject);
	}
}
