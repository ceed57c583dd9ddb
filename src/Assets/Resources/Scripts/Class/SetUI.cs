/*
 * Positions the object like SetPosition, then rescales it by a manager screen factor, once at
 * Awake, before removing itself.
 */
using UnityEngine;

public class SetUI : MonoBehaviour 
{
	public int  ZPosition;
	public bool OppositeScreenRate;
	public Transform Tf_Pos;
	
	public bool SetPosition = true;
	public Vector2 Anchor = new Vector2(0.5f, 0.5f);
	
	void Awake ()
	{
		// Placement is optional, but the size is always adjusted.
		if(SetPosition)
			SetPos();
		
		SetSize();
		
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
			// E.g. anchor (1,0.5) on a 1024-wide screen gives x 512, y 0.
			Pos.y = (Anchor.y - 0.5f) * Screen.height;
		}
		
		Pos.z = ZPosition;
		
		transform.position = Pos;
	}
	
	void SetSize()
	{
		Vector3 Scale = transform.localScale;	
		
		// Setting Screen Rate
		if(!OppositeScreenRate) {
			// The flag picks OppositeScreenRate instead of ScreenRate.
			Scale *= AManager.instance.ScreenRate;
		}
		else{
			Scale *= AManager.instance.OppositeScreenRate;
		}
		
		// Only x and y are scaled; restoring z leaves depth scale unchanged.
		Scale.z = transform.localScale.z;
		
		transform.localScale = Scale;
	}
}
