/*
 * Plays the reveal of a newly obtained pet. SetData records the pet in the collection, textures
 * the ball and may put the pet into a selected slot. It also prepares the name, class and preview
 * hidden, then starts PlayInCoroutine. The coroutine spins the ball, opens its cap and shows the
 * labels over about seven seconds, while FixedUpdate drives the spin and a hold-to-speed-up
 * option. Closing works only once the final label is shown.
 */
using UnityEngine;
using System.Collections;

public class Popup_GetPet : MonoBehaviour
{
	public GameObject GO_PetBall;
	public GameObject GO_Particles;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_TouchAnyScreen;
	public PackedSprite PS_Class;
	public PreviewPet preview;
	public Transform Tf_Ball;
	public Transform Tf_BallCap;
	public Transform Tf_CapTargetPos;
	
	float RotSpeed;
	
	bool AvailableTurboSpeed;
	public GameObject Lbl_TouchForSpeed;

	
	public void SetData(Pet pet, int BallType)
	{
		GameData.AddCollectPet (pet.TypeOfHead);
		
		SkinnedMeshRenderer skinmesh = GO_PetBall.GetComponentInChildren<SkinnedMeshRenderer>();
		if(skinmesh != null)
		{
			string BallName = Mng_Text.CombineString ("Txt_PetBall", BallType.ToString());
			string AssetName = Mng_Text.CombineString ("AssetBundle/Textures/", BallName);
			skinmesh.material.mainTexture = (Texture2D)Manager_AssetBundle.instance.GetObject(AssetName, "Prefabs", BallName, typeof(Texture2D));
		}
		
		// Slot choice: with one pet it goes to slot 0. With two pets and user level above 0, it
		// goes to slot 1 if slot 0 already holds an owned pet, else to slot 0. Otherwise no slot
		// is set.
		int SlotIndex = -1;
		if(GameData.pets.Count < 3)
		{
			if(GameData.pets.Count == 1)
			{
				SlotIndex = 0;
			}
			else if(GameData.pets.Count == 2)
			{
				if(GameData.user.GetLevel() > 0)
				{
					int idx = GameData.GetPetIndex(GameData.GetSelectedPetCode(0));
					if(idx >= 0)
					{
						SlotIndex = 1;
					}
					else
					{
						SlotIndex = 0;
					}
				}
			}
		}
		
		if(SlotIndex >= 0)
		{
			GameData.SetSelectedPetCode (SlotIndex, pet.Code);
		}

		Lbl_Name.Text = Mng_Text.GetPetName (pet.TypeOfHead);
		Lbl_Name.Hide (true);
		
		PS_Class.PlayAnim (AbilityData.GetPetClass (pet.TypeOfHead));
		PS_Class.Hide (true);
		
		preview.CreatePet (pet.TypeOfHead, pet.TypeOfLeg.get(), 0, 0);
		preview.gameObject.SetActive (false);

		AvailableTurboSpeed = false;
		// Speed-up is offered only once at least two pets are owned.
		if(GameData.pets.Count >= 2)
		{
			AvailableTurboSpeed = true;
		}
		Lbl_TouchForSpeed.SetActive(AvailableTurboSpeed);
		
		StartCoroutine (PlayInCoroutine (SlotIndex));
	}
	
	IEnumerator PlayInCoroutine(int SlotIndex)
	{
		Lbl_TouchAnyScreen.Hide (true);
		GO_Particles.SetActive(false);
		
		yield return new WaitForSeconds (1f);
		
		FrequentFunction.PlayOneShotAudio("Audio/Etc/GetPet0");
		GO_Particles.SetActive (true);

		// Any positive value starts the spin; FixedUpdate keeps raising it until it is set back to
		// 0.
		RotSpeed = 0.01f;
		
		yield return new WaitForSeconds (4);
	
		GO_Particles.SetActive (false);
		RotSpeed = 0;
		Tf_Ball.localRotation = Quaternion.identity;

		yield return new WaitForSeconds (1);
		
		FrequentFunction.PlayOneShotAudio("Audio/Etc/GetPet1");
		preview.gameObject.SetActive (true);
		iTween.MoveTo (Tf_BallCap.gameObject, iTween.Hash("position", Tf_CapTargetPos.position, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));		
		
		yield return new WaitForSeconds (0.5f);
		
		Lbl_Name.Hide (false);
		PS_Class.Hide (false);
		
		yield return new WaitForSeconds (0.5f);
		
		Lbl_TouchAnyScreen.Hide (false);				
		if(SlotIndex >= 0)
		{
			Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(SlotIndex);
		}
		
		if(GameData.user.Tutorial == 2)
		{
			if(GameData.pets.Count == 1)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Voice/Tutorial/1/1");
			}		
		}
	}	
	
	void FixedUpdate()
	{
		if(RotSpeed > 0)
		{
			// Spin speed grows by deltaTime times 1000 each step, so the ball accelerates for the
			// four seconds it spins.
			RotSpeed += Time.deltaTime * 1000;
			Tf_Ball.Rotate(0, Time.deltaTime * RotSpeed, 0);
		}

		if(AvailableTurboSpeed)
		{
			int TouchCount = 0;
			TouchCount = Input.touchCount;
			
			if(TouchCount > 0)
			{
				// Holding a touch runs the game five times faster, which also shortens the scaled
				// WaitForSeconds in the coroutine.
				Time.timeScale = 5;
			}
			else
			{
				Time.timeScale = 1;
			}
		}		
	}

	void Click_BtnClose()
	{
		// Ignores taps until the coroutine has revealed the last label.
		if(Lbl_TouchAnyScreen.IsHidden())
			return;

		if(GameData.user.Tutorial == 2)
		{
			if(GameData.pets.Count == 1)
			{
				Mng_MessageBox.instance.ShowTutorial(2);
			}		
		}
		
		Mng_Popup.instance.Click_BtnPets();
		Mng_Popup.instance.popupPet.gameObject.SendMessage("GoToLastPage");
		
		AvailableTurboSpeed = false;
		// Restores normal time before destroying, since FixedUpdate will no longer run to reset
		// it.
		Time.timeScale = 1;
		
		GameObject.Destroy (this.gameObject);
	}
}
