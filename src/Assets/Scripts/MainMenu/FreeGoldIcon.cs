/*
 * Pulses x and y scale between 1 and 1.25 each fixed update, keeping z at 1.
 */
using UnityEngine;

public class FreeGoldIcon : MonoBehaviour {
	void FixedUpdate()
	{
		Vector3 FinalScale = Vector3.one * (1.0f + Mathf.PingPong(Time.time, 0.25f));
		FinalScale.z = 1.0f;
		transform.localScale = FinalScale;
	}
}
