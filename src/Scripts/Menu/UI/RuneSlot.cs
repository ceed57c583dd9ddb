using UnityEngine;

public class RuneSlot : MonoBehaviour {
	/// <summary>
	/// 버튼.
	/// </summary>
	public UIButton 	 Btn_BG;
	/// <summary>
	/// 룬명 표시 레이블.
	/// </summary>
	public SpriteText    Lbl_Name;
	/// <summary>
	/// 룬이미지 스프라이트.
	/// </summary>
	public PackedSprite  PS_Texture;

	/// <summary>
	/// Activate the specified runeIndex.
	/// </summary>
	/// <param name='runeIndex'>
	/// Rune index.
	/// </param>
	public void Activate(int runeIndex){
		ActivateUI();
		Rune curRune = GameData.runes[runeIndex];

		if(curRune != null){
			Lbl_Name.Text = Mng_Text.GetRuneName(curRune.Class.get());
			PS_Texture.SetUVs(new Rect(0, 0, 1, 1));
			
			string textureName = Mng_Text.CombineString("Txt_Rune", curRune.Class.get().ToString());
			string path = Mng_Text.CombineString("AssetBundle/Textures/", textureName);
			PS_Texture.SetTexture( Manager_AssetBundle.instance.GetObject(path, "Prefabs", textureName, typeof(Texture2D)) as Texture2D);
		}else{
			Deactivate();
		}
	}
	/// <summary>
	/// Deactivate this instance.
	/// </summary>
	public void Deactivate(){
		// Disable로 해주면 UIListItemContainer 에서 Position이 변화없음. 그래서 SetControlState로translate
		Btn_BG.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Activates the UI.
	/// </summary>
	private void ActivateUI(){
		gameObject.SetActive(true);
		Btn_BG.SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}
}
