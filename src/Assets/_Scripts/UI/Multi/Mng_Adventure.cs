/*
 * Drives the stage-select screen, where each stage groups 16 missions and StageIndex picks which
 * stage is on show. Show derives the start stage from the player's progress, then RenewAll redraws
 * the mission buttons, reward chests, labels and background, and lists the Facebook friends at
 * that stage. Every redraw starts a fade-in of the black curtain, and the arrow buttons ignore
 * clicks until that fade has finished. Choosing a mission saves the stage and mission indices to
 * PlayerPrefs and opens the mission info popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mng_Adventure : MonoBehaviour 
{
	public SpriteText Lbl_StageName;
	public UIButton BlackCurtain;
	
	public PackedSprite[] PS_Missions;
	public UIButton[] Btn_Missions;
	public GameObject[] GO_Reward;
	public UIButton Btn_Left;
	public UIButton Btn_Right;
	
	public GameObject Btn_PurchaseStage;
	public SpriteText Lbl_Price;
	
	private int StageIndex = 0;
	
	// friends
	public UIScrollList SL_Friends;
	public SpriteText Lbl_StageFriends;
	public GameObject GO_LoginToFacebook;
	
	public GameObject Lbl_AutoFire;
	public SpriteText Lbl_StageReward;
	
	public GameObject Btn_Tower;
	
	// coroutine
	private bool FadeAnimBlackCurtain = false;
	
	public GameObject UI_FriendList;
		
	void Awake ()
	{
		// Buttons are matched to their slot by position in Btn_Missions, so this array must line
		// up with PS_Missions.
		for(int i=0; i<Btn_Missions.Length; i++)
			Btn_Missions[i].AddValueChangedDelegate(MissionValueChangedDelegate);
	}
	
	public void Show ()
	{
		gameObject.SetActive(true);
	
		if(Manager_Facebook.instance.IsLogIn())
			GO_LoginToFacebook.SetActive(false);
		else
			GO_LoginToFacebook.SetActive(true);
		
		// Deactivating a GameObject stops its coroutines, so a fade cut short by Hide never clears
		// this flag; resetting it here keeps the arrow buttons from staying blocked.
		FadeAnimBlackCurtain = false;
		
		BlackCurtain.Color = new Color(0, 0, 0, 0);
		BlackCurtain.gameObject.SetActive(false);

		// Stage.Value counts missions across all stages, e.g. 37 gives stage 2, clamped to the
		// last stage.
		StageIndex = GameData.user.Stage.Value / 16;
		if(StageIndex >= VC_Function.GetMaxStage())
			StageIndex = VC_Function.GetMaxStage() - 1;
		
		RenewAll();
		
		// 혹시, 매칭 상태에서 일반 모험 화면으로 넘어간 경우 이상한 점 방지
		GameData.opponentInfo = null;
		GameData.OnRankGame = false;
	}
	
	public void Hide ()
	{
		gameObject.SetActive(false);
	}

	public void RenewAll ()
	{
		RenewStage();
		
		// The list stays hidden unless the publish permission lets RenewFriends show it.
		UI_FriendList.SetActive(false);
		if(Manager_Facebook.instance.OnPermissionPublishAction) // Facebook 권한 설정 되어져 있을 때만 ..
			RenewFriends();
	}

	
	void RenewStage ()
	{
		Btn_Tower.SetActive(false);
		if(VC_Function.CheckVersion(2))
			Btn_Tower.SetActive(true);
		

		Btn_Left.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		Btn_Right.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		
		// Only one arrow is disabled per pass, with the left one taking priority.
		if(StageIndex == 0)
			Btn_Left.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		else if(StageIndex == VC_Function.GetMaxStage() - 1)
			Btn_Right.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		
		for(int i=0; i<Btn_Missions.Length; i++)
		{
			// Global mission number, e.g. stage 2 with Stage.Value 37 unlocks slots 0 to 5
			// (missions 32 to 37), since missions up to and including Stage.Value are playable.
			int index = 16 * StageIndex + i;
			if(index < GameData.user.Stage.Value + 1) {
				int playAnim = StageIndex;
				switch(playAnim) {
				// Stages 6 and 7 reuse the animations of stages 3 and 0.
				case 6: playAnim = 3; break;
				case 7: playAnim = 0; break;
				}
				
				PS_Missions[i].PlayAnim(playAnim);

				Btn_Missions[i].gameObject.SetActive(true);
				if(GameData.GetMissionType(i) != SpecialRankType.Normal) {
					Btn_Missions[i].Text = Localization.instance.Get("SpecialRank");
					Btn_Missions[i].spriteText.Color = Color.yellow;
				} else
					Btn_Missions[i].Text = (i + 1).ToString();
			}
			else {
				// Locked slots show the sprite's last animation.
				PS_Missions[i].PlayAnim(PS_Missions[i].animations.Length - 1);
				Btn_Missions[i].gameObject.SetActive(false);
			}
			
			// Slots 3, 7, 11 and 15 each own one chest (chestIndex 0 to 3), shown only while that
			// slot's mission number has not been passed.
			if((i + 1) % 4 == 0)
			{
				int chestIndex = (i + 1) / 4 - 1;
				if(chestIndex >= 0 && chestIndex < GO_Reward.Length)
				{
					GO_Reward[chestIndex].SetActive(false);
					if(index >= GameData.user.Stage.Value)
						GO_Reward[chestIndex].SetActive(true);
				}
			}
		}
		
		Lbl_AutoFire.SetActive(false);
		if(StageIndex < GameData.user.GetLevel())
			Lbl_AutoFire.SetActive(true);
		
		Lbl_StageName.Text = Localization.instance.Get(Mng_Text.CombineString("StageName", StageIndex.ToString()));		
		Mng_MainUI.instance.SetBackGround(Mng_Text.CombineString("Txt_BackGround", StageIndex.ToString()));		
		
		Lbl_StageFriends.Text = string.Format(Localization.instance.Get("StageFriend"), Localization.instance.Get(Mng_Text.CombineString("StageName", StageIndex.ToString())));
		
		if(Btn_Missions != null && Btn_Missions.Length > 0) {
			// An inactive last button means the stage is not fully unlocked, which is when the
			// stage reward text may appear.
			bool last = Btn_Missions[Btn_Missions.Length - 1].gameObject.activeInHierarchy;
			
			Btn_PurchaseStage.SetActive(false);
			Lbl_StageReward.gameObject.SetActive(false);
			
			if(last == false && StageIndex < VC_Function.GetMaxStage()) {
				bool exception = false;
				// Stage 7 never shows a reward, and stages 3 and 4 show one only when their
				// version check passes.
				switch(StageIndex) {
				case 3: 
					if(!VC_Function.CheckVersion(2))
						exception = true;
					break;
				case 4: 
					if(!VC_Function.CheckVersion(4))
						exception = true;
					break;
				case 7:
					exception = true;
					break;
				}
				
				
				if(!exception) {
					Lbl_StageReward.gameObject.SetActive(true);
					Lbl_StageReward.Text = Localization.instance.Get(Mng_Text.CombineString("StageReward", StageIndex.ToString()));
				}
			}
		}
		
		StartCoroutine(ShowBlackCurtainInCoroutine());
	}
		
	void Click_BtnPurchaseStage ()
	{
	}
	
	void PurchaseStage (int PriceOfCash)
	{
	}
	
	int GetPriceOfPurchaseStage ()
	{
		int Price = 0;
		switch(StageIndex)
		{
		case 0: Price = 15; break;
		case 1: Price = 20; break;
		case 2: Price = 25; break;
		case 3: Price = 30; break;
		case 4: Price = 35; break;
		case 5: Price = 40; break;
		case 6: Price = 45; break;
		case 7: Price = 50; break;
		}
			
		return Price;
	}
	
	/// <summary>
	/// Rebuilds the list from scratch, adding one row per friend whose Stage equals the current
	/// StageIndex; each row gets the friend's index in Manager_Facebook.instance.friends.
	/// </summary>
	public void RenewFriends ()
	{
		UI_FriendList.SetActive(true);
		
		if(SL_Friends.Count > 0)
			SL_Friends.ClearList(true);
			
		if(Manager_Facebook.instance.friends.Count > 0)
		{
			UIListItemContainer prefabContainer = (UIListItemContainer)Resources.Load("Prefabs/Etc/LIC", typeof(UIListItemContainer));
			FriendInfo prefabFriendInfo = (FriendInfo)Resources.Load("Prefabs/MainMenu/FriendInfo", typeof(FriendInfo));
			
			SL_Friends.positionItemsImmediately = true;
			for(int i=0; i<Manager_Facebook.instance.friends.Count; i++)
			{
				if(StageIndex == Manager_Facebook.instance.friends[i].Stage)
				{
					UIListItemContainer LIC = (UIListItemContainer)Instantiate(prefabContainer);
					FriendInfo friendInfo = (FriendInfo)Instantiate(prefabFriendInfo, LIC.transform.position, LIC.transform.rotation);
					
					friendInfo.SetData(i);
					LIC.MakeChild(friendInfo.gameObject);	
					SL_Friends.AddItem(LIC);
				}
			}
			
			SL_Friends.UpdateCamera();
		}		
	}
		
	void Click_BtnLeft ()
	{
		if(FadeAnimBlackCurtain)
			return;
		
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		
		// Both arrows clamp StageIndex to 0 through GetMaxStage() - 1 before redrawing.
		StageIndex--;
		
		if(StageIndex <= 0)
			StageIndex = 0;

		RenewAll();
	}

	void Click_BtnRight ()
	{	
		if(FadeAnimBlackCurtain)
			return;
				
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		
		StageIndex++;
	
		if(StageIndex >= VC_Function.GetMaxStage())
			StageIndex = VC_Function.GetMaxStage() - 1;
		
		RenewAll();
	}
	
	void MissionValueChangedDelegate (IUIObject obj)
	{
		// A double tap is dropped so the popup is not opened twice.
		if(Mng_MainUI.instance.IsDoubleTap())
			return;
	
		for(int i=0; i<Btn_Missions.Length; i++)
		{
			if(Btn_Missions[i].gameObject == obj.gameObject)
			{
				// 스테이지, 미션 선택 
				PlayerPrefs.SetInt("StageIndex", StageIndex);
				PlayerPrefs.SetInt("MissionIndex", i);
				Mng_Popup.instance.Show_MissionInfo();
				break;
			}
		}
	}
	
	IEnumerator ShowBlackCurtainInCoroutine ()
	{
		FadeAnimBlackCurtain = true;

		BlackCurtain.gameObject.SetActive(true);

		float TargetAlpha 	= 0.5f;
		float FadeTime 		= 0.75f;
		
		BlackCurtain.Color = new Color(0, 0, 0, 0);

		Color color = BlackCurtain.Color;
		
		// Alpha rises by 0.5 / 0.75 ≈ 0.67 per second, so reaching 0.5 takes about 0.75 seconds.
		float ColorDelta = TargetAlpha * (1 / FadeTime);
		
		while(true)
		{
			color.a += ColorDelta * Time.deltaTime;
			BlackCurtain.Color = color;
			
			// The loop ends only once alpha exceeds the target, which then leaves arrow clicks
			// enabled again.
			if(BlackCurtain.Color.a > TargetAlpha)
				break;
				
			yield return new WaitForSeconds(0.01f);
		}

		FadeAnimBlackCurtain = false;
	}
}
