/*
 * Exposes game settings as static properties backed by PlayerPrefs keys, so each read or write
 * goes straight to stored preferences, and a read returns a fixed default when the key was never
 * saved.
 */
using UnityEngine;

public class Setting : MonoBehaviour {
	/// <summary>
	/// Plain static fields, not stored in PlayerPrefs, unlike the properties below.
	/// </summary>
	public static bool		OnEffectAudio;
	public static int		GraphicQuality;
	
	public static int BGMState
	{
		get{
			// Defaults to 1 when never saved.
			return PlayerPrefs.GetInt("BGMState", 1);
		}
		set{
			PlayerPrefs.SetInt("BGMState", value);
		}
	}
	
	public static int EffectAudioState
	{
		get{
			return PlayerPrefs.GetInt("EffectAudioState", 1);
		}
		set{
			PlayerPrefs.SetInt("EffectAudioState", value);
		}
	}
	
	public static int GraphicQualityState
	{
		get{
			return PlayerPrefs.GetInt("GraphicQualityState", 0);
		}
		set{
			PlayerPrefs.SetInt("GraphicQualityState", value);
		}
	}
	
	public static float ControlSensitivity
	{
		get{
			// Stored as a float; default 0.5.
			return PlayerPrefs.GetFloat("ControlSensitivity", 0.5f);
		}
		set{
			PlayerPrefs.SetFloat("ControlSensitivity", value);
		}
	}
	
	public static int LanguageState
	{
		get{
			return PlayerPrefs.GetInt("LanguageState", 0);
		}
		set{
			PlayerPrefs.SetInt("LanguageState", value);
		}
	}
	
	public static int SaveDataFee
	{
		get{
			return PlayerPrefs.GetInt("SaveDataFee", 0);
		}
		set{
			PlayerPrefs.SetInt("SaveDataFee", value);
		}
	}
		
}
