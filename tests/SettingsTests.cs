// Settings, remove all, help pages, the account (Mirilio), cloud save and music, through the game's handlers.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	// the main menu with its boxes closed
	void MainMenu()
	{
		BootToMainMenu();
		// The mailbox box has to be closed before the Top 100 popup comes up.
		Run("click MessageBox_GoToMailbox Click_BtnOK");
		Assert.True(StandIn.RunUntil(() => Find<Popup_Top100>() != null, 10));
		StandIn.RunSeconds(1);
		// Every OK box still open after that second is dismissed, however many there are.
		while(Find<MessageBox_OK>() != null)
			Run("click MessageBox_OK Click_BtnOK");
		Run("click Popup_NewTop100 Click_BtnClose");
		Run("wait 1");
	}

	// a host command, then frames until the host printed text (at most 10 s)
	void Expect(string command, string text)
	{
		string seen = Run(command);
		// Each pass runs 0.1 s of frames and adds its output, so 100 passes give at most 10 s. If
		// the text never appears, the assertion fails on everything seen.
		for(int i = 0; i < 100 && !seen.Contains(text); i++)
			seen += Run("wait 0.1");
		Assert.Contains(text, seen);
	}

	static AudioSource[] BGM()
	{
		// The sources are the children of Mng_BGM; index 0 plays in the main menu and index 1 in
		// the rank game, as the music test shows.
		return Find<Mng_BGM>().gameObject.GetComponentsInChildren<AudioSource>();
	}

	[Fact]
	public void SettingsTogglesSaveAndShowTheirState()
	{
		MainMenu();
		Run("click Mng_Popup Show_PopupSetting");
		Popup_Setting setting = Find<Popup_Setting>();
		// Without a login, the device ID label reads "Need To Login".
		Assert.Contains("Lbl_DeviceID: " + Localization.instance.Get("DeviceID") + "Need To Login", Run("show Popup_Setting"));
		Assert.True(setting.Btn_calroVel.activeSelf);

		Run("click Popup_Setting Click_TBtnBGM");
		Run("click Popup_Setting Click_TBtnAudioEffect");
		Run("click Popup_Setting Click_TBtnLocalNotification");
		Run("click Popup_Setting Click_TBtnSaveDataFee");
		// One tap on graphic quality moves it to quality 1, shown on its button and saved.
		Assert.Contains(Localization.instance.Get("GraphicQuality1"), Run("click Popup_Setting Click_BtnGraphicQuality") + Run("show Btn_GraphicQuality"));
		Assert.Equal(new[] { 0, 0, 0, 1, 1 }, new[] { PlayerPrefs.GetInt("BGMState"), PlayerPrefs.GetInt("EffectAudioState"), PlayerPrefs.GetInt("LocalNotification"), PlayerPrefs.GetInt("SaveDataFee"), PlayerPrefs.GetInt("GraphicQualityState") });
		// Turning BGM off sets every source of Mng_BGM to volume 0 and puts the toggle's animation
		// at index 1.
		Assert.All(BGM(), a => Assert.Equal(0f, a.volume));
		Assert.False(Setting.OnEffectAudio);
		Assert.Equal(1, Setting.GraphicQuality);
		Assert.Equal(1, setting.TBtn_BGM.CurAnimIndex);

		// The slider's value reaches Setting.ControlSensitivity only once the popup is hidden.
		setting.SD_Sensitivity.Value = 0.8f;
		Run("click Mng_Popup HidePopup");
		Assert.Equal(0.8f, Setting.ControlSensitivity);

		Run("wait 1");
		Run("click Mng_Popup Show_PopupSetting");
		// The Facebook button first shows DontUpdateFacebook. After its OK and two seconds, the
		// reopened popup shows the local Facebook ID beside the device ID and offers to log out.
		Expect("click Popup_Setting Click_BtnFaceBook", Localization.instance.Get("DontUpdateFacebook"));
		Run("click MessageBox_OK Click_BtnOK");
		Run("wait 2");
		Run("click Mng_Popup Show_PopupSetting");
		Assert.Contains("( Facebook : " + Manager_Facebook.LocalID + " )", Run("show Lbl_DeviceID"));
		Assert.Contains(Localization.instance.Get("LogOutFacebook"), Run("show Lbl_FaceBook"));
	}

	[Fact]
	public void RemoveAllAsksThreeTimesThenClearsAndQuits()
	{
		MainMenu();
		Run("click Mng_Popup Show_PopupSetting");
		// Each OK leads to the next question, QRemoveAll0 to QRemoveAll2; the third OK quits
		// within two seconds.
		Assert.Contains(Localization.instance.Get("QRemoveAll0"), Run("click Popup_Setting Click_RemoveAll"));
		Assert.Contains(Localization.instance.Get("QRemoveAll1"), Run("click MessageBox_OKCancel Click_BtnOK"));
		Assert.Contains(Localization.instance.Get("QRemoveAll2"), Run("click MessageBox_OKCancel Click_BtnOK"));
		Assert.Contains("== quit ==", Run("click MessageBox_OKCancel Click_BtnOK") + Run("wait 2"));
		Assert.True(StandIn.QuitRequested);
		// The saved game is emptied and the provision agreement is reset to 0.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("GameData"));
		Assert.Equal(0, PlayerPrefs.GetInt("Provision"));
	}

	[Fact]
	public void HelpPagesOpenAndPage()
	{
		MainMenu();
		Run("click Mng_Popup Show_PopupSetting");
		// The five FAQ assets are matched against the command output with their newlines turned
		// into spaces.
		string[] faq = Enumerable.Range(0, 5).Select(i => Resources.Load("TextAsset/FAQ/FAQ" + i, typeof(TextAsset)) as TextAsset).Select(t => t.text.Replace("\n", " ")).ToArray();
		Assert.Contains(faq[0], Run("click Popup_Setting Click_BtnFAQ"));
		// Five taps to the right from page 0 still end on page 4, so paging stops at the last
		// page; one tap left goes back to page 3.
		for(int i = 1; i <= 5; i++)
			Run("click Popup_FAQ Click_BtnRight");
		Assert.Contains(faq[4], Run("show Popup_FAQ"));
		Run("click Popup_FAQ Click_BtnLeft");
		Assert.Contains(faq[3], Run("show Popup_FAQ"));

		Run("click Popup_Setting Click_BtnTip");
		Run("click Popup_Tip Click_BtnRight");
		// One tap to the right shows only the second of the three tips.
		Assert.Equal(new[] { false, true, false }, Find<Popup_Tip>().GO_Tip.Select(g => g.activeSelf).ToArray());
		Run("click Popup_Setting Click_BtnHowToWin");
		Run("click Popup_HowToWin Click_BtnOK");
		Assert.Null(Find<Popup_HowToWin>());

		// the provision: OK shows only once both are agreed
		Run("click Popup_Setting Click_BtnProvision");
		MessageBox_Provision provision = Find<MessageBox_Provision>();
		Assert.Contains(provision.TA_Provision.text.Trim().Replace("\n", " "), Run("show MessageBox_Provision"));
		Run("click TBtn_AgreeProvision");
		Run("click MessageBox_Provision ClickToggleBtn");
		Assert.True(provision.Btn_OK.IsHidden());
		Run("click TBtn_AgreeGetInformation");
		Run("click MessageBox_Provision ClickToggleBtn");
		// With both toggles agreed, OK closes the box.
		Run("click MessageBox_Provision Click_BtnOK");
		Assert.Null(Find<MessageBox_Provision>());
	}

	[Fact]
	public void LinkPageAtTheTitleOpensTheServersLink()
	{
		// With the provision already agreed, the title scene shows MessageBox_Link within 30 s.
		// Its link button opens the server's link, and the tutorial follows within 10 s.
		Server.EventImage = Server.BaseURL + "event.png";
		Server.EventLink = "http://example.com/event";
		PlayerPrefs.SetInt("Provision", 1);
		StandIn.LoadScene(0);
		Assert.True(StandIn.RunUntil(() => Find<MessageBox_Link>() != null, 30));
		Run("click MessageBox_Link Click_BtnLink");
		Assert.Contains("http://example.com/event", EtcPlugInManager.instance.OpenedUrls);
		Assert.True(StandIn.RunUntil(() => Find<Mng_Tutorial>() != null, 10));
	}

	[Fact]
	public void AccountRegistersLogsInAndChangesItsPassword()
	{
		MainMenu();
		StringWriter log = new StringWriter();
		// TextWriter.Synchronized wraps the StringWriter that collects the service's request log
		// in a thread-safe writer; the log is read at the end of the test.
		Server.Log = TextWriter.Synchronized(log);
		Run("click Mng_MainUI LoginquavaRio");
		Run("click MessageBox_Login Show_Register");
		Run("type Txt_Register_ID hunter");
		Run("type Txt_Register_Email hunter@example.com");
		Run("type Txt_Register_Password0 secret");
		Run("type Txt_Register_Password1 other");
		// Two different passwords give the 103 error text. Once the second password is retyped to
		// match, registration succeeds and the server stores the account.
		Assert.Contains(Localization.instance.Get("Error_Mirilio_Register_103"), Run("click MessageBox_Login Click_BtnRegister"));
		Run("click MessageBox_OK Click_BtnOK");
		Run("type Txt_Register_Password1 secret");
		Expect("click MessageBox_Login Click_BtnRegister", Localization.instance.Get("Success_Mirilio_Register"));
		Run("click MessageBox_OK Click_BtnOK");
		Assert.Equal("secret", Server.Accounts["hunter"].Password);
		// After registration, the login form already holds the new ID.
		Assert.Equal("hunter", Find<MessageBox_Login>().Txt_Login_ID.Text);

		Run("type Txt_Login_PW wrong");
		// A wrong password shows this message; the right one then logs in.
		Expect("click MessageBox_Login Click_BtnLogin", "The password is wrong.");
		Run("click MessageBox_OK Click_BtnOK");
		Run("type Txt_Login_PW secret");
		Expect("click MessageBox_Login Click_BtnLogin", Localization.instance.Get("Success_Mirilio_Login"));
		Run("click MessageBox_OK Click_BtnOK");
		Assert.True(Manager_Account.Instance.IsLogIn());
		// The stored UserPassword preference must not contain the plain password.
		Assert.DoesNotContain("secret", PlayerPrefs.GetString("UserPassword"));

		Run("click Mng_MainUI LoginquavaRio");
		Run("click MessageBox_Login Show_ChangePassword");
		Run("type Txt_ChangePassword_ID hunter");
		Run("type Txt_ChangePassword_PasswordOld secret");
		Run("type Txt_ChangePassword_Password0 newer");
		Run("type Txt_ChangePassword_Password1 newer");
		// Changing the password takes the ID and the old password; the server's stored password
		// becomes the new one.
		Expect("click MessageBox_Login Click_BtnChangePassword", Localization.instance.Get("Success_Mirilio_ChangePassword"));
		Assert.Equal("newer", Server.Accounts["hunter"].Password);
		Run("click MessageBox_OK Click_BtnOK");

		Run("click MessageBox_Login Show_ForgotPassword");
		Run("type Txt_ForgotPassword_Email nobody@example.com");
		// An unknown e-mail is refused. The known one succeeds, and the server's password then
		// differs from the last one set.
		Expect("click MessageBox_Login Click_BtnForgotPassword", "There is no account with this e-mail.");
		Run("click MessageBox_OK Click_BtnOK");
		Run("type Txt_ForgotPassword_Email hunter@example.com");
		Expect("click MessageBox_Login Click_BtnForgotPassword", Localization.instance.Get("Success_Mirilio_ForgotPassword"));
		Assert.NotEqual("newer", Server.Accounts["hunter"].Password);

		// the passwords travel in the request's body, never in the address that the service logs
		Assert.Contains("/?action=changepassword&userid=hunter", log.ToString());
		Assert.DoesNotContain("secret", log.ToString());
		Assert.DoesNotContain("newer", log.ToString());
	}

	[Fact]
	public void AccountLogsInAgainAtTheNextStartUntilLoggedOut()
	{
		// The account exists on the server before boot, so a direct Login call needs no
		// registration.
		Server.Accounts["hunter"] = new Account { UserID = "hunter", Email = "hunter@example.com", Password = "secret" };
		MainMenu();
		Mng_quavaRio.instance.Login("hunter", "secret", false);
		Run("wait 1");
		// Saved before the reset so that the restarted scene 0 can read the stored login.
		PlayerPrefs.Save();

		StandIn.Reset();
		// The host's commands are attached to Output again after the reset.
		HostCommands.Attach(Output);
		StandIn.LoadScene(0);
		// Scene 0 logs the same account in within 30 s, with no input.
		Assert.True(StandIn.RunUntil(() => Manager_Account.Instance != null && Manager_Account.Instance.IsLogIn(), 30));
		Assert.Equal("hunter", Manager_Account.Instance.UserID);

		Assert.True(StandIn.RunUntil(() => GameData.SuccessLoadGameData, 10));
		Find<Mng_Title>().GoToMainMenu();
		Assert.True(StandIn.RunUntil(() => Find<Mng_MainUI>() != null, 10));
		Run("wait 2");
		Run("click Mng_Popup Show_PopupSetting");
		// While logged in, this button in Popup_Setting logs out and clears the stored UserID.
		Run("click Popup_Setting Click_BtnquavaRio");
		Assert.False(Manager_Account.Instance.IsLogIn());
		Assert.Equal(string.Empty, PlayerPrefs.GetString("UserID"));
	}

	[Fact]
	public void CloudSaveKeepsTheTenDayRuleAndTheServersCopy()
	{
		MainMenu();
		Run("click Mng_Popup Show_PopupSetting");
		// Saving first asks QSaveToCloud; Cancel closes the question.
		Assert.Contains(Localization.instance.Get("QSaveToCloud"), Run("click Popup_Setting Click_SaveData"));
		Run("click MessageBox_OKCancel Click_BtnCancel");
		// A cloud load three days ago leaves 10 − 3 = 7 days, so DayLimit is shown with 7.
		GameData.user.CloudLoadTime = GameServerManager.Instance.GetCurrentServerTime().AddDays(-3).ToString("yyyyMMdd");
		Assert.Contains(string.Format(Localization.instance.Get("DayLimit"), 7), Run("click Popup_Setting Click_LoadData"));
		Run("click MessageBox_OK Click_BtnOK");

		// the load box only takes the word the code knows
		GameData.user.CloudLoadTime = GameServerManager.Instance.GetCurrentServerTime().AddDays(-10).ToString("yyyyMMdd");
		Run("click Popup_Setting Click_LoadData");
		Run("click MessageBox_OKCancel Click_BtnOK");
		// Empty input gives EmptyString and "u1" gives XStringForLoad; "load" closes the box.
		Assert.Contains(Localization.instance.Get("EmptyString"), Run("click MessageBox_LoadGameData Click_BtnOK"));
		Run("click MessageBox_OK Click_BtnOK");
		Run("type Txt_Coupon u1");
		Assert.Contains(Localization.instance.Get("XStringForLoad"), Run("click MessageBox_LoadGameData Click_BtnOK"));
		Run("click MessageBox_OK Click_BtnOK");
		Run("type Txt_Coupon load");
		Run("click MessageBox_LoadGameData Click_BtnOK");
		Assert.Null(Find<MessageBox_LoadGameData>());
	}

	[Fact]
	public void MusicFollowsTheMenusAndEffectsAreMutedWhenOff()
	{
		MainMenu();
		Assert.True(BGM()[0].isPlaying);
		Assert.Contains("BGM_Main0", StandIn.PlayedAudio);
		// A one-shot sound is recorded by its clip name, without the folder.
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Assert.Equal("ClickOn", StandIn.PlayedAudio.Last());

		// The rank game stops the main source and plays the second one.
		Run("click Mng_MainUI ShowRankGame");
		Assert.False(BGM()[0].isPlaying);
		Assert.True(BGM()[1].isPlaying);

		// With effects off, a one-shot adds no entry.
		Setting.OnEffectAudio = false;
		int played = StandIn.PlayedAudio.Count;
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Assert.Equal(played, StandIn.PlayedAudio.Count);

		// the race as GoToRace starts it: with a pet selected
		SelectNewPet(0, 0);
		Application.LoadLevel("4_Race");
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 4, 10));
		// After 4_Race loads, every BGM source is stopped.
		Assert.All(BGM(), a => Assert.False(a.isPlaying));
	}
}
