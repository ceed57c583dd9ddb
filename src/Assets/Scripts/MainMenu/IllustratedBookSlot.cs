/*
 * One pet slot in a collection book: Activate shows the slot and loads the pet's texture from the
 * Prefabs asset bundle, tinting it black while the pet is not in the player's collection.
 */
using UnityEngine;

public class IllustratedBookSlot : MonoBehaviour
{
	public UIButton Btn_BG;
	public PackedSprite PS_Texture;

	public int PetIndex;

	public void Activate(int petIndex)
	{
		this.PetIndex = petIndex;

		ActivateUI();

		// Indices of 165 and above deactivate the slot instead, leaving PetIndex at -1.
		if(petIndex < 165)
		{
			// Resets UVs to the full texture before the new texture is set.
			PS_Texture.SetUVs(new Rect(0, 0, 1, 1));
			
			string strTexture = Mng_Text.CombineString("Txt_Pet",petIndex.ToString());
			string strAssetBundle = Mng_Text.CombineString("AssetBundle/Textures/",strTexture);
			
			PS_Texture.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(strAssetBundle ,"Prefabs", strTexture, typeof(Texture2D)));
			
			if(GameData.IsExistPetInCollect(petIndex) == false)
			{
				PS_Texture.SetColor(Color.black);
			}
			else
			{
				PS_Texture.SetColor (new Color (255, 255, 255, 1));
			}
		}
		else
		{
			Deactivate();
		}
	}

	public void Deactivate()
	{
		this.PetIndex = -1;

		Btn_BG.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		this.gameObject.SetActive(false);
	}

	void ActivateUI()
	{
		this.gameObject.SetActive(true);

		Btn_BG.SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}
}
