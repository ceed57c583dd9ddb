/*
 * Lets the player pick a character. Start wires each button and loads its portrait texture from
 * the asset bundle by index, then selects character 0. A tap moves the highlight, updates the name
 * and description, and rebuilds the 3D preview. Confirm opens an OK/Cancel box that calls
 * ConfirmCharacter back by name. ConfirmCharacter stores the choice, sets the tutorial step (with
 * a starter pet and 5000 gold on the short path), saves, moves on to the main menu and destroys
 * this popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_SelectCharacter : MonoBehaviour
{
	public UIButton[] Btns_Characters;
	public PackedSprite[] PS_Characters;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_Explanation;
	public PreviewCharacter previewCharacter;
	public Transform Tf_SelectedBling;

	private int SelectedIndex;
	/// <summary>
	/// Set only through SetShortTutorial; it chooses the branch in ConfirmCharacter.
	/// </summary>
	private bool OnShortTutorial;


	void Start()
	{
		for( int i = 0; i < Btns_Characters.Length; ++i ) {
			Btns_Characters[ i ].AddValueChangedDelegate( BtnsValueChangedDelegate );
			// Indexes PS_Characters with the button index, so it needs at least as many entries as
			// Btns_Characters.
			PS_Characters[ i ].SetUVs( new Rect( 0f, 0f, 1f, 1f ) );
			// Builds texture names by index, such as "Txt_MyPlayer0" for the first character.
			string TextureName = Mng_Text.CombineString( "Txt_MyPlayer", i.ToString() );
			string FullPath = Mng_Text.CombineString( "AssetBundle/Textures/", TextureName );
			PS_Characters[ i ].SetTexture( (Texture2D)Manager_AssetBundle.instance.GetObject( FullPath, "Prefabs", TextureName, typeof( Texture2D ) ) );
		}

		RenewPlayer( 0 );
	}

	public void SetShortTutorial()
	{
		OnShortTutorial = true;
	}

	private void BtnsValueChangedDelegate( IUIObject obj )
	{
		// The null check lets this popup work when no main UI exists.
		if( Mng_MainUI.instance != null && Mng_MainUI.instance.IsDoubleTap() ) {
			return;
		}

		for( int i = 0; i < Btns_Characters.Length; ++i ) {
			if( Btns_Characters[ i ].gameObject == obj.gameObject ) {
				RenewPlayer( i );
				break;
			}
		}
	}

	private void RenewPlayer( int CharacterIndex )
	{
		SelectedIndex = CharacterIndex;
		Tf_SelectedBling.position = Btns_Characters[ CharacterIndex ].transform.TransformPoint( 0, 0, -2 );
		
		Lbl_Name.Text = "[" + Localization.instance.Get( Mng_Text.CombineString( "CharacterName", CharacterIndex.ToString() ) ) + "]";
		Lbl_Explanation.Text = Localization.instance.Get( Mng_Text.CombineString( "CharacterExplanation", CharacterIndex.ToString() ) );

		// Clears the old model before building the chosen character with the current uniform,
		// weapon, wrist and finger types.
		previewCharacter.RemoveAll();		
		previewCharacter.CreateCharacter( CharacterIndex, 0, GameData.SelectedUniformType, GameData.SelectedWeaponType, GameData.SelectedWristType, GameData.SelectedFingerType, false, true );

	}


	void Click_BtnConfirm()
	{
		FrequentFunction.PlayOneShotAudio( "Audio/Voice/Tutorial/0/5" );

		// The message box calls "ConfirmCharacter" on this gameObject when OK is chosen.
		Mng_MessageBox.instance.CreateMessageBox_OKCancel( Localization.instance.Get( "QSelectCharacter" ), gameObject, "ConfirmCharacter" );
	}

	private void ConfirmCharacter()
	{
		GameData.user.CharacterIndex = SelectedIndex;


		// Flurry
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add( "Character", GameData.user.CharacterIndex.ToString() );
		Manager_Flurry.Instance.LogEvent( "Func_SelectCharacter", dic );

		// Turorial Value 분기
		if( OnShortTutorial == false ) {
			GameData.user.Tutorial = 1;
		} else {
			GameData.user.Tutorial = 6;				

			Pet pet = new Pet();
			int headType=0;
         	
			for(;;)
			{
				// Random.Range with ints excludes the upper bound, so head types are 0 to 164. The
				// loop repeats until it draws a head whose pet class is 0.
				headType = UnityEngine.Random.Range( 0, 165 );
				if(AbilityData.GetPetClass(headType)==0)
				{
					break;
				}
				
			}

			
			pet.TypeOfHead = headType;
			// The pet code is built from "P", the head type and the pet count before the purchase.
			pet.Code = GameData.GetSpecialCode( "P", pet.TypeOfHead, GameData.pets.Count );
			
			GameData.PurchaseGold( 5000, 0 );
			GameData.PurchasePet( pet, 0, 0 );
			GameData.SetSelectedPetCode( 0, pet.Code );
		}
		
		GameData.SaveGameData();

		Mng_Title mngTitle = ( Mng_Title ) FindObjectOfType( typeof( Mng_Title ) );
		if( mngTitle != null ) {

			mngTitle.GoToMainMenu();
		}
		
		
		Destroy( gameObject );
	}
}
