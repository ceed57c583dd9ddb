/*
 * Fills one pet card from GameData.pets. A null entry hides the card and disables its button.
 */
using UnityEngine;

public class PetSlot : MonoBehaviour
{
	public UIButton 	 	Btn_BG;
	public SpriteText 	 	Lbl_Name;
	public PackedSprite			PS_Texture;
	public PackedSprite	 		PS_Class;
	public PackedSprite	 		PS_Skill;
	public PackedSprite	  		PS_Condition;
	
	
	public void Activate(int petIndex)
	{
		ActivateUI();
		
		Pet pet = GameData.pets[petIndex];

		if(pet != null)
		{
			Lbl_Name.Text = Mng_Text.GetPetName(pet.TypeOfHead);
			
			// The full-texture UV rect is set before the asset-bundle texture, which is named from
			// the pet's head type.
			PS_Texture.SetUVs(new Rect(0, 0, 1, 1));
			string TextureName = Mng_Text.CombineString("Txt_Pet", pet.TypeOfHead.ToString());
			string TexturePath = Mng_Text.CombineString("AssetBundle/Textures/", TextureName);
			PS_Texture.SetTexture(Manager_AssetBundle.instance.GetObject(TexturePath, "Prefabs", TextureName, typeof(Texture2D)) as Texture2D);
			
			PS_Class.PlayAnim(AbilityData.GetPetClass(pet.TypeOfHead));
			PS_Skill.Hide(true);
			// The skill icon stays hidden until the pet reaches level 29.
			if(pet.Level.Get() >= 29)
			{
				PS_Skill.Hide(false);
				PS_Skill.PlayAnim(pet.Skill.Get());
			}
			PS_Condition.PlayAnim(pet.Condition.Get());
		}
		else	Deactivate();
	}
	
	public void Deactivate()
	{
		Btn_BG.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		gameObject.SetActive(false);
	}
	
	
	void ActivateUI()
	{
		gameObject.SetActive(true);
		Btn_BG.SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}
	
	
	
}
