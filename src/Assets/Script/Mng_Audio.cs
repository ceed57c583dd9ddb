/*
 * Plays looping background music and a looping timer sound on AudioSources added to this
 * GameObject, each only when its Setting flag equals 1. PlayBGM loads one of two BGM clips from an
 * asset bundle, Play10SecondAudio loads the timer clip from Resources, and the stop and volume
 * methods act on the most recent source of each kind.
 */
using UnityEngine;

public class Mng_Audio : MonoBehaviour {

	AudioSource	AS_BGM;
	AudioSource	AS_Timer;
	
	public void SetVolume(float Volume)
	{
		if(AS_BGM != null)
		{
			AS_BGM.volume = Volume;
		}
	}
	
	public void PlayBGM()
	{
		if(Setting.BGMState == 1)
		{
			// The integer Random.Range excludes its upper bound, so this is 0 or 1; for the first
			// 10 plays track 0 is forced, and it is played at the lower volume of 0.2.
			int RandomIndex = Random.Range(0, 2); 
			
			if(GameData.eventData.PlayCount < 10)
				RandomIndex = 0;
			
			// Each call adds another AudioSource, and AS_BGM keeps only the newest, so SetVolume
			// reaches only that one.
			AS_BGM = gameObject.AddComponent("AudioSource") as AudioSource;
			
			if(AS_BGM.clip == null)
			{
				string Name = "BGM_Play" + RandomIndex.ToString();
				string BundleName = Mng_Text.CombineString("AssetBundle/BGM/", Name);
				AS_BGM.clip = (AudioClip)Manager_AssetBundle.instance.GetObject(BundleName, "Prefabs", Name, typeof(AudioClip));
			}
			
			AS_BGM.panLevel = 0.0f;
			AS_BGM.loop = true;
			
			if(RandomIndex == 0)
				AS_BGM.volume = 0.2f;
			else
				AS_BGM.volume = 0.5f;
			
			AS_BGM.playOnAwake = false;
			AS_BGM.Play();
		}
	}
	
	public void Play10SecondAudio()
	{
		if(Setting.EffectAudioState == 1)
		{
			AS_Timer = gameObject.AddComponent("AudioSource") as AudioSource;
			AS_Timer.clip = (AudioClip)Resources.Load("Audio/Play/Timer", typeof(AudioClip));
			AS_Timer.panLevel = 0.0f;
			AS_Timer.loop = true;
			AS_Timer.volume = 0.2f;
			AS_Timer.playOnAwake = false;
			AS_Timer.Play();
		}
	}
	
	public void Stop10SecondAudio()
	{
		if(AS_Timer != null)
		{
			AS_Timer.Stop();
		}
	}
}
