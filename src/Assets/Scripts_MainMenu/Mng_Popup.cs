/*
 * Manages the main menu's popups: most are fixed PopupParent objects moved into one of the indexed
 * frames, and a few are prefabs spawned from Resources. ShowPopup and HideTargetPopup keep
 * Popup_FrameChild in step with Popup_Frame, so each frame holds at most one popup. Opening a
 * popup into an empty frame pushes a layer onto a black curtain stack, and closing a frame with
 * the curtain flag set pops one. Fade-in starts only on the first layer and fade-out only after
 * the last one is removed. While either fade runs, ShowPopup ignores calls. Race entry is gated by
 * the server hour and a per-window race count.
 */
using UnityEngine;
using System.Collections;

public class Mng_Popup : MonoBehaviour
{
	public UIButton			BlackCurtain;
	public GameObject 		BtnX;
	
	/// <summary>
	/// Frames are addressed by index in ShowPopup; the callers here use 0, 1 and 2, so this array
	/// and both label arrays need at least three entries in matching order.
	/// </summary>
	public GameObject[]		Popup_Frame;
	/// <summary>
	/// Parallel to Popup_Frame: slot i holds the popup parented under frame i, or null when that
	/// frame is empty.
	/// </summary>
	private PopupParent[]	Popup_FrameChild;
	
	public SpriteText[]		Lbl_PopupTitle;
	public SpriteText[]		Lbl_PopupExplanation;
	
	//Popup;
	public PopupParent 	popupPet;
	public PopupParent 	popupPetInfo;
	public PopupParent 	popupWeapon;
	public PopupParent 	popupWrist;
	public PopupParent 	popupFinger;
	public PopupParent 	popupUniform;
	public PopupParent 	popupAnimal;
	public PopupParent 	popupBird;
	public PopupParent 	popupWallet;
	public PopupParent 	popupSetting;
	public PopupParent 	popupIllustratedBook;
	public PopupParent 	popupFriendInfo;
	public PopupParent 	popupFriendList;
	public PopupParent	popupMissionInfo;
	public PopupParent	popupRunes;
	public PopupParent 	popupMailbox;
	
	/// <summary>
	/// True while either fade coroutine runs; ShowPopup returns at once during that time.
	/// </summary>
	private bool			FadeAnimBlackCurtain = false;
	/// <summary>
	/// Stack of curtain z values, one per frame opened from empty; the last entry is where the
	/// curtain sits. It holds boxed floats, hence the (float) casts on read.
	/// </summary>
	public ArrayList 		LayerOfCurtain = new ArrayList();
	
	static private Mng_Popup s_Instance = null;
	/// <summary>
	/// Found on first access and cached; OnApplicationQuit clears the cache.
	/// </summary>
	static public Mng_Popup instance{ get { if(s_Instance == null) s_Instance = FindObjectOfType(typeof(Mng_Popup)) as Mng_Popup; return s_Instance;} }
	void OnApplicationQuit(){s_Instance = null;}
	
	
	void Start()
	{
		// Starts fully transparent so the first fade-in rises from alpha 0.
		BlackCurtain.Color = new Color(0,0,0,0);
		BlackCurtain.gameObject.SetActive(false);	
		// All slots start null, meaning no frame holds a popup yet.
		Popup_FrameChild = new PopupParent[Popup_Frame.Length];
		for(int i=0; i<Popup_Frame.Length; i++)
		{
			Popup_Frame[i].SetActive(false);			
		}
		popupPet.gameObject.SetActive(false);
		popupPetInfo.gameObject.SetActive(false);
		popupWeapon.gameObject.SetActive(false);
		popupWrist.gameObject.SetActive(false);
		popupFinger.gameObject.SetActive(false);
		popupUniform.gameObject.SetActive(false);
		popupAnimal.gameObject.SetActive(false);
		popupBird.gameObject.SetActive(false);
		popupWallet.gameObject.SetActive(false);
		popupSetting.gameObject.SetActive(false);
		popupIllustratedBook.gameObject.SetActive(false);
		popupFriendInfo.gameObject.SetActive(false);
		popupFriendList.gameObject.SetActive(false);
		popupMissionInfo.gameObject.SetActive(false);
		popupRunes.gameObject.SetActive(false);
		popupMailbox.gameObject.SetActive(false);
	}
	
	public void Click_BtnPets()			
	{		
		Manager_Flurry.Instance.LogEvent("Click_Main_Pets");
		ShowPopup(popupPet, 0, "PopupPet", string.Empty);
	}
	
	void Click_BtnWeapons()			
	{
		Manager_Flurry.Instance.LogEvent("Click_Main_Weapons");
		ShowPopup(popupWeapon, 0, "PopupWeapon", "PopupWeaponExplanation");		
	}
	
	public void Click_BtnRunes()
	{
		// Returns with no sound or message when VC_Function.CheckVersion(2) is false.
		if(!VC_Function.CheckVersion(2))	return;
		
		Manager_Flurry.Instance.LogEvent("Click_Main_Runes");
		ShowPopup(popupRunes, 0, "PopupRunes", "PopupRunesExplanation");
	}
	
	public void Click_BtnMailbox()
	{
		Manager_Flurry.Instance.LogEvent("Click_Main_MailBox");
		ShowPopup(popupMailbox, 2, "PopupMailbox", "PopupMailboxExplanation");
	}
	
	void Click_BtnWrist()			
	{
		// Below level 2 the player gets a refusal sound and a box built from the
		// MissionLimitAbility format, filled with the localized text for "StageName" combined with
		// 1. The same pattern below pairs level 4 with 3, level 5 with 4 and level 1 with 0.
		if(GameData.user.GetLevel() < 2)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(
				string.Format(Localization.instance.Get("MissionLimitAbility"), Localization.instance.Get(Mng_Text.CombineString("StageName", 1.ToString()))));
			return;	
		}
		
		Manager_Flurry.Instance.LogEvent("Click_Main_Wrists");
		ShowPopup(popupWrist, 0, "PopupWrist", "PopupWristExplanation");
	}
	
	void Click_BtnFinger()			
	{
		if(!VC_Function.CheckVersion(2))	return;
		
		if(GameData.user.GetLevel() < 4)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(
				string.Format(Localization.instance.Get("MissionLimitAbility"), Localization.instance.Get(Mng_Text.CombineString("StageName", 3.ToString()))));
			return;	
		}
		
		Manager_Flurry.Instance.LogEvent("Click_Main_Fingers");
		ShowPopup(popupFinger, 0, "PopupFinger", "PopupFingerExplanation");
	}
	
	void Click_BtnUniform()			
	{
		Manager_Flurry.Instance.LogEvent("Click_Main_Uniforms");
		ShowPopup(popupUniform, 0, "PopupUniform", "PopupUniformExplanation");
	}
	
	void Click_BtnAnimal()			
	{
		if(!VC_Function.CheckVersion(4))	return;
		
		if(GameData.user.GetLevel() < 5)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(
				string.Format(Localization.instance.Get("MissionLimitAbility"), Localization.instance.Get(Mng_Text.CombineString("StageName", 4.ToString()))));
			return;	
		}
		
		Manager_Flurry.Instance.LogEvent("Click_Main_Animals");
		ShowPopup(popupAnimal, 0, "PopupAnimal", "PopupAnimalExplanation");
	}
	
	void Click_BtnBird()			
	{
		if(!VC_Function.CheckVersion(5))	return;
		
		Manager_Flurry.Instance.LogEvent("Click_Main_Birds");
		ShowPopup(popupBird, 0, "PopupBird", "PopupBirdExplanation");
	}
	
	
	void Click_BtnIllustratedBook()		
	{
		Manager_Flurry.Instance.LogEvent("Click_Main_PetBook");
		ShowPopup(popupIllustratedBook, 0, "PopupIllustratedBook", string.Empty);
	}
	
	public void Click_BtnDailyMission()
	{
		// Only one daily mission box may exist; a click while one is in the scene does nothing,
		// not even logging.
		MessageBox_DailyMission t_MsgBoxOfDailyMission = FindObjectOfType(typeof(MessageBox_DailyMission)) as MessageBox_DailyMission;
		if(t_MsgBoxOfDailyMission != null)	return;
		
		Manager_Flurry.Instance.LogEvent("Click_Main_DailyMission");
		Instantiate(Resources.Load("MessageBox/MessageBox_DailyMission"), Vector3.zero, Quaternion.identity);
	}
	
	
	
	
	public void Show_PopupWallet(int Index)
	{
		// The generic show runs first, then the wallet gets the Index-specific call.
		ShowPopup(popupWallet, 2, "PopupWallet", string.Empty);
		popupWallet.ShowPopup(Index);
	}
	
	public void Show_PopupSetting()
	{
		// Settings cannot open while the rank game UI is active in the hierarchy.
		if(Mng_MainUI.instance.MngRankGame.gameObject.activeInHierarchy)	return;
		
		Manager_Flurry.Instance.LogEvent("Click_Main_Setting");
		ShowPopup(popupSetting, 2, "PopupSetting", string.Empty);
	}
	
	public void Show_PopupPetInfo(int Index)
	{
		// Frame 1 leaves a popup in frame 0, such as the pet list, open alongside it, and
		// HidePopup closes this higher index first.
		ShowPopup(popupPetInfo, 1, "PopupPetInfo", string.Empty);
		popupPetInfo.RenewPopup(Index);
	}
	
	public void Show_PopupFriendInfo()
	{
		ShowPopup(popupFriendInfo, 1, "PopupFriendInfo", string.Empty);
	}
	
	public void Show_PopupFriendList()
	{
		Manager_Flurry.Instance.LogEvent("Click_Main_FriendList");
		ShowPopup(popupFriendList, 0, "PopupFriendList", "PopupFriendListExplanation");
	}
	
	public void Show_MissionInfo()
	{
		Manager_Flurry.Instance.LogEvent("Click_Main_MissionInfo");
		ShowPopup(popupMissionInfo, 1, "PopupMissionInfo", "PopupMissionInfoExplanation");
	}

	
	
	
	public void Show_PopupRecord()
	{
		// Record and league info popups exclude each other: opening one destroys the other, and an
		// existing popup of the requested kind stops the call.
		Popup_LeagueInfo t_LeagueInfoPopup = FindObjectOfType(typeof(Popup_LeagueInfo)) as Popup_LeagueInfo;
		if(t_LeagueInfoPopup != null)
			Destroy(t_LeagueInfoPopup.gameObject);
			
		Popup_Record t_RecordPopup = FindObjectOfType(typeof(Popup_Record)) as Popup_Record;
		if(t_RecordPopup != null)	return;

		Manager_Flurry.Instance.LogEvent("Click_Main_Records");
		Instantiate(Resources.Load("Prefabs/Play/UI/Popup_Record", typeof(Popup_Record)), Vector3.zero, Quaternion.identity);	
	}

	public void Show_PopupUserInfo()
	{
		Popup_Record t_RecordPopup = FindObjectOfType(typeof(Popup_Record)) as Popup_Record;
		if(t_RecordPopup != null)
			Destroy(t_RecordPopup.gameObject);
			
		Popup_LeagueInfo t_LeagueInfoPopup = FindObjectOfType(typeof(Popup_LeagueInfo)) as Popup_LeagueInfo;
		if(t_LeagueInfoPopup != null)	return;

		Manager_Flurry.Instance.LogEvent("Click_Main_LeagueInfo");
		t_LeagueInfoPopup = Instantiate(Resources.Load("Prefabs/Play/UI/Popup_LeagueInfo", typeof(Popup_LeagueInfo)), Vector3.zero, Quaternion.identity)
			as Popup_LeagueInfo;
		// ShowCurrentState is skipped if the instantiated object is not a Popup_LeagueInfo.
		if(t_LeagueInfoPopup != null)
			t_LeagueInfoPopup.ShowCurrentState(GameData.user.League.Get(), GameData.user.Tier.Get(), GameData.user.RankPoint.Get(), false, 0);
	}
	

	public void Show_PopupRandomBox()
	{
		if(GameData.user.GetLevel() < 1)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(
				string.Format(Localization.instance.Get("MissionLimitAbility"), Localization.instance.Get(Mng_Text.CombineString("StageName", 0.ToString()))));
			return;	
		}
		
		
		Popup_RandomBox t_RandomBoxPopup = FindObjectOfType(typeof(Popup_RandomBox)) as Popup_RandomBox;
		if(t_RandomBoxPopup != null)	return;
		Manager_Flurry.Instance.LogEvent("Click_Main_RandomBox");
		Instantiate(Resources.Load("Prefabs/MainMenu/Popup_RandomBox", typeof(Popup_RandomBox)), Vector3.zero, Quaternion.identity);	
	}
	
	void Show_PopupRace()
	{
		Manager_Flurry.Instance.LogEvent("Click_Main_Race");
		
		if( GameData.user.GetLevel() < 0)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(
				string.Format(Localization.instance.Get("MissionLimitAbility"), Localization.instance.Get(Mng_Text.CombineString("StageName", (-1).ToString()))));
			return;	
		}
		
		// Fills the format slot in the QRace text.
		int RaceLimitByTier = 1;

		// GoToRace is named as the box's callback with this gameObject as its target, so the race
		// only begins after confirmation.
		Mng_MessageBox.instance.CreateMessageBox_OKCancel(
			string.Format(Localization.instance.Get("QRace"), RaceLimitByTier), gameObject, "GoToRace");
	}
	
	void GoToRace()
	{
		// A race needs a pet in the first selected slot; a GetPetIndex result of -1 means there is
		// none.
		if(GameData.GetPetIndex(GameData.GetSelectedPetCode(0)) == -1)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(
				Localization.instance.Get("NeedToOnePetForRace"));
			return;	
		}
		
		
		int TypeOfRace = 0;
		// Server time, not the device clock, picks the window: hours 7-8 give type 1, 12-13 type
		// 2, 17-19 type 3 and 22-23 type 4. Any other hour gives 0, meaning no race is open.
		int Hour = GameServerManager.Instance.GetCurrentServerTime().Hour;
		if(   Hour == 7 
		   || Hour == 8)
		{
			TypeOfRace = 1;
		}
		else if(   Hour == 12 
		        || Hour == 13)
		{
			TypeOfRace = 2;
		}
		else if(   Hour == 17 
		        || Hour == 18
				|| Hour == 19)
		{
			TypeOfRace = 3;
		}
		else if(   Hour == 22 
		        || Hour == 23)
		{
			TypeOfRace = 4;
		}				
		else
		{
			TypeOfRace = 0;
		}
		Debug.Log(Hour + ":" + GameServerManager.Instance.GetCurrentServerTime());
		
		if(TypeOfRace == 0)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(
				Localization.instance.Get("RaceTime"));
		}
		else if(   GameData.eventData.LastRaceType.Get() == TypeOfRace
			    && GameData.eventData.RaceCount.Get() >= 2)
		{
			// Each window allows two races: at 18:00 with LastRaceType 3 and RaceCount 2 this
			// branch runs and the key becomes "NextRaceTime3".
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(
				Localization.instance.Get("NextRaceTime" + TypeOfRace));
		}
		else
		{
			// A new window resets the count. For example, last type 2 with count 2 at hour 17
			// gives count 0, then 1, and type 3 is stored.
			if(GameData.eventData.LastRaceType.Get() != TypeOfRace)
				GameData.eventData.RaceCount.Set(0);
			
			GameData.eventData.RaceCount.Add(1);
			GameData.eventData.LastRaceType.Set(TypeOfRace);
			
			// Saved before the scene load so the updated count and type persist.
			GameData.SaveGameData();
			
			Application.LoadLevel("4_Race");
		}
	}
	

	
	
	
	
	
	
	
	
	
	void ShowPopup(PopupParent popup, int popupIndex, string popupTitle, string popupExplanation)
	{
		if(FadeAnimBlackCurtain)	return; //슥슥 빠르게 누를경우 텍스쳐 에러나는 버그 처리;;;
		
		if(Popup_FrameChild[popupIndex] != null) //있을경우 제거;;
			HideTargetPopup(popupIndex, false);
		else
		{
			// A curtain layer is pushed only when the frame was empty; replacing a popup in an
			// occupied frame passes false to HideTargetPopup, so the stack size stays the same.
			float Layer = Popup_Frame[popupIndex].transform.position.z;
			ShowBlackCurtain(Layer);
		}
		
		
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		
		Lbl_PopupTitle[popupIndex].Text = Localization.instance.Get(popupTitle);
		Lbl_PopupExplanation[popupIndex].Text = Localization.instance.Get(popupExplanation);
		
		// The popup sits at the frame's origin; HideTargetPopup undoes this parenting.
		popup.transform.parent = Popup_Frame[popupIndex].transform;
		popup.transform.localPosition = Vector3.zero;
		
		// Ownership is recorded here so HidePopup and later ShowPopup calls on this index find the
		// popup.
		Popup_FrameChild[popupIndex] = popup;
		
		Popup_Frame[popupIndex].SetActive(true);
		popup.ShowPopup();
		BtnX.SetActive(true);
	}

	public void HidePopup()
	{
		// Walks down from the highest index and closes only the first occupied frame, so the
		// highest occupied index counts as the topmost popup. Closing it pops one curtain layer.
		for(int i = Popup_FrameChild.Length-1; i>=0; i--)
		{
			if(Popup_FrameChild[i] != null)
			{
				HideTargetPopup(i, true);
				break;
			}
		}
	}
	
	public void HideTargetPopup(int Index, bool hideCurtain)
	{
		// With an empty slot there is nothing to hide, and the curtain stack is left alone.
		if(Popup_FrameChild[Index] == null)	return;
		
		
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOff");
		
		Popup_FrameChild[Index].HidePopup();	
		// Detached before the frame is deactivated, so deactivating the frame does not act on it
		// as a child.
		Popup_FrameChild[Index].transform.parent = null;
		Popup_FrameChild[Index] = null;
		Popup_Frame[Index].SetActive(false);
		
		
		if(hideCurtain)HideBlackCurtain();
	}
	
	
	
	public void ShowBlackCurtain(float Layer)
	{
		// The curtain goes to the frame's z plus 2; a frame at z 10 puts it at 12.
		LayerOfCurtain.Add(Layer+2);
		Vector3 position = BlackCurtain.transform.position;
		position.z = (float)LayerOfCurtain[LayerOfCurtain.Count-1];
		BlackCurtain.transform.position = position;
		
		// Only the first layer fades the curtain in; later layers just move it.
		if(LayerOfCurtain.Count == 1)
			StartCoroutine(ShowBlackCurtainInCoroutine());
	}
	
	IEnumerator ShowBlackCurtainInCoroutine()
	{
		FadeAnimBlackCurtain = true;
		BlackCurtain.gameObject.SetActive(true);
		
		float 	TargetAlpha	= 0.8f;
		float 	FadeTime	= 0.2f;
		
		Color 	color 	= BlackCurtain.Color;
		// 0.8 / 0.2 gives 4 alpha per second, so starting from 0 the curtain reaches 0.8 in about
		// 0.2 s. Steps scale by Time.deltaTime, and the loop ends once alpha exceeds 0.8. That can
		// overshoot slightly, for example 0.78 + 4 × 0.016 ≈ 0.84.
		float	ColorDelta 	= TargetAlpha * (1.0f/FadeTime);
		
		while(true)
		{
			color.a += ColorDelta * Time.deltaTime;
			BlackCurtain.Color = color;
			if(BlackCurtain.Color.a > TargetAlpha) break;
				
			yield return new WaitForSeconds(0.01f);
		}
		
		FadeAnimBlackCurtain = false;
	}
	
	public void HideBlackCurtain()
	{
		// Calls on an empty stack do nothing.
		if(LayerOfCurtain.Count > 0)
		{
			LayerOfCurtain.RemoveAt(LayerOfCurtain.Count-1);
			
			if(LayerOfCurtain.Count == 0)
			{
				// When the last layer is gone, the close button hides and the curtain fades out;
				// otherwise the curtain drops back to the previous frame's z.
				BtnX.SetActive(false);
				StartCoroutine(HideBlackCurtainInCoroutine());
			}
			else
			{
				Vector3 position = BlackCurtain.transform.position;
				position.z = (float)LayerOfCurtain[LayerOfCurtain.Count-1];
				BlackCurtain.transform.position = position;
			}
		}
	}
	
	IEnumerator HideBlackCurtainInCoroutine()
	{
		FadeAnimBlackCurtain = true;
		
		float 	OriginAlpha	= 0.8f;
		float 	FadeTime	= 0.2f;
		
		Color 	color 	= BlackCurtain.Color;
		// The rate is the same 4 alpha per second, downward from the current alpha, so about 0.2 s
		// from 0.8.
		float	ColorDelta 	= OriginAlpha * (1.0f/FadeTime);
		
		while(true)
		{
			color.a -= ColorDelta * Time.deltaTime;
			BlackCurtain.Color = color;
			if(BlackCurtain.Color.a <= 0.0f) break;
				
			yield return new WaitForSeconds(0.01f);
		}
		// Deactivated once alpha reaches zero or below. The flag clears last, so ShowPopup stays
		// blocked until the fade ends.
		BlackCurtain.gameObject.SetActive(false);
		FadeAnimBlackCurtain = false;
	}
	
}
