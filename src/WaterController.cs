/*
 * Bobs the object in local y at 0.2 units per second, turning at about 2 and 0.2, only while the
 * game state is Play.
 */
using UnityEngine;

public class WaterController : MonoBehaviour {
	
	Vector3 localPos;
	
	float Direction;
	
	void Start () 
	{
		Direction = 1;
		localPos = transform.localPosition;
	}
	
	void FixedUpdate () 
	{
		if(GameManager.gameState != GameState.Play)
			return;
		
		localPos.y += Direction*Time.deltaTime*0.2f;
		if(localPos.y > 2)
		{
			Direction = -1;
		}
		else if(localPos.y < 0.2)
		{
			Direction = 1;
		}
		transform.localPosition = localPos;
	}
}
