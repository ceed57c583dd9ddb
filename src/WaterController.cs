using UnityEngine;

public class WaterController : MonoBehaviour {
	
	Vector3 TmpPos;
	
	float Direction;
	
	void Start () 
	{
		Direction = 1;
		TmpPos = transform.localPosition;
	}
	
	void FixedUpdate () 
	{
		if(GameManager.gameState != GameState.Play)
			return;
		
		TmpPos.y += Direction*Time.deltaTime*0.2f;
		if(TmpPos.y > 2)
		{
			Direction = -1;
		}
		else if(TmpPos.y < 0.2)
		{
			Direction = 1;
		}
		transform.localPosition = TmpPos;
	}
}
