/*
 * Maps a level to a fractional rate that falls as the level rises, through a static method needing
 * no component instance.
 */
using UnityEngine;

public class EtcData : MonoBehaviour {
	
	public static float GetRateOfUpgrade(int currentLevel)
	{
		float Rate = 0.0f;
		
		switch(currentLevel)
		{
		// Levels 0 to 8 drop by 0.1 each step, from 0.9 down to 0.1.
		case 0:
			Rate = 0.9f;
			break;
		case 1:
			Rate = 0.8f;
			break;
		case 2:
			Rate = 0.7f;
			break;
		case 3:
			Rate = 0.6f;
			break;
		case 4:
			Rate = 0.5f;
			break;
		case 5:
			Rate = 0.4f;
			break;
		case 6:
			Rate = 0.3f;
			break;
		case 7:
			Rate = 0.2f;
			break;
		case 8:
			Rate = 0.1f;
			break;
		// Levels 9 to 11 share 0.05, and any level outside 0 to 11 matches no case and returns 0.
		case 9:
			Rate = 0.05f;
			break;
		case 10:
			Rate = 0.05f;
			break;
		case 11:
			Rate = 0.05f;
			break;
		}
		
		return Rate;
	}
}
