/*
 * Keeps one persistent object with two looping background-music sources, one for menus and one for
 * fights, and switches between them by pausing the other one. Each clip loads from an asset bundle
 * the first time its track plays, and a BGM setting of 0 forces the volume to zero.
 */
using UnityEngine;

public class Mng_BGM : MonoBehaviour 
{
	public static Mng_BGM instance 
	{
		get
		{
			if( s_Instance == null )
                s_Instance = FindObjectOfType( typeof ( Mng_BGM ) ) as Mng_BGM;
			return s_Instance;
		}
	}
	static Mng_BGM s_Instance = null;

	AudioSource AS_BGMMainMenu;
	AudioSource AS_BGMFight;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}


	void Awake()
	{
		// Keeps the music object, and both sources on it, alive across scene loads.
		DontDestroyOnLoad(this);

		AS_BGMMainMenu = gameObject.AddComponent("AudioSource") as AudioSource;
		AS_BGMMainMenu.panLevel = 0;
		AS_BGMMainMenu.loop = true;
		AS_BGMMainMenu.volume = 0.25f;
		AS_BGMMainMenu.playOnAwake = false;

		AS_BGMFight = gameObject.AddComponent("AudioSource") as AudioSource;
		AS_BGMFight.panLevel = 0;
		AS_BGMFight.loop = true;
		AS_BGMFight.volume = 0.25f;
		AS_BGMFight.playOnAwake = false;

		// Both sources start at 0.25, and a BGM setting of 0 mutes them from the start.
		if( Setting.BGMState == 0 )
		{
			SetAudioVolume(0);
		}
	}

	public void SetAudioVolume( float vol )
	{
		// Any requested volume becomes 0 while the BGM setting is 0, so callers cannot turn the
		// music up past that setting.
		if( Setting.BGMState == 0 )
		{
			vol = 0;
		}
		AS_BGMMainMenu.volume = vol;
		AS_BGMFight.volume = vol;
	}

	public void PlayBGMMainMenu()
	{
		if( AS_BGMFight.isPlaying )
			AS_BGMFight.Pause();
		if( !AS_BGMMainMenu.isPlaying )
		{
			if( AS_BGMMainMenu.clip == null )
			{
				string clipName = "BGM_Main0";
				string path = "AssetBundle/BGM/"+ clipName;
				AS_BGMMainMenu.clip = (AudioClip)Manager_AssetBundle.instance.GetObject(path, "Prefabs", clipName, typeof(AudioClip));
			}
			AS_BGMMainMenu.Play();
		}
	}

	public void PlayBGMFight()
	{
		if( AS_BGMMainMenu.isPlaying )
			AS_BGMMainMenu.Pause();

		if( AS_BGMFight.clip == null )
		{
			string clipName = "BGM_Main1";
			string path = "AssetBundle/BGM/"+ clipName;
			AS_BGMFight.clip = ( AudioClip )Manager_AssetBundle.instance.GetObject( path, "Prefabs", clipName, typeof( AudioClip ) );
		}
		AS_BGMFight.Play();
	}

	public void StopAllBGM()
	{
		AS_BGMFight.Stop();
		AS_BGMMainMenu.Stop();
	}

	void OnLevelWasLoaded(int level)
	{
		// Loading scene index 3 or 4 stops both tracks, and any other scene keeps whatever is
		// playing.
		if( level == 3 || level == 4 )
		{
			StopAllBGM();
		}
	}
}
