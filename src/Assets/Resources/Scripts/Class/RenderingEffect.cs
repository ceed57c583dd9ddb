/*
 * Runs alpha fades on PackedSprite, SpriteText and UIButton elements, and fills PackedSprites with
 * profile images. FadeIn and FadeOut check the value's runtime type and start the matching
 * coroutine overload. Each overload steps alpha toward its goal every frame and then snaps it to
 * the exact final value. Image loading tries a Facebook ID first, then a URL download, then a
 * trainer texture from the asset bundle.
 */
using UnityEngine;
using System.Collections;

public class RenderingEffect : MonoBehaviour
{
	static RenderingEffect s_Instance = null;
	public static RenderingEffect instance 
	{
		get 
		{
			if(s_Instance == null)
			{
				s_Instance = GameObject.FindObjectOfType(typeof(RenderingEffect)) as RenderingEffect;
			}
			
			return s_Instance;
		}
	}
	
	// singleton object lifecyle
	void Awake ()
	{
		// The instance running Awake destroys the GameObjects of all other RenderingEffect objects
		// it finds, so the most recently awakened one survives.
		RenderingEffect[] renderingEffects = (FindObjectsOfType(typeof(RenderingEffect)) as RenderingEffect[]);
		if (renderingEffects != null && renderingEffects.Length > 0) 
		{
			for (int i = 0; i < renderingEffects.Length; i++)
			{
				if (renderingEffects[i] != this) 
				{
					Destroy(renderingEffects[i].gameObject);
				}
			}
		}

		DontDestroyOnLoad(this);
	}	
	
	void OnApplicationQuit()
	{
		// Clearing the cache on quit keeps a destroyed instance from being returned afterwards.
		s_Instance = null;
	}
	
	/// <summary>
	/// Any type other than the three listed starts no fade.
	/// </summary>
	public void FadeIn(Object value, float timeFade, float TargetAlpha)
	{
		if(value is PackedSprite)
		{
			StartCoroutine(FadeInCoroutine((PackedSprite)value, timeFade, TargetAlpha));
		}
		else if(value is SpriteText)
		{
			StartCoroutine(FadeInCoroutine((SpriteText)value, timeFade, TargetAlpha));	
		}
		else if(value is UIButton)
		{
			StartCoroutine(FadeInCoroutine((UIButton)value, timeFade, TargetAlpha));	
		}
	}
	
	private IEnumerator FadeInCoroutine(PackedSprite PS, float FadeTime, float TargetAlpha)
	{		
		Color color = PS.Color;
		
		// The rate is per second. For example, alpha 0.2, target 1 and FadeTime 0.5 give 1.6 per
		// second, applied as 1.6 times Time.deltaTime per step.
		float ColorDelta = (TargetAlpha - color.a) * (1 / FadeTime);
		
		while(PS.Color.a < TargetAlpha)
		{
			color.a += ColorDelta * Time.deltaTime;
			
			if(PS != null)
			{
				PS.Color = color;
			}
			else
			{
				break;
			}
			
			// The step size follows Time.deltaTime rather than this 0.01-second wait.
			yield return new WaitForSeconds(0.01f);
		}
		
		// Snapping to TargetAlpha removes the overshoot left by the last step.
		if(PS != null)
		{
			color.a = TargetAlpha;
		
			PS.Color = color;
		}
	}
	
	/// <summary>
	/// This follows the same stepping and final snap as the PackedSprite overload.
	/// </summary>
	private IEnumerator FadeInCoroutine(SpriteText ST, float timeFade, float TargetAlpha)
	{		
		Color color = ST.Color;
		
		float ColorDelta = (TargetAlpha - color.a) * (1 / timeFade);
		
		while(ST.Color.a < TargetAlpha)
		{
			color.a += ColorDelta * Time.deltaTime;
			
			if(ST != null)
			{
				ST.Color = color;
			}
			else
			{
				break;
			}
			
			yield return new WaitForSeconds(0.01f);
		}
		
		if(ST != null)
		{
			color.a = TargetAlpha;
		
			ST.Color = color;
		}
	}
	
	/// <summary>
	/// This follows the same stepping and final snap as the PackedSprite overload.
	/// </summary>
	private IEnumerator FadeInCoroutine(UIButton Btn, float timeFade, float TargetAlpha)
	{		
		Color color = Btn.Color;
		
		float ColorDelta = (TargetAlpha - color.a) * (1 / timeFade);
		
		while(Btn.Color.a < TargetAlpha)
		{
			color.a += ColorDelta * Time.deltaTime;
			
			if(Btn != null)
			{
				Btn.Color = color;
			}
			else
			{
				break;
			}
			
			yield return new WaitForSeconds(0.01f);
		}
		
		if(Btn != null)
		{
			color.a = TargetAlpha;
		
			Btn.Color = color;
		}
	}
	
	public void FadeOut(object value, float timeFade)
	{
		if(value is PackedSprite)
		{
			StartCoroutine(FadeOutCoroutine((PackedSprite)value, timeFade));
		}
		else if(value is SpriteText)
		{
			StartCoroutine(FadeOutCoroutine((SpriteText)value, timeFade));	
		}
		else if(value is UIButton)
		{
			StartCoroutine(FadeOutCoroutine((UIButton)value, timeFade));	
		}
	}
	
	private IEnumerator FadeOutCoroutine(PackedSprite PS, float timeFade)
	{		
		Color color = PS.Color;
		
		// The starting alpha is removed over timeFade seconds. For example, alpha 0.8 over 2
		// seconds falls by 0.4 per second until it is no longer above 0, then it is set to exactly
		// 0.
		float ColorDelta = color.a * (1 / timeFade);
		
		while(PS.Color.a > 0)
		{
			color.a -= ColorDelta * Time.deltaTime;
			
			if(PS != null)
			{
				PS.Color = color;
			}
			else
			{
				break;
			}
			
			yield return new WaitForSeconds(0.01f);
		}
		
		if(PS != null)
		{
			color.a = 0;
		
			PS.Color = color;
		}
	}
	
	/// <summary>
	/// This works the same way as the PackedSprite fade-out.
	/// </summary>
	private IEnumerator FadeOutCoroutine(SpriteText ST, float timeFade)
	{		
		Color color = ST.Color;
		
		float ColorDelta = color.a * (1 / timeFade);
		
		while(ST.Color.a > 0)
		{
			color.a -= ColorDelta * Time.deltaTime;
			
			if(ST != null)
			{
				ST.Color = color;
			}
			else
			{
				break;
			}
			
			yield return new WaitForSeconds(0.01f);
		}
		
		if(ST != null)
		{
			color.a = 0;
		
			ST.Color = color;
		}
	}
	
	/// <summary>
	/// This works the same way as the PackedSprite fade-out.
	/// </summary>
	private IEnumerator FadeOutCoroutine(UIButton Btn, float timeFade)
	{		
		Color color = Btn.Color;
		
		float ColorDelta = color.a * (1 / timeFade);
		
		while(Btn.Color.a > 0)
		{
			color.a -= ColorDelta * Time.deltaTime;
			
			if(Btn != null)
			{
				Btn.Color = color;
			}
			else
			{
				break;
			}
			
			yield return new WaitForSeconds(0.01f);
		}
		
		if(Btn != null)
		{
			color.a = 0;
		
			Btn.Color = color;
		}
	}
	
	/// <summary>
	/// An empty value or the literal "none" counts as absent. For example, FBID "none" with a real
	/// URL goes to LoadImage.
	/// </summary>
	public void LoadUserImage(PackedSprite PS, string URL, string FBID, int TrainerType, bool IgnoreSaveData, int ImageSize)
	{
		bool UseURL =  !string.IsNullOrEmpty(URL) && !string.Equals(URL, "none");
		bool UseFBID = !string.IsNullOrEmpty(FBID) && !string.Equals(FBID, "none");
		
		if(UseFBID)
		{
			Manager_Facebook.instance.SetImage(PS, FBID, ImageSize, ImageSize, IgnoreSaveData, TrainerType);
		}
		else if(UseURL)
		{
			LoadImage(PS, URL, IgnoreSaveData, TrainerType);
		}
		else
		{
			LoadTrainerImage(PS, TrainerType);
		}
	}
	
	/// <summary>
	/// The image is downloaded only when Setting.SaveDataFee is 0 or IgnoreSaveData is set, and a
	/// usable URL exists. Otherwise the trainer image is used.
	/// </summary>
	public void LoadImage(PackedSprite PS, string URL, bool IgnoreSaveData, int TrainerType)
	{
		bool UseData = false;
		
		if(Setting.SaveDataFee == 0 || IgnoreSaveData)
		{
			UseData = true;
		}
		
		if(string.IsNullOrEmpty(URL) || string.Equals(URL, "none"))
		{
			UseData = false;
		}
		
		if(UseData)
		{
			StartCoroutine(DownLoadImageInCoroutine(PS, URL));		
		}
		else
		{
			LoadTrainerImage(PS, TrainerType);
		}
	}
	
	IEnumerator DownLoadImageInCoroutine(PackedSprite PS, string url)
	{					
		Texture2D image = null;
		WWW www = null;
		
		int trycount = 0;
		string error = string.Empty;
		
		do
		{
			error = string.Empty;
			try
			{
				www = new WWW(url);
			}
			catch(System.Exception ex)
			{
				error = "[ImageLoader] " + ex.Message;
			}
			
			if(error == string.Empty)
			{
				// Yielding the WWW pauses the coroutine until the request finishes.
				yield return www;
				
				if(!string.IsNullOrEmpty(www.error)) {
					error = "[ImageLoader] " + www.error;
				}
	
				if (error == string.Empty) 
				{
					try
					{
						image = www.texture;
					}
					catch{}
				}
				
				www.Dispose();
			}
			
			if(error != string.Empty)
			{
				yield return new WaitForEndOfFrame();
				
				++trycount;
			}
		
		} while(error != string.Empty && trycount < 5);
		

		// If all attempts fail, the sprite keeps whatever it showed before.
		if(error == string.Empty)
		{
			if(PS != null)
			{
				try
				{
					image.EncodeToPNG();
				}
				catch
				{
					Debug.Log(error);	
				}
				
				// A full UV rect makes the sprite show the whole downloaded texture.
				PS.SetUVs(new Rect(0, 0, 1, 1));
				
				PS.SetTexture(image);
			}
		}
	}
	
	public void LoadTrainerImage(PackedSprite PS, int TrainerType)
	{
		// A negative TrainerType falls back to the Facebook default image. This path uses the
		// "Txt_MyPlayer" prefix, not the "Txt_Player" prefix used for character heads.
		if(TrainerType >= 0)
		{
			string TrainerTextName = Mng_Text.CombineString("Txt_MyPlayer", TrainerType.ToString());
			string Path = Mng_Text.CombineString("AssetBundle/Textures/",TrainerTextName);
			Texture2D TrainerTexture = (Texture2D)Manager_AssetBundle.instance.GetObject (Path, "Prefabs", TrainerTextName, typeof (Texture2D));
			
			PS.SetUVs(new Rect(0, 0, 1, 1));
			
			PS.SetTexture(TrainerTexture);
		}
		else
		{
			Manager_Facebook.instance.SetFacebookDefaultImage(PS);
		}
	}
}
