/*
 * Calls ShowName on each Enemy-tagged collider with an AIPet staying inside this trigger.
 */
using UnityEngine;

public class PlayMainCamera : MonoBehaviour {
	
	void OnTriggerStay(Collider other) 
	{
		if(other.tag == "Enemy")
		{
			AIPet aiPet = other.GetComponent<AIPet>();
			
			if(aiPet != null)
			{
				aiPet.ShowName();
			}
		}
	}
}
