/*
 * Plays the end-of-game banner. Backgrounds fade in while their holder stretches vertically from
 * zero, then the text shows victory or defeat with a matching voice line and pops in. After three
 * seconds the result popup is spawned and the banner is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Text_GameResult : MonoBehaviour {
	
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
			// Alpha zero makes each fade-in start fully transparent.
			PS_BG[i].Color = new Color(255f, 255f, 255f, 0f);
			RenderingEffect.instance.FadeIn(PS_BG[i], 0.25f, 0.8f);
		}
		
		float scaleY = 0;
		while(true)
		{
			if(BGs.transform.localScale.y < 1f)
			{
				// At 4 per second the stretch takes about 0.25 s. The last step may overshoot 1
				// slightly before the loop ends.
				scaleY += Time.deltaTime*4f;
				BGs.transform.localScale = new Vector3(1, scaleY, 1);
			}
			if(BGs.transform.localScale.y >= 1f)
				break;
			yield return new WaitForSeconds(0.01f);			
		}
		
		string path = "Audio/Voice/Play/";
		// Victory needs player 0 to have dealt more than half the total damage. Example: with a
		// total of 1000, a player with 600 wins and a player with exactly 500 loses.
		if(Mng_PlayData.instance.playerDatas[0].GetTotalDamage() > Mng_PlayData.instance.DamageTotal * 0.5f)
		{
			PS_Text.PlayAnim(0);
			path = Mng_Text.CombineString(path, "Victory");
		}
		else
		{
			PS_Text.PlayAnim(1);
			path = Mng_Text.CombineString(path, "Lose");
		}
		FrequentFunction.PlayOneShotAudio(path);
		
		PS_Text.transform.localScale = Vector3.zero;
		iTween.ScaleTo(PS_Text.gameObject, iTween.Hash(
			"scale", Vector3.one,
			"time", 0.15f,
			"easeType", iTween.EaseType.easeOutBack));
		
		yield return new WaitForSeconds(3f);
		Instantiate(Resources.Load("Prefabs/Play/UI/Popup_GameResult"), Vector3.zero, Quaternion.identity);

		Destroy(gameObject);
	}
}
