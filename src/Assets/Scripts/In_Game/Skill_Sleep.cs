using UnityEngine;

/// <summary>
/// Stuns the target for 12 to 18 seconds, looping a sleep sound if effect audio is on, and follows
/// the pet. When the time passes it stops the sound, sets SleepDamage to 2 × the pet's points and
/// grows the pet. It then sets SkillFinishTime to -1 so that step runs only once. This component
/// never destroys itself.
/// </summary>
public class Skill_Sleep : MonoBehaviour 
{
	private AIPet aiPet;
	private float SkillFinishTime;

	private AudioSource AS_audio;
	
	public void Init(AIPet TargetPet)
	{
		aiPet = TargetPet;
		
		float stunTime = 15 * Random.Range(0.8f, 1.2f);
		TargetPet.BeStunned(stunTime, false);
		SkillFinishTime = Mng_Timer.PlayTime + stunTime;
		
		if (Setting.OnEffectAudio)
			InitAudio();
	}
	
	private void InitAudio()
	{
		AS_audio = gameObject.AddComponent("AudioSource") as AudioSource;
		AS_audio.clip = (AudioClip)Resources.Load("Audio/Skills/Sleep", typeof(AudioClip));
		// A panLevel of 0 plays the sound as 2D, without distance falloff.
		AS_audio.panLevel = 0;
		AS_audio.loop = true;
		AS_audio.volume = 0.3f;
		AS_audio.playOnAwake = false;
		AS_audio.Play();
	}

	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		transform.position = aiPet.transform.position;
		
		// sleep!!
		if (SkillFinishTime > 0 && Mng_Timer.PlayTime > SkillFinishTime)
		{
			if (AS_audio != null)
			{
				AS_audio.Stop();
			}
			
			aiPet.SleepDamage = aiPet.TotalPointAbilities * 2.0f;
			aiPet.AddPetSize(1.0f, true);
			
			SkillFinishTime = -1;
		}
	}
}
