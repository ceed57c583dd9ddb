using UnityEngine;

public class OneShot_Audio : MonoBehaviour 
{
	public AudioSource EffectAudioSource;
	private float		DelayTime;
	
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	public void SetDelayTime(float TmpDelayTime) {
		DelayTime = TmpDelayTime;
	}
	
	public void SetVolume(float TmpVolume)
	{
		EffectAudioSource.volume = TmpVolume;
	}
	
	public void Init(string TmpStr)
	{
		EffectAudioSource.clip = (AudioClip)Resources.Load(TmpStr, typeof(AudioClip));	
		
		if(DelayTime > 0) {
			Invoke("PlayAudio", DelayTime);
		}
		else {
			PlayAudio();
		}
	}
	
	public void Init(string TmpStr, float Volume)
	{
		EffectAudioSource.clip = (AudioClip)Resources.Load(TmpStr, typeof(AudioClip));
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
