/*
 * Shows the player's equipped rune slots, a paged grid of every owned rune from GameData.runes,
 * and two buttons that buy a new rune, one for gold and one for cash. Show runs Init, which wires
 * slot taps and fills the purchase labels. Renew runs RenewAll, which must compute MaxPage before
 * the arrows are set, then redraws equipped slots, the damage total and the current page. Tapping
 * a slot opens a Popup_RuneInfo for that rune's list index. A purchase adds a rune through
 * GameData, shows Popup_GetRune, renews this popup and hides the active popup.
 */
using UnityEngine;
using System.Collections.Generic;


public class Popup_Runes : PopupParent
{
	/// <summary>
	/// Each equipped slot i shows the rune whose code is stored as selection i in GameData.
	/// </summary>
	public RuneSlot[] EquipedSlots;
	/// <summary>
	/// Holds one page of owned runes; its length is the page size used by the paging math.
	/// </summary>
	public RuneSlot[] Slots;
	
	public UIButton Btn_ArrowLeft;
	public UIButton Btn_ArrowRight;
	
	public SpriteText Lbl_Page;
	public SpriteText Lbl_Abilities;
	
	/// <summary>
	/// Highlight markers indexed like EquipedSlots, so there must be at least as many as there are
	/// equipped slots.
	/// </summary>
	public GameObject[] GO_Bling;
	
	// Popup
	public Popup_RuneInfo Pf_PopupRuneInfo;
	
	// UI
	public SpriteText Lbl_PurchaseRune0;
	public SpriteText Lbl_PurchaseRune1;

	private int CurrentPage;
	private int MaxPage;


	#region Initialize Function
	/// <summary>
	/// Popup이 켜질때 호출됨
	/// </summary>
	protected override void Show()
	{
		Init();
	}


	/// <summary>
	/// Popup이 꺼질때 호출됨
	/// </summary>
	protected override void Hide()
	{
	}
	
	
	/// <summary>
	/// Popup이 갱신될때 호출됨
	/// </summary>
	protected override void Renew()
	{
		RenewAll();
	}


	/// <summary>
	/// 처음 한번 초기화
	/// </summary>
	private void Init()
	{
		// Init runs on every Show, so these delegates are added each time the popup opens.
		for( int i = 0; i < EquipedSlots.Length; ++i ) {
			EquipedSlots[ i ].Btn_BG.AddValueChangedDelegate( EquipedSlotValueChangedDelegate );
		}

		for( int i = 0; i < Slots.Length; ++i ) {
			Slots[ i ].Btn_BG.AddValueChangedDelegate( UnequipedSlotValueChangedDelegate );
		}

		CurrentPage = 0;
		
		SetPurchaseRuneUI();
	}
	#endregion Initialize Function

	private void SetPurchaseRuneUI()
	{
		int minClass = 0;
		int maxClass = 0;
		
		// Fetches the class range for purchase level 0 into minClass and maxClass; both labels use
		// the same "PurchaseRuneType" format.
		VC_Function.SetPurchaseRuneMinMaxClass( 0, ref minClass, ref maxClass );
		
		string strResult = string.Format( Localization.instance.Get( "PurchaseRuneType" ), GetNameRuneClass(minClass), GetNameRuneClass(maxClass) );
		Lbl_PurchaseRune0.Text = strResult;
		
		VC_Function.SetPurchaseRuneMinMaxClass( 1, ref minClass, ref maxClass );
		
		strResult = string.Format( Localization.instance.Get( "PurchaseRuneType" ), GetNameRuneClass(minClass), GetNameRuneClass(maxClass) );
		Lbl_PurchaseRune1.Text = strResult;
	}
	
	/// <summary>
	/// Converts a zero-based class to the one-based number shown to the player, so 0 to 9 become 1
	/// to 10; any other value returns 0.
	/// </summary>
	private int GetNameRuneClass( int runeClass )
	{
		int classNumber=0;
		
		switch(runeClass)
		{
		case 0:
			classNumber=1;
			break;
		case 1:
			classNumber=2;
			break;
		case 2:
			classNumber=3;
			break;
		case 3:
			classNumber=4;
			break;
		case 4:
			classNumber=5;
			break;
		case 5:
			classNumber=6;
			break;
		case 6:
			classNumber=7;
			break;
		case 7:
			classNumber=8;
			break;
		case 8:
			classNumber=9;
			break;
		case 9:
			classNumber=10;
			break;
		}
		
		return classNumber;
	}
	
	
	private void GoToLastPage()
	{
		// Uses MaxPage from the last RenewPage; RenewAll then recomputes it.
		CurrentPage = MaxPage;
		RenewAll();
	}
	

	/// <summary>
	/// Renew 전체를 갱신합니다
	/// </summary>
	public void RenewAll()
	{
		RenewPage();
		RenewArrow();
		RenewEquipedSlots();
		RenewSlots();
	}

	private void RenewPage()
	{
		if( GameData.runes.Count > 0 ) {
			// Example: 13 runes in 6 slots gives (13 - 1) / 6 = 2, so the label reads "1/3". With
			// no runes the label is "1/1".
			MaxPage = ( GameData.runes.Count - 1 ) / Slots.Length;
		} else {
			MaxPage = 0;
		}
		
		Lbl_Page.Text = ( CurrentPage + 1 ).ToString() + "/" + ( MaxPage + 1 ).ToString();
	}
	
	private void RenewArrow()	
	{
		if( CurrentPage == 0 ) {
			Btn_ArrowLeft.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		} else {
			Btn_ArrowLeft.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		}
		
		if( CurrentPage < MaxPage ) {
			Btn_ArrowRight.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		} else {
			Btn_ArrowRight.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		}
	}
	
	private void RenewEquipedSlots()
	{
		for( int i = 0; i < EquipedSlots.Length; ++i ) {
			// GetRuneIndex turns the stored selection code into a position in GameData.runes.
			int arrayIndex = GameData.GetRuneIndex( GameData.GetSelectedRuneCode( i ) );
			if( arrayIndex != -1 ) {
				if( 0 <= arrayIndex && arrayIndex < GameData.runes.Count ) {
					EquipedSlots[ i ].Activate( arrayIndex );
				}
			} else {
				// A -1 index means the stored code matches no owned rune, so the selection is
				// cleared and the slot emptied. An index outside the list leaves the slot as it
				// was.
				GameData.SetSelectedRuneCode( i, string.Empty );
				EquipedSlots[ i ].Deactivate();
			}
		}
		
		
		// 룬 데미지 배율 계산
		float runeDamage = 0.0f;
		// Sums over selection positions 0 to 2 only, whatever the length of EquipedSlots.
		for( int i = 0; i < 3 ; i ++)
		{
			int runeIndex = GameData.GetRuneIndex( GameData.GetSelectedRuneCode( i ) );
			if( runeIndex >= 0 ) 
			{
				Rune rune = GameData.runes[runeIndex];
				
				runeDamage = runeDamage + AbilityData.GetRuneAbilities( rune.Type.get(), rune.Class.get(), rune.Level.get() );
			}
		}
		
		// "N0" shows the float total with no decimals and with group separators.
		Lbl_Abilities.Text = string.Format( Localization.instance.Get( "RuneDamage" ), runeDamage.ToString("N0"));
	}
	
	private void RenewSlots()
	{
		// Hide every marker first so only runes visible on this page get one.
		for( int i = 0; i < GO_Bling.Length; ++i ) {
			GO_Bling[ i ].SetActive( false );
		}
		
		for( int i = 0; i < Slots.Length; ++i ) {
			// Example: page 2 with 6 slots puts slot 1 at list index 2 * 6 + 1 = 13.
			int arrayIndex = CurrentPage * Slots.Length + i;
			if( arrayIndex < GameData.runes.Count ) {				
				Slots[ i ].Activate( arrayIndex );
				
				for( int j = 0; j < EquipedSlots.Length; ++j ) {
					if( GameData.runes[ arrayIndex ].Code == GameData.GetSelectedRuneCode( j ) ) {
						GO_Bling[ j ].SetActive( true );
						// Moves marker j onto the slot holding equipped rune j, offset -5 on the
						// slot's local z axis.
						GO_Bling[ j ].transform.position = Slots[ i ].transform.TransformPoint( 0, 0, -5 );
					}
				}
			} else {
				Slots[ i ].Deactivate();
			}
		}
	}
	
	
	void Click_BtnArrowLeft()
	{
		FrequentFunction.PlayOneShotAudio( "Audio/Etc/ClickOn" );
		CurrentPage--;
		if( CurrentPage < 0 ) {
			CurrentPage = 0;
		}
		RenewAll();
	}
	
	void Click_BtnArrowRight()
	{
		FrequentFunction.PlayOneShotAudio( "Audio/Etc/ClickOn" );
		CurrentPage++;
		if( CurrentPage > MaxPage ) {
			CurrentPage = MaxPage;
		}
		RenewAll();
	}
	
	
	void EquipedSlotValueChangedDelegate( IUIObject obj )
	{
		// Ignores the tap when the main UI reports a double tap.
		if( Mng_MainUI.instance.IsDoubleTap() ) {
			return;
		}
		
		for( int i = 0; i < EquipedSlots.Length; ++i ) {
			if( EquipedSlots[ i ].Btn_BG.gameObject == obj.gameObject ) {
				// An empty equipped slot yields -1, which CreatePopupRuneInfo rejects.
				CreatePopupRuneInfo( GameData.GetRuneIndex( GameData.GetSelectedRuneCode( i ) ) );
				break;
			}
		}
	}
	
	void UnequipedSlotValueChangedDelegate( IUIObject obj )
	{
		if( Mng_MainUI.instance.IsDoubleTap() ) {
			return;
		}
		
		for( int i = 0; i < Slots.Length; ++i ) {
			if( obj.gameObject == Slots[ i ].Btn_BG.gameObject ) {
				// Rebuilds the list index the same way RenewSlots does.
				CreatePopupRuneInfo( CurrentPage * Slots.Length + i );
				break;
			}
		}
	}
	
	void CreatePopupRuneInfo( int runeIndex )
	{
		// Only indexes inside GameData.runes open a popup.
		if( runeIndex >= 0 && runeIndex < GameData.runes.Count ) {
			Popup_RuneInfo popupRuneInfo = ( Popup_RuneInfo ) Instantiate( Pf_PopupRuneInfo, Vector3.zero, Quaternion.identity );
			if( popupRuneInfo != null ) {
				popupRuneInfo.Init( runeIndex );
			}
		}
	}
	
	void Click_BtnPurchase0()
	{
		Purchase( 0 );
	}
	
	void Click_BtnPurchase1()
	{
		Purchase( 1 );
		}
	
	void Purchase( int PurchaseLevel )
	{
		// At 30 or more owned runes a message box is shown and nothing is bought.
		if( GameData.runes.Count >= 30 ) {
			Mng_MessageBox.instance.CreateMessageBox_OK( Localization.instance.Get( "FullRunes" ) );
			return;
		}
		

		int priceOfGold = 0;
		int priceOfCash = 0;
		
		// Level 0 costs 1750 gold and level 1 costs 7 cash. Any other level leaves both prices at
		// 0, so the check below fails and nothing happens.
		switch( PurchaseLevel ) {
		case 0:
			priceOfGold = 1750;
			break;
		case 1:
			priceOfCash = 7;
			break;
				}
		
		
		if( ( priceOfGold > 0 && Mng_MainUI.instance.IsEnoughGold( priceOfGold ) ) ||
			( priceOfCash > 0 && Mng_MainUI.instance.IsEnoughCash( priceOfCash ) ) ) {
				GetRune( PurchaseLevel, priceOfGold, priceOfCash );
		}
	}

	/// <summary>
	/// Public, so it can be called with both prices 0. It still adds the rune and shows the result
	/// popup, but plays no sound and logs no event.
	/// </summary>
	public void GetRune(int PurchaseLevel, int PriceOfGold, int PriceOfCash)
	{
		// The rune is built before PurchaseRune, so its code uses the rune count from before the
		// addition.
		Rune rune = CreateNewRune( PurchaseLevel );
		GameData.PurchaseRune( rune, PriceOfGold, PriceOfCash );


		Mng_MainUI.instance.Renew_Wallet( false );
		
		if( PriceOfGold > 0 || PriceOfCash > 0 ) {
			if( PriceOfGold > 0 ) {
				FrequentFunction.PlayOneShotAudio( "Audio/Etc/Gold" );
				
				Dictionary<string, string> dic = new Dictionary<string, string>();
				dic.Add( "Class", rune.Class.get().ToString() );
				Manager_Flurry.Instance.LogEvent( "Func_RunePurchase0", dic );
			}
			
			if( PriceOfCash > 0 ) {
				FrequentFunction.PlayOneShotAudio( "Audio/Etc/Cash" );
				
				Dictionary<string, string> dic = new Dictionary<string, string>();
				dic.Add( "Class", rune.Class.get().ToString() );
				Manager_Flurry.Instance.LogEvent( "Func_RunePurchase1", dic );
			}
		}
		
		Popup_GetRune popupGetRune = ( Popup_GetRune ) Instantiate( Resources.Load( "Prefabs/MainMenu/Popup_GetRune", typeof( Popup_GetRune ) ), Vector3.zero, Quaternion.identity );
		if( popupGetRune != null ) {
			popupGetRune.SetData( rune, PurchaseLevel );
		}
		
		// Renews the rune popup held by Mng_Popup, then hides the active popup.
		Mng_Popup.instance.popupRunes.RenewPopup();
		Mng_Popup.instance.HidePopup();
	}

	// 새로운 룬 객체를 만들어서 리턴합니다
	private Rune CreateNewRune( int PurchaseLevel )
	{
		Rune rune = new Rune();
		
		int runeClass = VC_Function.GetClassPurchaseRune( PurchaseLevel );
		
		rune.Type.set( 0 );
		rune.Class.set( runeClass );
		rune.Level.set( 0 );
		// The code is built from "R", the class and the current rune count.
		rune.Code = GameData.GetSpecialCode( "R", rune.Class.get(), GameData.runes.Count  );

		return rune;
	}
}
