/*
 * Slides a pet portrait in for a short time on each Show. ShowCnt counts pending Hide calls, so
 * overlapping shows keep the portrait on screen.
 */
using UnityEngine;

public class PetLastShotUI : MonoBehaviour
{
	public GameObject GO_UI;

	public PackedSprite PS_Image;

	public Transform Tf_ShowPos;
	public Transform Tf_HidePos;

	private int ShowCnt;

	/// <summary>
	/// Loads the Txt_Pet texture for the index, parks the panel at the hidden position and
	/// deactivates it until Show. A negative index only deactivates.
	/// </summary>
	public void SetData(int PetIndex)
	{
		if (PetIndex >= 0)
		{
			PS_Image.SetUVs(new Rect(0, 0, 1.0f, 1.0f));
			string TextureName = Mng_Text.CombineString("Txt_Pet", PetIndex.ToString());
			string path = Mng_Text.CombineString("AssetBundle/Textures/", TextureName);
			PS_Image.SetTexture(Manager_AssetBundle.instance.GetObject(path, "Prefabs", TextureName, typeof(Texture2D)) as Texture2D);

			GO_UI.transform.position = Tf_HidePos.position;
		}
		gameObject.SetActive(false);
	}

	public void Show()
	{
		if (!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(true);
		}

		ShowCnt += 1;
		GO_UI.transform.position = Tf_HidePos.position;
		iTween.MoveTo(GO_UI, iTween.Hash("position", Tf_ShowPos.position, "time", 0.3f, "easeType", iTween.EaseType.easeInOutBack));

		Invoke("Hide", 1.8f);

		FrequentFunction.PlayOneShotAudio("Audio/Play/PetLastShot");
	}

	public void Hide()
	{
		// Shows at 0 s and 1 s schedule Hides at 1.8 s and 2.8 s. The first Hide leaves ShowCnt at
		// 1, so only the second slides the panel out, and the object stays active.
		ShowCnt -= 1;
		if (ShowCnt <= 0)
		{
			ShowCnt = 0;
			
			float moveTime = 0.3f;
			iTween.MoveTo(GO_UI, iTween.Hash("position", Tf_HidePos.position, "time", moveTime, "easeType", iTween.EaseType.easeOutBack));
		}
	}
}
