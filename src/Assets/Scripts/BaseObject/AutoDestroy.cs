/*
 * Destroys its GameObject DieTime seconds after Start runs.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour 
{
    public float DieTime;

	void Start () 
    {
        Destroy(gameObject, DieTime);
	}
}
