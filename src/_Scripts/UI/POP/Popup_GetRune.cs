/*
 * Plays the reveal of a newly obtained rune. SetData textures the box and rune sprite from asset
 * bundles, hides the name and rune, and starts PlayInCoroutine. The coroutine opens the box, moves
 * the rune into place and shows the labels over about six and a half seconds. FixedUpdate turns
 * the back lights once they are shown and handles hold-to-speed-up. Click_BtnClose is ignored
 * until the last label appears.
 */
using UnityEngine;
using System.Collections;

public class Popup_GetRune : MonoBehaviour
{
	public GameObject GO_RuneBox;
	public Animation AnimationController;
	public AnimationClip AC_Open;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_TouchAnyScreen;
	public PackedSprite PS_Rune;
	public Transform Tf_RuneTargetPos;
	public GameObject GO_BackLight;
	public Transform Tf_LightFront;
	public Transform Tf_LightBack;

	bool AvailableTurboSpeed;
	public GameObject Lbl_TouchForSpeed;

	
	public void SetData(Rune rune, int runeType)
	{
		// Set so the open animation plays a single time rather than repeating.
		AnimationController[AC_Open.name].wrapMode = WrapMode.Once;

		SkinnedMeshRenderer skinmesh = GO_RuneBox.GetComponentInChildren<SkinnedMeshRenderer>();
		if(skinmesh != null)
		{
			string BoxName = Mng_Text.CombineString ("Txt_RuneBox", runeType.ToString());
			string AssetName = Mng_Text.CombineString ("AssetBundle/Textures/", BoxName);
			skinmesh.material.mainTexture = (Texture2D)Manager_AssetBundle.instance.GetObject(AssetName, "Prefabs", BoxName, typeof(Texture2D));
		}
		
		Lbl_Name.Text = Mng_Text.GetRuneName (rune.Class.get());
		Lbl_Name.Hide (true);
		
		// Full-texture UVs so the whole rune texture loaded next is shown.
		PS_Rune.SetUVs(new Rect(0, 0, 1, 1));
		string TName = Mng_Text.CombineString ("Txt_Rune", rune.Class.get().ToString());
		string FileName = Mng_Text.CombineString ("AssetBundle/Textures/", TName);		
		PS_Rune.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(FileName, "Prefabs", TName, typeof(Texture2D)));		
		
		PS_Rune.Hide (true);
		
		AvailableTurboSpeed = false;
		// Speed-up is offered only once at least two runes are owned.
		if(GameData.runes.Count >= 2)
		{
			AvailableTurboSpeed = true;
		}
		Lbl_TouchForSpeed.SetActive(AvailableTurboSpeed);

		StartCoroutine (PlayInCoroutine());	
	}
	
	IEnumerator PlayInCoroutine()
	{
		GO_BackLight.SetActive(false);
		Lbl_TouchAnyScreen.Hide (true);
		
		yield return new WaitForSeconds (0.5f);		
		FrequentFunction.PlayOneShotAudio("Audio/Etc/RuneBox0");
		AnimationController.CrossFade(AC_Open.name);
		
		yield return new WaitForSeconds (3);
		
		FrequentFunction.PlayOneShotAudio("Audio/Etc/RuneBox1");
		
		yield return new WaitForSeconds (1.5f);
		FrequentFunction.PlayOneShotAudio("Audio/Etc/GetPet1");
		
		PS_Rune.Hide (false);
		iTween.MoveTo (PS_Rune.gameObject, iTween.Hash("position", Tf_RuneTargetPos.position, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));		

		yield return new WaitForSeconds (0.5f);

		GO_BackLight.SetActive(true);

		yield return new WaitForSeconds (0.5f);
				
		Lbl_Name.Hide (false);
		
		yield return new WaitForSeconds (0.5f);
		
		Lbl_TouchAnyScreen.Hide (false);				
	}

	void Click_BtnClose()
	{
		if(Lbl_TouchAnyScreen.IsHidden())
			return;

		Mng_Popup.instance.Click_BtnRunes();
		Mng_Popup.instance.popupRunes.gameObject.SendMessage("GoToLastPage");
		
		AvailableTurboSpeed = false;
		// Resets the time scale that a held touch may have raised to 5.
		Time.timeScale = 1;
		
		GameObject.Destroy (this.gameObject);
	}

	void FixedUpdate()
	{
		if(GO_BackLight.activeInHierarchy)
		{
			// The two light layers turn in opposite directions, the front at twice the rate of the
			// back.
			Tf_LightFront.Rotate(Vector3.forward * Time.deltaTime * -8);
			Tf_LightBack.Rotate(Vector3.forward * Time.deltaTime * 4);
		}

		if(AvailableTurboSpeed)
		{
			int TouchCount = 0;
			TouchCount = Input.touchCount;
			
			if(TouchCount > 0)
			{
				Time.timeScale = 5;
			}
			else
			{
				Time.timeScale = 1;
			}
		}		
	}
}
