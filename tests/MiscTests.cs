// The remaining parts: the admin push form (SendGCM scene), the ad calls on the ad stand-in, the scene helpers (UILocalize, SetUI,
// SetPosition, ResizeBackground), the purchase signature check, the server's present, and the message box's robot voice.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class MiscTests : GameTest
{
	[Fact]
	public void SendGCM_RefusesWrongPassword_ThenSendsPushAndLogsReply()
	{
		// Scenes are loaded by index, so the name is looked up in StandIn.SceneNames to get the
		// position LoadScene takes.
		StandIn.LoadScene(Array.IndexOf(StandIn.SceneNames, "SendGCM"));
		Run("guitype Title Hunt weekend");
		Run("guitype Message Double gold today");
		Run("guitype PassWord wrong");
		Run("gui Send !");
		// With the wrong password the form shows its error, and Server records no push.
		Assert.Contains("Password Error", Run("show"));
		Assert.Empty(Server.Pushes);

		Run("guitype PassWord ADMIN_PASSWORD_PLACEHOLDER");
		Run("gui Send !");
		// Polls every GUI text for up to 10 seconds until the success line appears.
		Assert.True(StandIn.RunUntil(() => string.Join("\n", StandIn.GuiTexts).Contains("*** Success!! ***"), 10));
		Assert.Single(Server.Pushes);
		Assert.Equal("Hunt weekend", Server.Pushes[0]["title"]);
		Assert.Equal("Double gold today", Server.Pushes[0]["sub"]);
		// The sent title is also kept in PlayerPrefs under GCMTitle.
		Assert.Equal("Hunt weekend", PlayerPrefs.GetString("GCMTitle"));
	}

	[Fact]
	public void AdCalls_RunOnTheAdStandIn_AndNoAdIsShown()
	{
		BootToMainMenu();
		AD_Admob ad = AD_Admob.Instance;
		// Google's published AdMob test unit ids (banner, interstitial)
		ad.Init("ca-app-pub-3940256099942544/6300978111", "ca-app-pub-3940256099942544/1033173712");
		// Eight seconds give the controller time to report itself initialised.
		StandIn.RunSeconds(8);
		Assert.True(SA_Singleton<AndroidAdMobController>.instance.IsInited);
		ad.ShowBanner();
		// Ten refreshes in a row must still leave the Refresh counter at 0, and no interstitial
		// becomes ready, as checked below.
		for(int i = 0; i < 10; i++)
			ad.RefreshBanner();
		ad.ShowInterstitial();
		StandIn.RunSeconds(1);
		ad.HideBanner();
		Assert.Equal(0, ad.Refresh);
		Assert.False(ad.IsInterstisialsAdReady);
		Assert.NotNull(Find<Mng_MainUI>());
	}

	[Fact]
	public void SceneHelpers_LocalizeAnchorAndResizeTheirObjects()
	{
		// 1920x1080 is 1.5 times the 1280x720 the other tests run at, which is where the 1.5
		// scales below come from.
		StandIn.SetScreen(1920, 1080);
		try
		{
			BootToMainMenu(() => GameData.user.Stage.set(16));
			// Anchored positions follow the screen: 540 is half of 1080, and -960 is minus half of
			// 1920, the left edge.
			Assert.Equal(new Vector3(0f, 540f, 0f), Find<Mng_MainUI>().GO_TopDeck.transform.position);
			Assert.Equal(new Vector3(1.5f, 1.5f, 1f), Find<Mng_MainUI>().GO_TopDeck.transform.localScale);
			Assert.Equal(new Vector3(-960f, 540f, 0f), Find<Mng_MainUI>().GO_InviteBonus.transform.position);
			Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Find<Mng_Popup>().BlackCurtain.transform.localScale);
			Assert.Contains("Lbl_Title: Lucky Egg", Run("click Mng_Popup Show_PopupRandomBox") + Run("show Popup_RandomBox"));
		}
		finally
		{
			// Restored in finally, so a failed assertion cannot leave the larger screen for the
			// next test.
			StandIn.SetScreen(1280, 720);
		}
	}

	[Fact]
	public void GoogleSignatureVerify_AcceptsSignedPurchase_RefusesTampered()
	{
		using(RSA rsa = RSA.Create(2048))
		{
			// The verifier gets the base64 SubjectPublicKeyInfo of a fresh key pair, and the
			// matching private key signs below.
			GoogleSignatureVerify verify = new GoogleSignatureVerify(Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo()));
			string purchase = "{\"orderId\":\"GPA.1234\",\"productId\":\"cash_100\",\"purchaseState\":0}";
			// SHA1 with PKCS#1 v1.5 padding over the ASCII bytes of the purchase JSON; changing
			// the product id afterwards must make the same signature fail.
			string signature = Convert.ToBase64String(rsa.SignData(Encoding.ASCII.GetBytes(purchase), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
			Assert.True(verify.Verify(purchase, signature));
			Assert.False(verify.Verify(purchase.Replace("cash_100", "cash_900"), signature));
		}
	}

	[Fact]
	public void ServersPresentGoesToTheMailboxOnce()
	{
		Server.PresentCode = "XMAS";
		Server.PresentType = (int)GiftType.Cash;
		Server.PresentCount = 30;
		BootToMainMenu();
		Application.LoadLevel(2);
		StandIn.RunSeconds(2);
		// Assert.Single with a predicate fails if the gift appears twice, so loading the main menu
		// scene again must not add the present again.
		Assert.Single(GameData.GetGifts(), g => g.Code == "XMAS" && g.Count == 30);
	}

	[Fact]
	public void RobotVoiceReadsTheMessageOrSaysThereIsNothingToRead()
	{
		BootNewPlayer();
		Mng_MessageBox.instance.CreateMessageBox_OK("Aim for the head.");
		Run("click MessageBox_OK Click_BtnRobotVoice");
		// Only the message text is spoken.
		Assert.Equal(new[] { "Aim for the head." }, EtcPlugInManager.instance.SpokenTexts);
		Run("click MessageBox_OK Click_BtnOK");
		Mng_MessageBox.instance.CreateMessageBox_OK("");
		Assert.Contains("[MessageBox_OK] " + Localization.instance.Get("ErrorRobotVoice"), Run("click MessageBox_OK Click_BtnRobotVoice"));
		// An empty message shows the ErrorRobotVoice box instead, and the spoken list still holds
		// just the first text.
		Assert.Equal(new[] { "Aim for the head." }, EtcPlugInManager.instance.SpokenTexts);
	}
}
