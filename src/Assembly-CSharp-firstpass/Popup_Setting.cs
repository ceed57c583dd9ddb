/*
 * Settings popup. Renew refreshes every control from Setting, PlayerPrefs and the login managers,
 * and Hide writes the sensitivity slider back to Setting. Each toggle click cycles a stored value
 * between 0 and 1 and redraws its button. Stored 1 shows toggle state 0, and stored 0 shows toggle
 * state 1. Multi-step actions chain through message boxes that call methods on this gameObject by
 * name. The delete-all path ends in a coroutine that wipes PlayerPrefs and quits the application.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Popup_Setting : PopupParent
{
	public GameObject Btn_calroVel;
	
	public UIStateToggleBtn TBtn_LocalNotification;
	public UIStateToggleBtn TBtn_BGM;
	public UIStateToggleBtn TBtn_EffectAudio;
	public UISlider SD_Sensitivity;
	public UIStateToggleBtn TBtn_SaveDataFee;

	public GameObject[] UI_UseFAQ;
	public GameObject[] UI_UnuseFAQ;
	
	public UIButton Btn_GraphicQuality;
	
	public SpriteText Lbl_FaceBook;
	public SpriteText Lbl_quavaRio;
	public SpriteText Lbl_Google;
	public SpriteText Lbl_DeviceID;
	public SpriteText Lbl_Version;
	
	public GameObject Btn_EveryPlay;

	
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
		// The slider is written back only here, so a changed sensitivity takes effect when the
		// popup closes.
		SaveValues();
	}
	
	
	/// <summary>
	/// Popup이 갱신될때 호출됨
	/// </summary>
	protected override void Renew()
	{
		RenewAll();
	}
	
	void Awake()
	{
	}
	
	
	private void Init()
	{
	}
	
	private void SaveValues()
	{
		Setting.ControlSensitivity = SD_Sensitivity.Value;
	}
	#endregion Initialize Function

	void Click_BtnEveryPlay()
	{
		
	}

	private void RenewAll()
	{
		// Btn_calroVel is optional; when present it is shown only on the Global server.
		if(Btn_calroVel!=null)
		{
			Btn_calroVel.SetActive(false);
			if(AManager.instance.serverType==ServerType.Global)
			{
				Btn_calroVel.SetActive(true);
			}
		}
		
		Btn_EveryPlay.SetActive(false);
		
		
		bool bUseFAQ =false;
				
		// Only the Japan server uses the FAQ variant; every other server shows the UI_UnuseFAQ
		// objects.
		switch(AManager.instance.serverType)
		{
		case ServerType.Global:
			break;
		case ServerType.Japan:
			bUseFAQ = true;
			break;
		}

		for(int i = 0; i<UI_UnuseFAQ.Length;i ++)
		{
			UI_UnuseFAQ[i].SetActive(!bUseFAQ);
		}
		
		for(int i = 0; i<UI_UseFAQ.Length;i ++)
		{
			UI_UseFAQ[i].SetActive(bUseFAQ);
		}
		
		
		
		// Device ID
		string deviceID = string.Empty;
		if( Manager_Facebook.instance.IsLogIn() ) {
			deviceID += Mng_Text.CombineString( "( Facebook : ", Manager_Facebook.instance.ID, " )" );
		}
		if( Manager_Account.Instance.IsLogIn() ) {
			deviceID += Mng_Text.CombineString( "( quavaRio.com : ", Manager_Account.Instance.UserID, " )" );
		}
		if( string.IsNullOrEmpty( deviceID ) ) {
			deviceID = "Need To Login";
		}
		Lbl_DeviceID.Text = Mng_Text.CombineString( Localization.instance.Get( "DeviceID" ), deviceID );
		
		
		
		Lbl_Version.Text = GameServerManager.Instance.GetVersion();
		
		// Sensitivity
		SD_Sensitivity.Value = Setting.ControlSensitivity;
		// Passing false only redraws the toggles; volume and effect flags are applied only on a
		// click.
		RenewBGM( false );
		RenewAudioEffect( false );
		RenewLocalNotification();
		RenewGraphicQuality();  // 그래픽 퀄리티
		RenewLoginState();
		RenewSaveDataFee();
	}
	
	#region Toggle Buttons
	void Click_TBtnBGM()
	{
		Manager_Flurry.Instance.LogEvent( "Click_Setting_BGM" );
		
		int bgm = Setting.BGMState;
		// Any value above 1 wraps to 0, so 0 becomes 1 and 1 becomes 0.
		bgm++;
		if( bgm > 1 ) {
			bgm = 0;
		}
		Setting.BGMState = bgm;
		
		RenewBGM( true );
	}
	
	private void RenewBGM( bool apply )
	{
		if( Setting.BGMState == 1 ) {
			TBtn_BGM.SetToggleState( 0 );
		} else {
			TBtn_BGM.SetToggleState( 1 );
		}
		
		if( apply ) {
			if( Setting.BGMState == 1 ) {
				// State 1 means music on at volume 0.25; any other state mutes it.
				Mng_BGM.instance.SetAudioVolume( 0.25f );
			} else {
				Mng_BGM.instance.SetAudioVolume( 0 );
			}
		}
	}
	
	void Click_TBtnAudioEffect()
	{
		Manager_Flurry.Instance.LogEvent( "Click_Setting_AudioEffect" );
		
		int audioEffect = Setting.EffectAudioState;
		audioEffect++;
		if( audioEffect > 1 ) {
			audioEffect = 0;
		}
		Setting.EffectAudioState = audioEffect;
		
		RenewAudioEffect( true );
	}

	private void RenewAudioEffect( bool apply )
	{
		if( Setting.EffectAudioState == 1 ) {
			TBtn_EffectAudio.SetToggleState( 0 );
		} else {
			TBtn_EffectAudio.SetToggleState( 1 );
		}

		if( apply ) {
			if( Setting.EffectAudioState == 1 ) {
				Setting.OnEffectAudio = true;
			} else {
				Setting.OnEffectAudio = false;
			}
		}
	}

	void Click_TBtnLocalNotification()
	{
		Manager_Flurry.Instance.LogEvent( "Click_Setting_LocalNotification" );

		// This toggle is kept in PlayerPrefs rather than Setting, and a missing key counts as 1.
		int state = PlayerPrefs.GetInt( "LocalNotification", 1 );
		state++;
		if( state > 1 ) {
			state = 0;
		}
		PlayerPrefs.SetInt( "LocalNotification", state );
		
		RenewLocalNotification();
	}

	private void RenewLocalNotification()
	{
		int state = PlayerPrefs.GetInt( "LocalNotification", 1 );
		if( state == 1 ) {
			TBtn_LocalNotification.SetToggleState( 0 );
		} else {
			TBtn_LocalNotification.SetToggleState( 1 );
		}
	}
	
	
	void Click_TBtnSaveDataFee()
	{
		Manager_Flurry.Instance.LogEvent( "Click_Setting_SaveDataFee" );
		
		int state = Setting.SaveDataFee;
		state++;
		if( state > 1 ) {
			state = 0;
		}
		Setting.SaveDataFee = state;
		
		// Renews the main UI user display right after the value changes.
		Mng_MainUI.instance.Renew_User();
		
		RenewSaveDataFee();
	}
	
    private void RenewSaveDataFee()
    {
		if( Setting.SaveDataFee == 1 ) {
			TBtn_SaveDataFee.SetToggleState( 0 );
		} else {
			TBtn_SaveDataFee.SetToggleState( 1 );
		}
	}
	#endregion Toggle Buttons
	
	void Click_BtnGraphicQuality()
	{
		Manager_Flurry.Instance.LogEvent( "Click_Setting_GraphicQuality" );
		
		int gq = Setting.GraphicQualityState;
		gq++;
		if( gq > 1 ) {
			gq = 0;
		}
		Setting.GraphicQualityState = gq;
		// Sets both the stored state and the active quality to the same value.
		Setting.GraphicQuality = gq;
		
		RenewGraphicQuality();
	}

	private void RenewGraphicQuality()
	{
		string strGraphicQuality = string.Empty;
		// States other than 0 and 1 leave the key empty for the lookup.
		switch( Setting.GraphicQualityState ) {
		case 0:
			strGraphicQuality = "GraphicQuality0";
			break;
		case 1:
			strGraphicQuality = "GraphicQuality1";
			break;
		}
		Btn_GraphicQuality.Text = Localization.instance.Get( strGraphicQuality );
	}
	
	
	private void RenewLoginState()
	{
		if( Manager_Account.Instance.IsLogIn() ) {
			Lbl_quavaRio.Text = Localization.instance.Get( "LogOutGoogle" );
		} else {
			Lbl_quavaRio.Text = Localization.instance.Get( "LogInGoogle" );
		}
		
		if( Manager_Facebook.instance.IsLogIn() ) {
			Lbl_FaceBook.Text = Localization.instance.Get( "LogOutFacebook" );
		} else {
			Lbl_FaceBook.Text = Localization.instance.Get( "LogInFacebook" );
		}
	}
	
	void Click_BtnquavaRio()
	{
		Manager_Flurry.Instance.LogEvent( "Click_Setting_LogincalroVel" );
		
		
		// Logs the account out if signed in, otherwise opens its login popup; either way the
		// settings popup is hidden.
		if( Manager_Account.Instance.IsLogIn() ) {
			Manager_Account.Instance.LogOut();
		} else {
			Manager_Account.Instance.ShowPopupLogin();
		}
		
		Mng_Popup.instance.HidePopup();
	}
	
	void Click_BtnFaceBook()
	{
		Manager_Flurry.Instance.LogEvent( "Click_Setting_LoginFaceBook" );
		
		if( Manager_Facebook.instance.IsLogIn() ) {
			Manager_Facebook.instance.LogOut();
		} else {
			// Facebook login goes through the main UI's login button handler.
			Mng_MainUI.instance.Click_BtnLogin();
		}
		
		Mng_Popup.instance.HidePopup();
	}

	void Click_BtnGoogle()
	{
		Mng_Popup.instance.HidePopup();
	}
	
	void Click_OnTutorial()
	{
		// Sets the "Tutorial" key to -1 before showing tutorial page 1.
		PlayerPrefs.SetInt( "Tutorial", -1 );
		Mng_MessageBox.instance.ShowTutorial( 1 );
	}
	
	#region Save And Load Data
	void Click_SaveData()
	{
		if( Application.internetReachability != NetworkReachability.NotReachable ) {
			int intervalDay = GameData.GetIntervalDay( GameData.user.CloudSaveTime );
			// Allows a cloud save only 10 or more days after the last one. Example: 3 days since
			// the last save gives a message showing 10 - 3 = 7.
			if( intervalDay >= 10 ) {
				Mng_MessageBox.instance.CreateMessageBox_OKCancel( Localization.instance.Get( "QSaveToCloud" ), gameObject, "SaveDataToGoogleCloud" );
			} else {
				Mng_MessageBox.instance.CreateMessageBox_OK( string.Format( Localization.instance.Get( "DayLimit" ), ( 10 - intervalDay ).ToString() ) );
			}
		} else {
			Mng_MessageBox.instance.CreateMessageBox_OK( Localization.instance.Get( "CanNotSaveNetworkNotReachable" ) );
		}
	}

	private void SaveDataToGoogleCloud()
	{
		if( Application.internetReachability == NetworkReachability.NotReachable ) {
			return;
		}
	}
	#endregion Save And Load Data

	void Click_LoadData()
	{
		if( Application.internetReachability != NetworkReachability.NotReachable ) {
			int intervalDay = GameData.GetIntervalDay( GameData.user.CloudLoadTime );
			if( intervalDay >= 10 ) {
				// Uses the same 10-day rule, counted from the last cloud load; on OK the box calls
				// QLoadDataFromGoogleCloud.
				Mng_MessageBox.instance.CreateMessageBox_OKCancel( Localization.instance.Get( "QLoadFromCloud" ), gameObject, "QLoadDataFromGoogleCloud" );
			} else {
				Mng_MessageBox.instance.CreateMessageBox_OK( string.Format( Localization.instance.Get( "DayLimit" ), ( 10 - intervalDay ).ToString() ) );
			}
		} else {
			Mng_MessageBox.instance.CreateMessageBox_OK( Localization.instance.Get( "CanNotSaveNetworkNotReachable" ) );
		}
	}
	
	private void QLoadDataFromGoogleCloud()
	{
		// Opens the separate load-confirmation message box prefab.
		Instantiate( Resources.Load( "MessageBox/MessageBox_LoadGameData" ), Vector3.zero, Quaternion.identity );
	}
	
	private void LoadDataFromGoogleCloud()
	{
		if( Application.internetReachability == NetworkReachability.NotReachable ) {
			return;
		}
	}
	
	private void LoginGooglePlay()
	{
	}
	
	
	void Click_BtnProvision()
	{
		Mng_MessageBox.instance.CreateMessageBox_Provision();
	}


	void Click_BtnHowToWin()
	{
		// Returns early if a how-to-win popup already exists, so only one is opened.
		Popup_HowToWin pop = ( Popup_HowToWin )FindObjectOfType( typeof( Popup_HowToWin ) );
		if( pop != null ) {
			return;
		}
		
		Manager_Flurry.Instance.LogEvent( "Click_Setting_HowToWin" );
		Instantiate( Resources.Load( "Prefabs/Play/UI/Popup_HowToWin", typeof( GameObject ) ), Vector3.zero, Quaternion.identity );
	}

	void Click_BtnTip()
	{
		Popup_Tip pop = ( Popup_Tip )FindObjectOfType( typeof( Popup_Tip ) );
		if( pop != null ) {
			return;
		}

		Manager_Flurry.Instance.LogEvent( "Click_Setting_Tip" );
		Instantiate( Resources.Load( "MessageBox/Popup_Tip", typeof( GameObject ) ), Vector3.zero, Quaternion.identity );
	}

	
	void Click_BtnFAQ()
	{
		Popup_FAQ pop = ( Popup_FAQ )FindObjectOfType( typeof( Popup_FAQ ) );
		if( pop != null ) {
			return;
		}

		Manager_Flurry.Instance.LogEvent( "Click_Setting_FAQ" );
		Instantiate( Resources.Load( "MessageBox/Popup_FAQ", typeof( GameObject ) ), Vector3.zero, Quaternion.identity );
	}


	void Click_BtnQnA()
	{
		Manager_Flurry.Instance.LogEvent( "Click_Setting_QnA" );
		EtcPlugInManager.instance.OpenUrl( Manager_PlugIn.GetURLQnA() );
	}

	void Click_BtnCompany()
	{
		Manager_Flurry.Instance.LogEvent( "Click_Setting_Developer" );
		Mng_MessageBox.instance.CreateMessageBox_Company();
	}


	void Click_BtnFacebookPage()
	{
		EtcPlugInManager.instance.OpenUrl( Manager_PlugIn.GetFacebookURL() );
	}

	void Click_BtnNaverBlog()
	{
		EtcPlugInManager.instance.OpenUrl( Manager_PlugIn.GetBlogURL() );
	}
	
	void Click_SendDeviceID()
	{
		try {
		} catch {
			EtcPlugInManager.instance.SendSMS();
		}
	}


	void Click_RemoveAll()
	{
		// Deleting everything takes three confirmations in a row: CheckRemoveAll1,
		// CheckRemoveAll2, then RemoveAll.
		Mng_MessageBox.instance.CreateMessageBox_OKCancel( Localization.instance.Get( "QRemoveAll0" ), gameObject, "CheckRemoveAll1" );
	}

	void CheckRemoveAll1()
	{
		Mng_MessageBox.instance.CreateMessageBox_OKCancel( Localization.instance.Get( "QRemoveAll1" ), gameObject, "CheckRemoveAll2" );
	}

	void CheckRemoveAll2()
	{
		Mng_MessageBox.instance.CreateMessageBox_OKCancel( Localization.instance.Get( "QRemoveAll2" ), gameObject, "RemoveAll" );
	}

	void RemoveAll()
	{
		// Shows the server block overlay before the wipe starts.
		GameServerManager.Instance.ShowBlock();
		StartCoroutine( RemoveAllInCoroutine() );
	}

	IEnumerator RemoveAllInCoroutine()
	{
		if( Manager_Facebook.instance.IsLogIn() ) {
			Manager_Facebook.instance.LogOut();
		}
		
		if( Manager_Account.Instance.IsLogIn() ) {
			Manager_Account.Instance.LogOut();
		}
		
		Manager_Flurry.Instance.LogEvent( "Click_Setting_ResetData" );

		int Cnt = 0;
		// Runs three passes, each clearing "GameData" and then every key, with 0.5 seconds between
		// passes, so the wipe takes about 1.5 seconds before the quit.
		while( true ) {
			if( Cnt < 3 ) {
				PlayerPrefs.SetString( "GameData", string.Empty );
				PlayerPrefs.DeleteAll();
				
				Cnt++;
				yield return new WaitForSeconds( 0.5f );
			} else {
				break;
			}
		}
		
		Application.Quit();
	}
}
