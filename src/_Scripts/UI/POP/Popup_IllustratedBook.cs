/*
 * Shows a paged catalogue of pets. Awake hooks each slot's button and works out MaxPage from the
 * pet total. RenewAll then updates the owned count, the arrow states, the current page's slots and
 * the detail panel for the selected slot. Only pet indices whose class is within GetMaxClassOfPets
 * count toward pages and slots.
 */
using UnityEngine;

public class Popup_IllustratedBook : PopupParent
{
	public SpriteText Lbl_PetCount;
	public IllustratedBookSlot[] Slots;
	public SpriteText Lbl_Number;
	public SpriteText Lbl_Name;
	public PackedSprite PS_Class;
	public UIButton Btn_ArrowLeft;
	public UIButton Btn_ArrowRight;
	public GameObject GO_Bling;
	public PreviewPet preview;
	
	int SelectedSlotIndex;
	int SelectedPetIndex;

	int CurrentPage;
	int MaxPage;
	SInt TotalCountOfPet = new SInt();
	
	protected override void Show()
	{
		Init ();
	}
	
	protected override void Hide()
	{
		preview.RemoveAll ();
	}

	protected override void Renew()
	{
		RenewAll ();
	}
	
	void Awake()
	{
		for(int i=0; i<Slots.Length; i++)
		{
			Slots[i].Btn_BG.AddValueChangedDelegate(SlotValueChangedDelegate);
		}
		
		TotalCountOfPet.set(VC_Function.GetTotalCountOfPets());
		// Zero-based last page: 20 pets with 8 slots gives 19/8 = 2, so pages 0 to 2.
		MaxPage = (TotalCountOfPet.get() - 1) / Slots.Length;
	}
	
	void Init()
	{
		CurrentPage = 0;
		SelectedSlotIndex = 0;
		SelectedPetIndex = 0;
	}
	
	public void RenewAll()
	{
		// Owned share as a percentage, e.g. 30 of 120 gives 25.
		float percent = ((float)GameData.GetCountOfPurchasePet() / (float)TotalCountOfPet.get())*100;
		Lbl_PetCount.Text = string.Format(Localization.instance.Get("IllustratedBookPetCount"), TotalCountOfPet.get().ToString("N0"), GameData.GetCountOfPurchasePet().ToString("N0"), percent.ToString("N0"));
		
		RenewArrow();
		RenewSlots();
		RenewPet ();
	}
	
	void RenewArrow()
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
	
	void RenewSlots()
	{
		int maxClass = VC_Function.GetMaxClassOfPets();
		int i=0;
		int count=0;
		
		// Walks pet indices from 0, counting only allowed classes, until earlier pages' worth have
		// been skipped; i ends at the first index of this page.
		while(true)
		{
			if(count >= Slots.Length * CurrentPage)
			{
				break;
			}
			
			if(AbilityData.GetPetClass(i) <= maxClass)
			{
				count++;
			}
				
			i++;
		}
		
		int j=0;
		int k=0;
		int tempIndex;
		while(true)
		{
			tempIndex = i+k;

			// Indices from 165 on deactivate each remaining slot, so the last page can be partly
			// empty.
			if(tempIndex < 165)
			{
				if(AbilityData.GetPetClass(tempIndex) <= maxClass)
				{
					Slots[j].Activate(tempIndex);
					j++;
				}
			}
			else
			{
				Slots[j].Deactivate();
				j++;
			}

			k++;
			
			if(j >= Slots.Length)
			{
				break;
			}
		}
	}
	
	void Click_BtnArrowLeft()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		CurrentPage--;
		
		if(CurrentPage < 0)
			CurrentPage = 0;
		
		RenewAll ();
	}
	
	void Click_BtnArrowRight()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		
		CurrentPage++;
		
		if(CurrentPage > MaxPage)
			CurrentPage = MaxPage;
		
		RenewAll ();
	}
	
	void SlotValueChangedDelegate(IUIObject obj)
	{
		// Returns without changing the selection when IsDoubleTap reports true.
		if(Mng_MainUI.instance.IsDoubleTap())
			return;
		
		for(int i=0; i<Slots.Length; i++)
		{
			if(Slots[i].Btn_BG.gameObject == obj.gameObject)
			{
				SelectedSlotIndex = i;
				RenewAll ();
				break;
			}
		}
	}

	void RenewPet()
	{
		// Moves the selection back to the nearest active slot, so a selection past the end of a
		// short last page lands on its last filled slot.
		while(true)
		{
			if(Slots[SelectedSlotIndex].gameObject.activeInHierarchy)
			{
				break;
			}
			
			if(SelectedSlotIndex > 0)
			{
				SelectedSlotIndex--;
			}
			else
			{
				break;
			}
		}
		
		// One-based number shown for the slot: page 2, slot 3 with 8 slots gives 2*8+3+1 = 20.
		int Number = CurrentPage* Slots.Length + SelectedSlotIndex + 1;
		Lbl_Number.Text = Mng_Text.CombineString (Localization.instance.Get("Number"), Number.ToString());
		
		GO_Bling.transform.position = Slots[SelectedSlotIndex].transform.TransformPoint(0,0,-5);

		IllustratedBookSlot ibs = Slots[SelectedSlotIndex].GetComponent<IllustratedBookSlot>();
		if(ibs != null)
		{
			SelectedPetIndex = ibs.PetIndex;
		}
		else
		{
			SelectedPetIndex = -1;	
		}
		
		if(SelectedPetIndex < 0)
			return;
		
		preview.CreatePet(SelectedPetIndex, 0, 0, 0);

		// Pets not yet collected are still shown, but locked.
		if(!GameData.IsExistPetInCollect (SelectedPetIndex))
		{
			preview.LockPet ();
		}
		
		Lbl_Name.Text = Mng_Text.GetPetName (SelectedPetIndex);
		PS_Class.PlayAnim (AbilityData.GetPetClass(SelectedPetIndex));
	}
	
	void Click_BtnExplanation()
	{
		Manager_Flurry.Instance.LogEvent("Click_PetBook_Explanation");
		Mng_MessageBox.instance.CreateMessageBox_Explanation(Localization.instance.Get(Mng_Text.CombineString("PE_", SelectedPetIndex.ToString())));
	}
}
