/*
 * Fills a player profile panel with one PlayerData record: name, portrait, league, nickname, tier,
 * scores, book progress, equipment, rune damage, and 3D previews of the character, two pets, an
 * animal and a bird. RenewUI calls Hide first, then writes only what the data passes its checks
 * for, so any slot that a check skips stays blank. Many view fields are null-checked, so panels
 * that lack some of them can still use this script. The finger slot, rune label, animal and bird
 * are also gated by VC_Function.CheckVersion.
 */
using UnityEngine;

public class UserPreview : MonoBehaviour 
{	
	public SpriteText Lbl_Name = null;
	public PackedSprite PS_Image = null;
	public PackedSprite PS_League = null;
	
	public SpriteText Lbl_NickName = null;
	public SpriteText Lbl_LeagueName = null;
	public SpriteText Lbl_Tier = null;
	
	public PreviewCharacter previewCharacter = null;
	public PreviewAnimal previewAnimal = null;
	public PreviewBird previewBird = null;
	/// <summary>
	/// Holds two pet previews. RenewUI fills index 0 from pet0 and index 1 from pet1, and Hide
	/// clears each element.
	/// </summary>
	public PreviewPet[] previewPets = new PreviewPet[2];
	
	public SpriteText Lbl_Pet0Name = null;
	public SpriteText Lbl_Pet0Level = null;
	public PackedSprite PS_Pet0Class = null;
	public PackedSprite PS_Pet0Skill = null;
	public PackedSprite PS_Pet0Condition = null;
	
	public SpriteText Lbl_Pet1Name = null;
	public SpriteText Lbl_Pet1Level = null;
	public PackedSprite PS_Pet1Class = null;
	public PackedSprite PS_Pet1Skill = null;
	public PackedSprite PS_Pet1Condition = null;
	
	public PackedSprite PS_Weapon = null;
	public SpriteText Lbl_WeaponLevel = null;
	public PackedSprite PS_Wrist = null;
	public SpriteText Lbl_WristLevel = null;
	
	public GameObject GO_Finger = null;
	public PackedSprite PS_Finger = null;
	public SpriteText Lbl_FingerLevel = null;
	
	public SpriteText Lbl_RuneDamage = null;
	
	public SpriteText Lbl_TopPoint = null;
	public SpriteText Lbl_KillCount = null;
	
	public UIProgressBar Prg_Book = null;
	public SpriteText Lbl_Book = null;
	
	public SpriteText Lbl_InviteFriend = null;
	
	/// <summary>
	/// Puts the panel in its empty state. Labels become empty strings, icons are hidden and the
	/// previews are cleared.
	/// </summary>
	public void Hide()
	{		
		if(Lbl_Name != null)
			Lbl_Name.Text = string.Empty;
		
        if (PS_Image != null) {
            // Clears the portrait texture instead of hiding the sprite. RenewUI loads a new one
            // unless the user is "ComputerMission".
            PS_Image.gameObject.renderer.material.mainTexture = null;
        }

        if (PS_League != null) {
            PS_League.Hide(true);
        }

		if(Lbl_NickName != null)
			Lbl_NickName.Text = string.Empty;
        if (Lbl_LeagueName != null) {
            Lbl_LeagueName.Text = string.Empty;
        }

        if (Lbl_Tier != null) {
			Lbl_Tier.Text = string.Empty;
		}
		
		if(Lbl_TopPoint != null)
			Lbl_TopPoint.Text = string.Empty;
        if(Lbl_KillCount != null)
			Lbl_KillCount.Text = string.Empty;
		
		if(Lbl_Book != null)
			Lbl_Book.Text = string.Empty;
		
		if(Lbl_InviteFriend != null)
			Lbl_InviteFriend.Text = string.Empty;
		
		if(Lbl_RuneDamage != null)
			Lbl_RuneDamage.Text = string.Empty;
		
		if(Lbl_Pet0Name != null)
			Lbl_Pet0Name.Text = string.Empty;
		Lbl_Pet0Level.Text = string.Empty;
		if (PS_Pet0Class != null) {
			PS_Pet0Class.Hide(true);
		}
		if(PS_Pet0Skill != null) {
			PS_Pet0Skill.Hide(true);
		}
		if(PS_Pet0Condition != null) {
			PS_Pet0Condition.Hide(true);
		}
		
		if(Lbl_Pet1Name != null)
			Lbl_Pet1Name.Text = string.Empty;
		Lbl_Pet1Level.Text = string.Empty;
		if (PS_Pet1Class != null) {
			PS_Pet1Class.Hide(true);
		}
		if(PS_Pet1Skill != null) {
			PS_Pet1Skill.Hide(true);
		}
		if(PS_Pet1Condition != null) {
			PS_Pet1Condition.Hide(true);
		}
		
		// Empty equipment slots show "-". RenewUI writes the same text when an item type is
		// negative.
		PS_Weapon.Hide(true);
		Lbl_WeaponLevel.Text = "-";
		PS_Wrist.Hide(true);
		Lbl_WristLevel.Text = "-";
		if(GO_Finger != null)
			GO_Finger.SetActive(false);
		PS_Finger.Hide(true);
		Lbl_FingerLevel.Text = "-";
		
		// Clearing the 3D models here keeps any pet, animal or bird that RenewUI skips from still
		// showing the previous player's model.
		previewCharacter.RemoveAll();
        for(int i=0; i<previewPets.Length; i++)
            previewPets[i].RemoveAll();
		if(previewAnimal != null)
			previewAnimal.RemoveAll();
		if(previewBird != null)
			previewBird.RemoveAll();
	}
	
    /// <summary>
    /// Rebuilds the whole panel for pData. It resets through Hide first, so it can be called again
    /// for another player.
    /// </summary>
    public void RenewUI(PlayerData pData, bool DownLoadImage) 
	{
		Hide();
		
		if(Lbl_Name != null) {
			Lbl_Name.Text = pData.NickName;
		}
		
		// For the "ComputerMission" user ID no portrait is requested, so the texture cleared by
		// Hide stays empty.
		if(!string.Equals(pData.UserID, "ComputerMission")) {
			if (PS_Image != null) {
				RenderingEffect.instance.LoadUserImage(PS_Image, pData.URL_ImageUser, pData.FacebookID, pData.TrainerType, true, 128);
            }
        }

        if (PS_League != null) {
            PS_League.Hide(false);
            // The league number picks the animation frame of the league icon.
            PS_League.PlayAnim(pData.League);
        }
		
		if (Lbl_NickName != null) {
            int nickNameIndex = 0;
            float progress = 0f;
            // GetNickNameIndex fills nickNameIndex from the kill count through a ref parameter.
            // The progress value it also fills is not used here.
            GameData.GetNickNameIndex(pData.KillCount, ref nickNameIndex, ref progress);
			Lbl_NickName.Text = string.Format(Localization.instance.Get("NickNameFormat"), Localization.instance.Get(Mng_Text.CombineString("NickName", nickNameIndex.ToString())));
		}

        if (Lbl_LeagueName != null) {
            Lbl_LeagueName.Text = Localization.instance.Get(Mng_Text.CombineString("LeagueName", pData.League.ToString()));
        }
		
		if (Lbl_Tier != null) {
				// Adds one to Tier for display, so a Tier of 0 is shown as 1.
				Lbl_Tier.Text = Mng_Text.CombineString(Localization.instance.Get("Tier"), (pData.Tier + 1).ToString());
		}
        if (Lbl_TopPoint != null)
        {
            // "N0" groups thousands with no decimals in the current culture, so 12345 becomes
            // "12,345" under an English culture.
            Lbl_TopPoint.Text = string.Format(Localization.instance.Get("TopPointFormat"), pData.TopPoint.ToString("N0"));
        }
		
        if (Lbl_KillCount != null) {
			Lbl_KillCount.Text = string.Format(Localization.instance.Get("KillCount"), pData.KillCount.ToString("N0"));
		}
		
		int BookCount = pData.Book;
		if (Lbl_Book != null) {
			Lbl_Book.Text = string.Format(Localization.instance.Get("IllustratedBookPetCount1"), BookCount.ToString("N0"));
		}
		if(Prg_Book != null) {
			// This is the fraction of all pets recorded in the book. For example, 30 of 120 gives
			// 0.25 for the bar, and the text gets "25".
			float value = (float)BookCount / (float)VC_Function.GetTotalCountOfPets();
			Prg_Book.Value = value;
			Prg_Book.Text = string.Format(Localization.instance.Get("IllustratedBookPrgValue"), (value*100f).ToString("N0"));
		}
		
		if(Lbl_InviteFriend != null)
			Lbl_InviteFriend.Text = string.Format(Localization.instance.Get("InviteFriendFormat"), pData.InviteFriend.ToString("N0"));
		
		// (0/X) 장비
		int IType_Weapon = pData.weapon.Type;
		int IType_Wrist = pData.wrist.Type;
		int IType_Finger = pData.finger.Type;
		
		// A negative equipment type means the slot is empty. Otherwise the type picks the icon
		// frame and the level is shown.
		if(IType_Weapon >= 0) {
			PS_Weapon.Hide(false);
			PS_Weapon.PlayAnim(IType_Weapon);			
			Lbl_WeaponLevel.Text = pData.weapon.Level.get().ToString();
		}
		else {
			PS_Weapon.Hide(true);
			Lbl_WeaponLevel.Text = "-";
		}
		
		if(IType_Wrist >= 0) {		
			PS_Wrist.Hide(false);
			PS_Wrist.PlayAnim(IType_Wrist);
			Lbl_WristLevel.Text = pData.wrist.Level.get().ToString();
		}
		else {
			PS_Wrist.Hide(true);
			Lbl_WristLevel.Text = "-";
		}
		
		if (GO_Finger != null) {
			// The finger slot's object is shown only when CheckVersion(2) passes. The finger icon
			// and level are still set below either way.
			if(VC_Function.CheckVersion(2)) {
				GO_Finger.SetActive(true);
			}
			else {
				GO_Finger.SetActive(false);
			}
		}
		
		if(IType_Finger >= 0) {
			PS_Finger.Hide(false);
			PS_Finger.PlayAnim(IType_Finger);
			Lbl_FingerLevel.Text = pData.finger.Level.get().ToString();
		}
		else {
			PS_Finger.Hide(true);
			Lbl_FingerLevel.Text = "-";
		}
		
		// (1/X) 유저 캐릭터 정보
		if (Lbl_RuneDamage != null) {
			if(VC_Function.CheckVersion(2)) {
				Lbl_RuneDamage.gameObject.SetActive(true);
				
				int runeDamage = pData.RuneDamage;
				// A rune damage of zero or less leaves the label blank instead of showing a zero.
				if(runeDamage > 0) {
					Lbl_RuneDamage.Text = string.Format(Localization.instance.Get("RuneDamage"), runeDamage.ToString("N0"));
				}
				else {
					Lbl_RuneDamage.Text = string.Empty;
				}
			}
			else {
				Lbl_RuneDamage.gameObject.SetActive(false);
			}
		}
		
		// Equipment types are passed as read, so empty slots reach the character preview as
		// negative values.
		previewCharacter.CreateCharacter(pData.TrainerType,
            pData.TopPoint,
			pData.uniform.Type,
			IType_Weapon, IType_Wrist, IType_Finger,
			false, true);
		
		// (2/X) 펫 0~1
		int maxClassofPets = VC_Function.GetMaxClassOfPets();
		int maxPetLegType = VC_Function.GetMaxPetLegType();
        // The pet is shown only if its head and leg types are non-negative and within the current
        // maxima for pet class and leg type. Otherwise the slot keeps the blank state from Hide.
        if(pData.pet0.TypeOfHead >= 0 && pData.pet0.TypeOfLeg.get() >= 0 && AbilityData.GetPetClass(pData.pet0.TypeOfHead) <= maxClassofPets && pData.pet0.TypeOfLeg.get() <= maxPetLegType) {
			if(Lbl_Pet0Name != null)
				Lbl_Pet0Name.Text = Mng_Text.GetPetName(pData.pet0.TypeOfHead);
            // The stored level is shown plus one, so a stored level of 0 appears as 1.
            Lbl_Pet0Level.Text = Mng_Text.CombineString(Localization.instance.Get("Level"), (pData.pet0.Level.get() + 1).ToString());
			if (PS_Pet0Class != null) {
				PS_Pet0Class.Hide(false);
                PS_Pet0Class.PlayAnim(AbilityData.GetPetClass(pData.pet0.TypeOfHead));
			}
			// The skill icon needs a stored level of 29 or more, which is a displayed level of 30
			// or more.
			if(PS_Pet0Skill != null && pData.pet0.Level.get() >= 29) {
				PS_Pet0Skill.Hide(false);
				PS_Pet0Skill.PlayAnim(pData.pet0.Skill.get());
			}
			if(PS_Pet0Condition != null) {
				PS_Pet0Condition.Hide(false);
				PS_Pet0Condition.PlayAnim(pData.pet0.Condition.get());
			}
            previewPets[0].CreatePet(pData.pet0.TypeOfHead, pData.pet0.TypeOfLeg.get(), pData.uniform.Type, pData.pet0.GetRateRuneDamage());
		}

        // Pet 1 follows the same checks and display steps as pet 0, filling the second label set
        // and preview slot.
        if (pData.pet1.TypeOfHead >= 0 && pData.pet1.TypeOfLeg.get() >= 0 && AbilityData.GetPetClass(pData.pet1.TypeOfHead) <= maxClassofPets && pData.pet1.TypeOfLeg.get() <= maxPetLegType) {
			if(Lbl_Pet1Name != null)
				Lbl_Pet1Name.Text = Mng_Text.GetPetName(pData.pet1.TypeOfHead);
            Lbl_Pet1Level.Text = Mng_Text.CombineString(Localization.instance.Get("Level"), (pData.pet1.Level.get() + 1).ToString());
			if (PS_Pet1Class != null) {
				PS_Pet1Class.Hide(false);
                PS_Pet1Class.PlayAnim(AbilityData.GetPetClass(pData.pet1.TypeOfHead));
			}
			if(PS_Pet1Skill != null && pData.pet1.Level.get() >= 29) {
				PS_Pet1Skill.Hide(false);
				PS_Pet1Skill.PlayAnim(pData.pet1.Skill.get());
			}
			if(PS_Pet1Condition != null) {
				PS_Pet1Condition.Hide(false);
				PS_Pet1Condition.PlayAnim(pData.pet1.Condition.get());
			}
            previewPets[1].CreatePet(pData.pet1.TypeOfHead, pData.pet1.TypeOfLeg.get(), pData.uniform.Type, pData.pet1.GetRateRuneDamage());
		} 
	
		if (previewAnimal != null) {
			if(VC_Function.CheckVersion(4)) {
				previewAnimal.gameObject.SetActive(true);
				// With the version check passed, the animal object is shown, but a model is
				// created only for a non-negative animal type.
				if(pData.animal.Type >= 0) {
					previewAnimal.CreateAnimal(pData.animal.Type, true);
				}
			}
			else {
				previewAnimal.gameObject.SetActive(false);
			}
		}
		if (previewBird != null) {
			if(VC_Function.CheckVersion(5)) {
				previewBird.gameObject.SetActive(true);
				// The same rule holds for the bird: the object is shown under CheckVersion(5), and
				// a model is built only when the bird value is non-negative.
				if(pData.bird >= 0) {
					previewBird.CreateBird(pData.bird, true);
				}
			}
			else {
				previewBird.gameObject.SetActive(false);
			}
		}
	}
}
