/*
 * Runs a pet-merge popup in which Init fixes the main pet and the player picks a second pet of the
 * same class and level 29 or more from paged slots. Init builds the candidate list pets, and
 * RenewAll draws the page label, arrows and slots. A slot tap sets TargetIndex and previews the
 * success rate. Compose validates the pair and asks for confirmation with ComposePet as the
 * callback. ComposePet charges gold or cash, rolls the outcome, saves, and starts a coroutine that
 * animates the merge, refreshes other popups and destroys this one. Index and TargetIndex hold
 * positions in GameData.pets, while paging uses positions in the local pets list, linked through
 * GetPetIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_ComposePet : MonoBehaviour 
{
    public GameObject GO_Before;
    public GameObject GO_After;
	public PreviewPet previewPet0;
	public PreviewPet previewPet1;
	public Transform Tf_Center;
	public UIButton Btn_ArrowLeft;
	public UIButton Btn_ArrowRight;
	public SpriteText Lbl_Page;
	public PetSlot[] Slots;
	public SpriteText Lbl_SuccessRate;
	public SpriteText Lbl_PriceGold;
	public SpriteText Lbl_PriceCash;
	public GameObject Btn_SafeCompose;
	public GameObject GO_Bling;

	/// <summary>
	/// True only while the merge animation runs. While it is true, FixedUpdate lets a touch speed
	/// up time.
	/// </summary>
	private bool AvailableTurboSpeed;
    /// <summary>
    /// Position of the main pet in GameData.pets.
    /// </summary>
    private int Index;
	/// <summary>
	/// Position in GameData.pets of the chosen second pet, or -1 when none is chosen. Every
	/// RenewSlots resets it.
	/// </summary>
	private int TargetIndex;
	private int CurrentPage;
	private int MaxPage;
	/// <summary>
	/// Candidates for the second pet, filtered in Init. Slot positions index this list, not
	/// GameData.pets.
	/// </summary>
	private List<Pet> pets = new List<Pet>();

	public void Init(int petIndex)
	{
		for(int i = 0; i < Slots.Length; i++)
		{
			// All slot buttons report taps to the same delegate, which finds the slot by comparing
			// game objects.
			Slots[i].Btn_BG.AddValueChangedDelegate(UnequipedSlotValueChangedDelegate);
		}
        GO_Before.SetActive(true);
		GO_After.SetActive(false);
		Btn_SafeCompose.SetActive(false);

		Index = petIndex;
		// An index outside GameData.pets closes the popup at once.
		if(Index < GameData.pets.Count)
		{
			Pet TmpPet = GameData.pets[Index];
			previewPet0.CreatePet(TmpPet.TypeOfHead, TmpPet.TypeOfLeg.get(), GameData.SelectedUniformType, TmpPet.GetRateRuneDamage());
			previewPet0.SetLayer(this.gameObject.layer);

			int TmpComposePrice_Gold = 0;
			int TmpComposePrice_Cash = 0;
			// The price depends only on the main pet's class. Both amounts are shown, and the two
			// compose buttons later choose one.
			PriceData.SetPriceOfComposePet(AbilityData.GetPetClass(TmpPet.TypeOfHead), ref TmpComposePrice_Gold, ref TmpComposePrice_Cash);

			Lbl_PriceGold.Text = TmpComposePrice_Gold.ToString("N0");
			Lbl_PriceCash.Text = TmpComposePrice_Cash.ToString("N0");

            CurrentPage = 0;
			int TmpClassOfPet = AbilityData.GetPetClass(TmpPet.TypeOfHead);
            for (int i = 0; i < GameData.pets.Count; i++)
			{
				// Candidates exclude the main pet itself by Code, must be level 29 or more, and
				// must share the main pet's class.
				if(TmpPet.Code != GameData.pets[i].Code && GameData.pets[i].Level.get() >= 29 && TmpClassOfPet == AbilityData.GetPetClass(GameData.pets[i].TypeOfHead))
				{
					pets.Add(GameData.pets[i]);
				}
			}

            RenewAll();
		}
		else
		{
			Click_BtnClose();
		}
    }

	public void RenewAll()
	{
		RenewPage();
		RenewArrow();
		RenewSlots();
	}

    private void RenewPage()
	{
		if(pets.Count > 0)
		{
			// Gives the zero-based last page. Seven candidates in 3 slots give (7 - 1) / 3 = 2,
			// shown as "1/3", and no candidates still give one page, "1/1".
			MaxPage = (pets.Count - 1) / Slots.Length;
		}
		else
		{
			MaxPage = 0;
		}
		Lbl_Page.Text = (CurrentPage + 1).ToString() + "/" + (MaxPage + 1).ToString();
	}

	private void RenewArrow()
	{
		if(CurrentPage == 0)
		{
			Btn_ArrowLeft.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else
		{
			Btn_ArrowLeft.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}

		if(CurrentPage < MaxPage)
		{
			Btn_ArrowRight.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			Btn_ArrowRight.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}

	private void RenewSlots()
	{
		Lbl_SuccessRate.Text = string.Empty;
		// Changing page drops the chosen partner, its preview and the highlight, so Compose asks
		// for a new choice.
		TargetIndex = -1;
		previewPet1.RemoveAll();
		GO_Bling.SetActive(false);
		for (int i = 0; i < Slots.Length; i++)
		{
            // On page 1 with 3 slots, slot 2 shows candidate 1 * 3 + 2 = 5. That number is
            // translated into a GameData.pets position before the slot is activated.
            int slotPetIndex = CurrentPage * Slots.Length + i;
            if(slotPetIndex < pets.Count)
            {
                slotPetIndex = GetPetIndex(slotPetIndex);
                Slots[i].Activate(slotPetIndex);
            }
            else
            {
                Slots[i].Deactivate();
            }
		}
	}

	private void Click_BtnArrowLeft()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		CurrentPage--;
		if(CurrentPage < 0)
		{
			CurrentPage = 0;
		}
		RenewAll();
	}
	
	private void Click_BtnArrowRight()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		CurrentPage++;
		if(CurrentPage > MaxPage)
		{
			CurrentPage = MaxPage;
		}
		RenewAll();
	}

    private void UnequipedSlotValueChangedDelegate(IUIObject obj)
	{
		// A double tap is ignored and leaves the current choice unchanged.
		if(Mng_MainUI.instance.IsDoubleTap())
		{
			return;
		}

        for (int i = 0; i < Slots.Length; i++)
		{
			if(obj.gameObject == Slots[i].Btn_BG.gameObject)
			{
				RenewOtherPet(i);
				break;
			}
		}
	}

	private void RenewOtherPet(int slotIndex)
	{
		GO_Bling.SetActive(true);
		GO_Bling.transform.position = Slots[slotIndex].Btn_BG.transform.TransformPoint(0f, 0f, -5f);
		// Uses the same page arithmetic as RenewSlots, then replaces the candidate position with
		// the pet's position in GameData.pets.
		TargetIndex = CurrentPage * Slots.Length + slotIndex;
        TargetIndex = GetPetIndex(TargetIndex);
		Pet TmpPet = GameData.pets[TargetIndex];
		previewPet1.CreatePet(TmpPet.TypeOfHead, TmpPet.TypeOfLeg.get(), GameData.SelectedUniformType, TmpPet.GetRateRuneDamage());
		previewPet1.SetLayer(this.gameObject.layer);

		float TmpSuccessRateValue = AbilityData.GetSuccessRateComposePet(GameData.pets[Index], GameData.pets[TargetIndex]);
		// The rate is a fraction shown as a whole percent, so 0.35 displays as 35.
		string TmpSuccessRateStr = (TmpSuccessRateValue * 100f).ToString("N0");
		Lbl_SuccessRate.Text = string.Format(Localization.instance.Get("SuccessRateComposePet"), TmpSuccessRateStr);
		Btn_SafeCompose.SetActive(false);
	}

	private void Click_BtnCompose0()
	{
		Compose(0);
	}
	
	private void Click_BtnCompose1()
	{
		Compose(1);
	}

	private void Compose(int PurchaseLevel)
	{
		// TargetIndex stays -1 until a slot is tapped.
		if(TargetIndex < 0 || Index < 0)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("SelectOtherPetForCompose"));
			return;
		}

		Pet TmpPetMain = GameData.pets[Index];
		Pet TmpPetSub = GameData.pets[TargetIndex];

		int TmpMaxClassOfPets = VC_Function.GetMaxClassOfPets();

		if(AbilityData.GetPetClass(TmpPetMain.TypeOfHead) >= TmpMaxClassOfPets || AbilityData.GetPetClass(TmpPetSub.TypeOfHead) >= TmpMaxClassOfPets)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotSelectMaxClassPet"));
			return;
		}

		if (Index == TargetIndex)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotComposeSamePet"));
			return;
		}

		bool IsEqualedPet = false;
		// Checks both equipped pet slots reported by GameData, because an equipped pet cannot be
		// used up in a merge.
		for (int i = 0; i < 2; i++)
		{
			if(TmpPetSub.Code == GameData.GetSelectedPetCode(i))
			{
				IsEqualedPet = true;
				break;
			}
		}

		if (IsEqualedPet)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotComposeEquipedPet"));
			return;
		}

		int classOfPet = AbilityData.GetPetClass(TmpPetMain.TypeOfHead);
		if (classOfPet != AbilityData.GetPetClass(TmpPetSub.TypeOfHead))
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("CanNotSelectOtherPetForCompose"));
			return;
		}

		// Applies the same rules as Init's filter, checked again against the pets as they are now.
		if (TmpPetSub.Level.get() < 29)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("NeedToMaxLevelForComposePet"));
			return;
		}

		string msgKey = "QComposePet0";
		if(PurchaseLevel == 1)
		{
			msgKey = "QComposePet1";
		}

		// The confirmation passes PurchaseLevel to ComposePet: 0 pays with gold and 1 pays with
		// cash.
		Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get(msgKey), this.gameObject, "ComposePet", PurchaseLevel);
	}

	private void ComposePet(int PurchaseLevel)
	{
		Pet TmpPetMain = GameData.pets[Index];
		Pet TmpPetSub = GameData.pets[TargetIndex];
		int TmpPrice_Gold = 0;
		int TmpPrice_Cash = 0;
		
		int classOfPet = AbilityData.GetPetClass(TmpPetMain.TypeOfHead);
		PriceData.SetPriceOfComposePet(classOfPet, ref TmpPrice_Gold, ref TmpPrice_Cash);
		// Keeps only the chosen currency. With prices of 1,000 gold and 30 cash, level 0 charges
		// 1,000 gold and level 1 charges 30 cash.
		if(PurchaseLevel == 0)
		{
			TmpPrice_Cash = 0;
		}
		else
		{
			TmpPrice_Gold = 0;
		}
		
		// If the chosen currency's price is zero or the money is short, the popup closes without
		// merging.
		if((TmpPrice_Gold > 0 && Mng_MainUI.instance.IsEnoughGold(TmpPrice_Gold)) || (TmpPrice_Cash > 0 && Mng_MainUI.instance.IsEnoughCash(TmpPrice_Cash)))
		{
			if(TmpPrice_Gold > 0)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
				// Money is taken before the roll, so it is spent whether the merge succeeds or
				// fails.
				GameData.user.Gold.Add(-TmpPrice_Gold);
			}
			if(TmpPrice_Cash > 0)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
				GameData.user.Cash.Add(-TmpPrice_Cash);
			}
			Mng_MainUI.instance.Renew_Wallet(false);
			
			float TmpSuccessRate = AbilityData.GetSuccessRateComposePet(TmpPetMain, TmpPetSub);

			bool IsSuccess = false;
			int TmpPoint = 0;
			// The merge succeeds when the draw is at or below the rate, so a rate of 0.3 succeeds
			// on about three draws in ten.
			if(UnityEngine.Random.Range(0f, 1f) <= TmpSuccessRate)
			{
				int TmpTypeOfHead = 0;
				// Draws random head types until one belongs to the next class up. This depends on
				// the range holding a type of class classOfPet + 1; Compose has already refused
				// pets at the maximum class.
				while(true)
				{
					TmpTypeOfHead = FrequentFunction.GetRandomValue(0, 165);
					if((classOfPet + 1) == AbilityData.GetPetClass(TmpTypeOfHead))
					{
						break;
					}
				}
				TmpPetMain.TypeOfHead = TmpTypeOfHead;
				// The main pet keeps its Code but gets the new head and fresh ability rates. The
				// new head is also added to the collection.
				TmpPetMain.InitAbilitiesRate(false);
				GameData.pets[Index] = TmpPetMain;
				GameData.AddCollectPet(TmpPetMain.TypeOfHead);
				IsSuccess = true;
				TmpPoint = 1;
			}

			if(IsSuccess)
			{
				// Only a success removes the second pet, so after a failure both pets remain.
				GameData.RemovePet(TmpPetSub.Code);
			}

			// The outcome is stored before any of the animation runs.
			GameData.SaveGameData();

			//Flurry이벤트
			Dictionary<string, string> TmpMapFlurry = new Dictionary<string, string>();
			TmpMapFlurry.Add("Class", classOfPet.ToString());
			TmpMapFlurry.Add("Success", IsSuccess.ToString());
			Manager_Flurry.Instance.LogEvent("Func_PetCompose", TmpMapFlurry);

            //여기서 연출들어간다~
			StartCoroutine(ComposePetInCoroutine(TmpPetMain.Code, IsSuccess));
		}
		else
		{
			Click_BtnClose();
		}
	}

	private IEnumerator ComposePetInCoroutine(string selectedPetCode, bool IsSuccess)
	{
		// WaitForSeconds uses scaled time, so a touch that raises timeScale shortens every wait
		// below.
		AvailableTurboSpeed = true;

        GO_Before.SetActive(false);

		yield return new WaitForSeconds(1f);
		float AnimTime = 1f;
		iTween.MoveTo(previewPet0.gameObject, iTween.Hash("position", Tf_Center.position, "time", AnimTime, "easeType", iTween.EaseType.easeInBack));
		iTween.MoveTo(previewPet1.gameObject, iTween.Hash("position", Tf_Center.position, "time", AnimTime, "easeType", iTween.EaseType.easeInBack));

		yield return new WaitForSeconds(AnimTime);
		FrequentFunction.PlayOneShotAudio("Audio/Etc/Evolution");

		//이펙트를 생성
		Vector3 SpawnPos = previewPet0.Tf_Parent.localPosition;
		SpawnPos.x = 0f;
		SpawnPos += Tf_Center.position;
		SpawnPos -= Vector3.forward * 100f;
		GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Etc/Pf_Evolution", typeof(GameObject)), SpawnPos, Quaternion.identity);
		if (effect != null)
		{
			effect.transform.parent = Tf_Center;
		}

		previewPet0.RemoveAll();
		previewPet1.RemoveAll();
		
		previewPet0.gameObject.SetActive(false);
		previewPet1.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.25f);
		previewPet0.transform.position = Tf_Center.position;
		previewPet0.gameObject.SetActive(true);

		// Index is found again from the Code after the removal.
		Index = GameData.GetPetIndex(selectedPetCode);
		Pet TmpPet = GameData.pets[Index];
		previewPet0.CreatePet(TmpPet.TypeOfHead, TmpPet.TypeOfLeg.get(), GameData.SelectedUniformType, TmpPet.GetRateRuneDamage());
		previewPet0.SetLayer(this.gameObject.layer);
		
		yield return new WaitForSeconds(2f);
		Mng_Popup.instance.popupPet.RenewPopup();
        Mng_Popup.instance.popupPetInfo.RenewPopup(Index);
		
		// If the main pet is equipped in either slot, the main menu's preview for that slot is
		// redrawn.
		for (int i = 0; i < 2; i++)
		{
			if (selectedPetCode == GameData.GetSelectedPetCode(i))
			{
				Mng_MainUI.instance.MngMainMenu.RenewPreviewPet(i);
				break;
			}
		}

		string msgKey = string.Empty;
		if (IsSuccess)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/UpgradeSuccess");
			msgKey = "ComposePetSuccess";
		}
		else
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/FailVaporize");
			msgKey = "ComposePetFail";
		}

		Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get(msgKey));
		// Closing also resets timeScale, which ends any speed-up.
		Click_BtnClose();
	}

    /// <summary>
    /// Maps a position in the local pets list to the position of the same Code in GameData.pets.
    /// Returns -1 when no pet with that Code remains.
    /// </summary>
    public int GetPetIndex(int CurrentIndex)
    {
        int petIndex = -1;
        for (int i = 0; i < GameData.pets.Count; i++)
        {
            if (pets[CurrentIndex].Code == GameData.pets[i].Code)
            {
                petIndex = i;
                break;
            }
        }

        return petIndex;
    }

	void FixedUpdate()
	{
		if(AvailableTurboSpeed)
		{
			int touchCount = Input.touchCount;
			if(touchCount > 0)
			{
				// While the animation flag is set, holding any touch runs the game five times
				// faster, and releasing it returns to normal speed.
				Time.timeScale = 5.0f;
			}
			else
			{
				Time.timeScale = 1.0f;
			}
		}
	}

	void Click_BtnClose()
	{
        // timeScale is restored before Destroy so the speed-up does not outlive the popup.
        pets.Clear();
		AvailableTurboSpeed = false;
		Time.timeScale = 1.0f;
        Destroy(this.gameObject);
	}
}
