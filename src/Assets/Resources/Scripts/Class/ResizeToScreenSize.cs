/*
 * Sets the object's scale from the screen size once at Awake, then destroys this component so it
 * never runs again.
 */
using UnityEngine;

public class ResizeToScreenSize : MonoBehaviour {
	
	public Vector2 TextureSize;
	public bool ResizeWidth;
	public bool ResizeHeight;
	public bool IsCube;
	
	void Awake()
	{
		Vector3 Scale = Vector3.one;
		
		if(IsCube)
		{
			// Cube mode scales in pixels: one axis fills the screen and the other keeps the
			// texture's aspect, e.g. a 512x256 texture on a 1024-wide screen becomes 1024x512.
			if(ResizeWidth && ResizeHeight) {	
				Scale = new Vector3(Screen.width, Screen.height, 1);
			}
			else if(ResizeWidth) {
				Scale = new Vector3( Screen.width, TextureSize.y * (Screen.width / TextureSize.x), 1);
			}
			else if(ResizeHeight)	{
				Scale = new Vector3( (TextureSize.x * (Screen.height / TextureSize.y)), Screen.height , 1);
			}
		}
		else
		{
			// Screen-to-texture ratios; with neither flag set, the scale stays at one.
			float wRate = Screen.width / TextureSize.x;
			float hRate = Screen.height / TextureSize.y;
			
			if(ResizeWidth && ResizeHeight) {	
				Scale = new Vector3(wRate, hRate, 1);
			}
			else if(ResizeWidth) {
				Scale = Vector3.one * wRate;
			}
			else if(ResizeHeight)	{
				Scale = Vector3.one * hRate;
			}	
		}
		
		transform.localScale = Scale;
		Destroy(this);
	}
}
