/*
 * Places the object once at Awake, then removes this component: at Tf_Pos's position if set,
 * otherwise at a screen anchor.
 */
using UnityEngine;

public class SetPosition : MonoBehaviour {
	
	public int ZPosition;
	public Transform Tf_Pos;
	public Vector2 Anchor = new Vector2(0.5f, 0.5f);
	
	void Awake () 
	{
		SetPos();
		Destroy(this);
	}
	
	void SetPos()
	{
		Vector3 Pos;
		
		if(Tf_Pos != null)
		{
			Pos = Tf_Pos.position;
		}
		else
		{
			// Setting Position			
			Pos.x = (Anchor.x - 0.5f) * Screen.width;
			// Anchor (0.5,0.5) gives the origin; (0,0) on an 800x600 screen gives (-400,-300).
			Pos.y = (Anchor.y - 0.5f) * Screen.height;
		}
		
		// Z always comes from ZPosition, even with Tf_Pos.
		Pos.z = ZPosition;
		
		transform.position = Pos;
	}
}
