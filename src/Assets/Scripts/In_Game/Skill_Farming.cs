/*
 * Drops a random plant prefab at the pet's position every five to ten seconds of play time and
 * plays one of two sounds, starting on the first Play tick; Init must set the pet first.
 */
using UnityEngine;

public class Skill_Farming : MonoBehaviour 
{
	public GameObject[] Pf_Plants;
	
	private AIPet aiPet;
	
	private float NextFarmingTime;
	
	public void Init(AIPet pet)
	{
		aiPet = pet;
	}

	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		if (Mng_Timer.PlayTime > NextFarmingTime)
		{
			// log
			if (aiPet.playerIndex == 0)
			{
				// Logs one extra damage point only for player index 0.
				Mng_PlayData.instance.AddEtcDamage(1, aiPet.strikerType, aiPet.playerIndex);
			}
			
			Instantiate(Pf_Plants[Random.Range(0, Pf_Plants.Length)], aiPet.transform.position, aiPet.transform.rotation);	
			 
			NextFarmingTime = Mng_Timer.PlayTime + Random.Range(5.0f, 10.0f);
			
			FrequentFunction.PlayOneShotAudio("Audio/Skills/Farming" + Random.Range(0, 2).ToString());
		}
	}
}
