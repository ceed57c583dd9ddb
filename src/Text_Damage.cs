/*
 * Shows floating text such as a damage number. Init sets the colour and text, then a coroutine
 * grows the label from zero to a target scale, holds it for one second, shrinks it back and
 * destroys the object. Meanwhile FixedUpdate keeps the label turned to match the camera.
 */
using UnityEngine;
using System.Collections;

public class Text_Damage : MonoBehaviour {
	
	public SpriteText Lbl;
	
	public void Init(string text, Color color, bool IsCritical)
	{
		LookAtCamera();
		Lbl.SetColor(color);
		Lbl.Text = text;
		
		// A critical hit multiplies both target and speed by 1.25, so growth takes the same time.
		// Example: ScreenRate 1 gives target 1 at 10 per second, about 0.1 s. A critical gives
		// 1.25 at 12.5 per second, also about 0.1 s.
		float TargetSize = 1f * AManager.instance.ScreenRate;
		float EnlargingSpeed = 10f * AManager.instance.ScreenRate;
		if(IsCritical)
		{
			TargetSize *= 1.25f;
			EnlargingSpeed *= 1.25f;
		}
		StartCoroutine(AnimInCoroutine(TargetSize, EnlargingSpeed));
	}

	void LookAtCamera()
	{
		transform.rotation = Camera.main.transform.rotation;
	}
	
	void FixedUpdate () 
	{
		LookAtCamera();
	}
	
	IEnumerator AnimInCoroutine(float TargetSize, float EnlargingSpeed)
	{
		float size = 0;
		while(true)
		{
			size += EnlargingSpeed*Time.deltaTime;
			transform.localScale = Vector3.one*size;
			
			if(size >= TargetSize)
				break;
			
			yield return new WaitForSeconds(0.02f);
		}
		
		yield return new WaitForSeconds(1);
		
		// Shrinks at the same speed it grew and stops before the scale reaches zero or below.
		while(true)
		{
			size -= EnlargingSpeed*Time.deltaTime;
			if(size > 0)
				transform.localScale = Vector3.one*size;
			else
				break;
			
			yield return new WaitForSeconds(0.02f);
		}
		
		Destroy(gameObject);
	}
	
	IEnumerator FadeOutCoroutine(SpriteText Lbl)
	{
		float alphaInitial = Lbl.Color.a;
		float time = .0f;
		
		while(time <= 0.5f)
		{
			time += Time.deltaTime;
			float timePercent = time / 0.5f;
			
			Color color = Lbl.Color;
			color.a = alphaInitial - alphaInitial*timePercent;
			Lbl.Color = color;
			
			yield return new WaitForSeconds(0.01f);
		}
		
		Destroy(gameObject);
		yield break;
	}
}
