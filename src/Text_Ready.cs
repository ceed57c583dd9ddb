/*
 * Plays the pre-fight countdown. It stretches the backgrounds in the same way, then shows each
 * animation of the text sprite in order, one every 1.25 s, each with a pop-in scale. It then plays
 * a fight voice line and, half a second later, starts the game on the GameManager found in the
 * scene, if one exists, before destroying itself.
 */
using UnityEngine;
using System.Collections;

public class Text_Ready : MonoBehaviour {
	
	public PackedSprite[] PS_BG;
	public GameObject BGs;
	public PackedSprite PS_Text;
	
	void Start () 
	{
		PS_Text.transform.localScale = Vector3.zero;
		BGs.transform.localScale = new Vector3(1, 0, 1);
		StartCoroutine(AnimInCoroutine());
	}
	
	IEnumerator AnimInCoroutine()
	{
		for(int i=0; i<PS_BG.Length; i++)
		{
			PS_BG[i].Color = new Color(255f, 255f, 255f, 0f);
			RenderingEffect.instance.FadeIn(PS_BG[i], 0.25f, 0.8f);
		}
		
		float scaleY = 0;
		while(true)
		{
			if(BGs.transform.localScale.y < 1f)
			{
				scaleY += Time.deltaTime*4f;
				BGs.transform.localScale = new Vector3(1, scaleY, 1);
			}
			if(BGs.transform.localScale.y >= 1f)
				break;
			yield return new WaitForSeconds(0.01f);			
		}
		
		int Index = 0;
		// Example: three animations appear at 0, 1.25 and 2.5 s, and the loop breaks after the
		// third wait, at 3.75 s.
		while(true)
		{
			if(Index < PS_Text.animations.Length)
			{
				PS_Text.PlayAnim(Index);
				PS_Text.transform.localScale = Vector3.zero;
				iTween.ScaleTo(PS_Text.gameObject, iTween.Hash(
					"scale", Vector3.one,
					"time", 0.3f,
					"easeType", iTween.EaseType.easeOutBack));
			}
			else
				break;
			Index++;
			yield return new WaitForSeconds(1.25f);
		}
		
		FrequentFunction.PlayOneShotAudio("Audio/Voice/Play/Fight");
		
		yield return new WaitForSeconds(0.5f);
		GameManager GM = FindObjectOfType(typeof(GameManager)) as GameManager;
		if(GM != null)
			GM.StartGame();
		
		Destroy(gameObject);
	}
}
