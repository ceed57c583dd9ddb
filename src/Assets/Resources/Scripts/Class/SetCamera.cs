/*
 * Moves the camera to z -1000 and sizes its orthographic view from the screen height.
 */
using UnityEngine;

public class SetCamera : MonoBehaviour {
	
	public float ScreenRate = 0.5f;
	
	void Awake () {
		transform.position = new Vector3(0,0,-1000);
		// Zero falls back to half.
		if(ScreenRate==0) ScreenRate = 0.5f;
		camera.orthographicSize = (Screen.height * ScreenRate);
	}
}
