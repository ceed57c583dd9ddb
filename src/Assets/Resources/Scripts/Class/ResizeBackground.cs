/*
 * Once, when the object wakes, multiplies its local scale by the manager's OppositeScreenRate.
 */
using UnityEngine;

public class ResizeBackground : MonoBehaviour {
	
	void Awake()
	{
		transform.localScale *= AManager.instance.OppositeScreenRate;
	}
}
