/*
 * Gives the pet an OnDamage method whose body does nothing.
 */
using UnityEngine;

public class PetAnimation : MonoBehaviour {

	public void OnDamage()
	{
	}
}
