/*
 * Drives the title scene. Start sets up billing, the Prefabs asset bundle, the background texture
 * and the local encryption key, then shows the provision box or starts login. StartLogin waits
 * half a second and asks GameServerManager to check the server, registering OnSuccessCheckServer
 * as the callback. On success it auto-logs in, starts menu music after two seconds and shows any
 * server message, then the link box or SetGameData. SetGameData loads saved or initial data and
 * starts the tutorial or loads NextSceneName.
 */
using UnityEngine;
using System.Text;
using System.Collections;

public class Mng_Title : MonoBehaviour {

	public GameObject Background;

	public SpriteText Lbl_Version;

	public SpriteText Lbl_State;

	public GameObject PS_Title;

	public string NextSceneName;
	
	void Start () 
	{
		Manager_Billing.instance.Init();
		
		Manager_AssetBundle.instance.LoadAssetBundle("Prefabs",8);		
		string strTexture = "Txt_BackGround0";
		string strAssetBundle = Mng_Text.CombineString("AssetBundle/Textures/",strTexture);
		Background.renderer.material.mainTexture = (Texture2D)Manager_AssetBundle.instance.GetObject(strAssetBundle,"Prefabs",strTexture,typeof(Texture2D));
		
		Mng_Encryption.InitLocalKey();
		
		Lbl_State.gameObject.SetActive(false);
		Lbl_Version.Text = string.Format(Localization.instance.Get("Version"), GameServerManager.Instance.GetVersion());

		// While Provision is 0 the provision box is shown and this class does not call StartLogin.
		if(PlayerPrefs.GetInt("Provision",0) == 0)
		{
			Mng_MessageBox.instance.CreateMessageBox_Provision();
		}
		else
		{
			StartLogin();
		}
	}

	public void StartLogin()
	{
		Lbl_State.gameObject.SetActive(true);
		Lbl_State.Text = Localization.instance.Get("ConnectWithServer");
		
		StartCoroutine(StartInCoroutine());
	}

	IEnumerator StartInCoroutine()
	{
		yield return new WaitForSeconds(0.50f);
		
		// The callback is passed as a method name string, so OnSuccessCheckServer has to keep that
		// name.
		GameServerManager.Instance.SetCallback(this.gameObject, "OnSuccessCheckServer");
		GameServerManager.Instance.CheckServer(Manager_Facebook.instance.ID);
	}
	
	void OnSuccessCheckServer(string msg)
	{
		FrequentFunction.PlayOneShotAudio("Audio/Voice/SuccessLogin");

		Lbl_State.Text = Localization.instance.Get("SuccessConnect");
		StartCoroutine(SuccessCheckServerInCoroutine(msg));
	}

	IEnumerator SuccessCheckServerInCoroutine(string msg)
	{
		Manager_Account.Instance.AutoLogin();
		
		yield return new WaitForSeconds(2.0f);
		
		Mng_BGM.instance.SetAudioVolume(0.25f);
		Mng_BGM.instance.PlayBGMMainMenu();

		if(string.IsNullOrEmpty(msg) == false)
		{
			// A non-empty server message is shown first with ShowLinkPage named as its handler; an
			// empty one goes straight to ShowLinkPage.
			Mng_MessageBox.instance.CreateMessageBox_OK(msg,this.gameObject, "ShowLinkPage");		
		}
		else
		{
			ShowLinkPage();
		}
	}
	
	void ShowLinkPage()
	{
		// A URL image that is neither empty nor the literal "none" opens MessageBox_Link;
		// otherwise game data loads directly.
		if(string.IsNullOrEmpty(GameData.URLImage) == false && string.Equals(GameData.URLImage,"none") == false)
		{
			Instantiate(Resources.Load("MessageBox/MessageBox_Link"), Vector3.zero, Quaternion.identity);				
		}
		else
		{
			SetGameData();
		}
	}

	public void SetGameData()
	{		
		// Loads the JSON saved under "GameData", or creates initial data when none is stored;
		// SuccessLoadGameData is set either way.
		string strLocalJson = PlayerPrefs.GetString("GameData",string.Empty);
		
		if(string.IsNullOrEmpty(strLocalJson) == false)
		{
			GameData.LoadGameData(strLocalJson);
		}
		else
		{
			GameData.SetInitialData();			
		}
		
		GameData.SuccessLoadGameData = true;
			
		if(GameData.user.Tutorial == 0)
		{
			// Hides the state label's parent and the title before the tutorial shows.
			Lbl_State.transform.parent.gameObject.SetActive(false);
			PS_Title.SetActive(false);

			if(GameData.game.NewUser.get() == 1)
			{
				StartTutorialOrigin();
			}
			else
			{
				StartTutorialOrigin();
			}
		}
		else
		{
			GoToMainMenu();
		}
	}

	void StartTutorialOrigin()
	{
		Mng_MessageBox.instance.ShowTutorial(0);
	}

	void StartTutorialShort()
	{
		// Loads the character select popup and switches it to the short tutorial when
		// instantiation returns a popup.
		Popup_SelectCharacter popup = (Popup_SelectCharacter)Instantiate(Resources.Load("Prefabs/MainMenu/Popup_SelectCharacter",typeof(Popup_SelectCharacter)), Vector3.zero, Quaternion.identity);
			
		if(popup != null)
		{		
			popup.SetShortTutorial();
		}
	}	
	
	public void GoToMainMenu()
	{
		StartCoroutine(GoToMainMenuInCoroutine());
	}
	
	IEnumerator GoToMainMenuInCoroutine()
	{
		// Clears the stored LeaderBoardID before leaving the scene.
		PlayerPrefs.SetString("LeaderBoardID",string.Empty);
		
		yield return new WaitForSeconds(0.25f);
		
		Application.LoadLevel(NextSceneName);
	}
}
