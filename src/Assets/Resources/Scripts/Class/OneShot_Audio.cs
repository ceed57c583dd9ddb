/*
 * Plays a single sound effect and then destroys its own GameObject, and survives scene loads while
 * it waits. Call SetDelayTime before Init, because Init reads the delay to choose between a
 * delayed and an immediate start.
 */
using UnityEngine;

public class OneShot_Audio : MonoBehaviour 
{
	public AudioSource EffectAudioSource;
	/// <summary>
	/// The delay in seconds before playback. Zero or a negative value plays at once.
	/// </summary>
	private float		DelayTime;
	
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	public void SetDelayTime(float delayTime) {
		DelayTime = delayTime;
	}
	
	public void SetVolume(float volume)
	{
		EffectAudioSource.volume = volume;
	}
	
	public void Init(string path)
	{
		EffectAudioSource.clip = (AudioClip)Resources.Load(path, typeof(AudioClip));	
		
		if(DelayTime > 0) {
			Invoke("PlayAudio", DelayTime);
		}
		else {
			PlayAudio();
		}
	}
	
	public void Init(string path, float Volume)
	{
		EffectAudioSource.clip = (AudioClip)Resources.Load(path, typeof(AudioClip));
		EffectAudioSource.volume = Volume;
		if(DelayTime > 0) {
			Invoke("PlayAudio", DelayTime);
		}
		else {
			PlayAudio();
		}
	}
	
	public void Init(AudioClip ac)
	{
		EffectAudioSource.clip = ac;
		if(DelayTime > 0) {
			Invoke("PlayAudio", DelayTime);
		}
		else {
			PlayAudio();
		}
	}
	
	private void PlayAudio()
	{
		if(EffectAudioSource.clip != null) {
			EffectAudioSource.Play();
			// The object is destroyed once the clip's length has elapsed. A missing clip destroys
			// it immediately.
			Invoke("Die", EffectAudioSource.clip.length);
		}
		else {
			Die();
		}
	}
	
	private void Die()
	{
		Destroy(this.gameObject);
	}
}
