using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mng_MessageBox : MonoBehaviour 
{
	public static Mng_MessageBox instance 
	{
		get
		{
			if( s_Instance == null )
                s_Instance = FindObjectOfType( typeof ( Mng_MessageBox ) ) as Mng_MessageBox;
			return s_Instance;
		}
	}
	static Mng_MessageBox s_Instance = null;

	private bool SensorBtnBack;
	private GameObject popupQuit;
    public int MessageOKLayer;

	void Awake()
	{
        MessageOKLayer = 0;

		SensorBtnBack = true;

	  	DontDestroyOnLoad(this);
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			if( SensorBtnBack == true )
				return;
			
			if( ( popupQuit == null ) )
			{
                FrequentFunction.PlayOneShotAudio( "Audio/Voice/Quit" ); 

                ++MessageOKLayer;
                MessageBox_OKCancel TmpOb = ( MessageBox_OKCancel )Instantiate(Resources.Load("MessageBox/MessageBox_OKCancel",typeof( MessageBox_OKCancel ) ));
                TmpOb.InitPos();
                TmpOb.SetMessage( Localization.instance.Get( "QQuit" ) );
				TmpOb.SetSendMessage( gameObject, "QuitApplication" );

                popupQuit = TmpOb.gameObject;

                StartCoroutine( CheckMessageboxInCoroutine( TmpOb.gameObject ) );
			}
            else
			{
                Destroy( popupQuit.gameObject );
			}
		}
	}
	
	public void QuitApplication()
	{
        StartCoroutine( QuitApplicationInCoroutine() );
	}

    IEnumerator QuitApplicationInCoroutine()
    {
        FrequentFunction.PlayOneShotAudio( "Audio/Voice/Quit" );

        yield return new WaitForSeconds( 0.5f );

        Application.Quit();
    }

	/// <summary>
	/// OK : Error
	/// </summary>
	public void CreateMessageBox_Error()
	{
		
		Debug.Log("Error : " + Time.time);
		CreateMessageBox_OK(Localization.instance.Get("Error"));
	}
	
	/// <summary>
	/// OK : Error with Quit Application
	/// </summary>
	public void CreateMessageBox_ErrorWithQuit()
	{
		Debug.Log("Error With Quit : " + Time.time);
		instance.CreateMessageBox_OK(Localization.instance.Get("Error"), this.gameObject, "ApplicationQuit");
	}
	
	/// <summary>
	/// ApplicationQuit
	/// </summary>
	void ApplicationQuit()
	{
		Application.Quit();
	}



	/// <summary>
	/// OK : Gif을 받았을 때, Message를 보여준다.
	/// </summary>
    public void CreateMessageBox_GoToMailbox( int RewardType, int Count, string TmpRewardName )
    {
        ++MessageOKLayer;
        MessageBox_GoToMailbox TmpOb = ( MessageBox_GoToMailbox ) Instantiate( Resources.Load( "MessageBox/MessageBox_GoToMailbox", typeof( MessageBox_GoToMailbox ) ) );
        TmpOb.InitPos();
		TmpOb.SetContents( RewardType, Count, TmpRewardName );

        StartCoroutine( CheckMessageboxInCoroutine( TmpOb.gameObject ) );
    }
	
	/// <summary>
	/// OK : Gif을 받았을 때, Message를 보여준다. With SendMessage
	/// </summary>
	public void CreateMessageBox_GoToMailbox( int RewardType, int Count, string TmpRewardName, GameObject TmpGO, string TmpFunctionName )
	{
        ++MessageOKLayer;
		MessageBox_GoToMailbox TmpOb = ( MessageBox_GoToMailbox ) Instantiate( Resources.Load( "MessageBox/MessageBox_GoToMailbox", typeof( MessageBox_GoToMailbox ) ) );
		TmpOb.InitPos();
		TmpOb.SetContents( RewardType, Count, TmpRewardName );
		TmpOb.SetSendMessage( TmpGO, TmpFunctionName );
		
		StartCoroutine( CheckMessageboxInCoroutine( TmpOb.gameObject ) );
	}


    public void CreateMessageBox_OK( string TmpMessage )
    {
        ++MessageOKLayer;
        MessageBox_OK TmpOb = ( MessageBox_OK ) Instantiate( Resources.Load( "MessageBox/MessageBox_OK", typeof( MessageBox_OK ) ) );
        TmpOb.InitPos();
        TmpOb.SetMessage( TmpMessage );

        StartCoroutine( CheckMessageboxInCoroutine( TmpOb.gameObject ) );
    }
	
	public void CreateMessageBox_OK( string TmpMessage, GameObject TmpGO, string TmpFunctionName )
	{
        ++MessageOKLayer;
		MessageBox_OK TmpOb = ( MessageBox_OK ) Instantiate( Resources.Load( "MessageBox/MessageBox_OK", typeof( MessageBox_OK ) ) );
		TmpOb.InitPos();
        TmpOb.SetMessage( TmpMessage );
        TmpOb.SetSendMessage( TmpGO, TmpFunctionName );

		StartCoroutine( CheckMessageboxInCoroutine( TmpOb.gameObject ) );
	}

    IEnumerator CheckMessageboxInCoroutine(GameObject TmpGO)
    {
        while (true)
        {
            if (TmpGO == null)
                break;

            yield return new WaitForFixedUpdate();
        }

        --MessageOKLayer;
        if (MessageOKLayer < 0)
            MessageOKLayer = 0;
    }

    public void CreateMessageBox_OKCancel(string TmpMessage, GameObject TmpGO, string TmpFunctionName)
    {
        ++MessageOKLayer;
        MessageBox_OKCancel TmpOb = (MessageBox_OKCancel)Instantiate(Resources.Load("MessageBox/MessageBox_OKCancel", typeof(MessageBox_OKCancel)));
        TmpOb.InitPos();
        TmpOb.SetMessage(TmpMessage);
        TmpOb.SetSendMessage(TmpGO, TmpFunctionName);

        StartCoroutine(CheckMessageboxInCoroutine(TmpOb.gameObject));
    }

    public void CreateMessageBox_OKCancel(string TmpMessage, GameObject TmpGO, string TmpFunctionName, int TmpValue)
    {
        ++MessageOKLayer;
        MessageBox_OKCancel TmpOb = (MessageBox_OKCancel)Instantiate(Resources.Load("MessageBox/MessageBox_OKCancel", typeof(MessageBox_OKCancel)));
        TmpOb.InitPos();
        TmpOb.SetMessage(TmpMessage);
        TmpOb.SetSendMessage(TmpGO, TmpFunctionName, TmpValue);

        StartCoroutine(CheckMessageboxInCoroutine(TmpOb.gameObject));
    }

    public void CreateMessageBox_YesNo(string TmpMessage, GameObject TmpGO, string TmpYesFunctionName, string TmpNoFunctionName)
	{
        ++MessageOKLayer;
		MessageBox_YesNo TmpOb = ( MessageBox_YesNo ) Instantiate( Resources.Load( "MessageBox/MessageBox_YesNo", typeof( MessageBox_YesNo ) ) );
		TmpOb.InitPos();
		TmpOb.SetMessage( TmpMessage );
		TmpOb.SetSendMessage( TmpGO, TmpYesFunctionName, TmpNoFunctionName );
		
		StartCoroutine( CheckMessageboxInCoroutine( TmpOb.gameObject ) );
	}
	
	public void CreateMessageBox_YesNo(string TmpMessage, GameObject TmpGO, string TmpYesFunctionName, string TmpNoFunctionName, int TmpValue)
	{
        ++MessageOKLayer;
		MessageBox_YesNo TmpOb = ( MessageBox_YesNo ) Instantiate( Resources.Load( "MessageBox/MessageBox_YesNo", typeof( MessageBox_YesNo ) ) );
		TmpOb.InitPos();
		TmpOb.SetMessage( TmpMessage );
		TmpOb.SetSendMessage( TmpGO, TmpYesFunctionName, TmpNoFunctionName, TmpValue );
		
		StartCoroutine( CheckMessageboxInCoroutine( TmpOb.gameObject ) );
	}

    public void CreateMessageBox_ConsumeMoney(int Gold, int Cash, string message, GameObject TmpGO, string TmpFunctionName, int TmpValue)
    {
        MessageBox_ConsumeMoney TmpOb = (MessageBox_ConsumeMoney)Instantiate(Resources.Load("MessageBox/MessageBox_ConsumeMoney", typeof(MessageBox_ConsumeMoney)));
        if (TmpOb != null)
        {
            if (string.IsNullOrEmpty(message) == false)
                TmpOb.SetMessage(message);
            TmpOb.SetPrice(Gold, Cash);
            TmpOb.SetSendMessage(TmpGO, TmpFunctionName, TmpValue);
        }
    }

    public void CreateMessageBox_NotEnoughInviteFriend(int MaxInviteFriend)
    {
        MessageBox_NotEnoughInviteFriend TmpOb = (MessageBox_NotEnoughInviteFriend)Instantiate(Resources.Load("MessageBox/MessageBox_NotEnoughInviteFriend", typeof(MessageBox_NotEnoughInviteFriend)));
        if (TmpOb != null)
        {
            TmpOb.Init(MaxInviteFriend);
        }
    }

	

    public void CreateMessageBox_Explanation( string TmpMessage )
    {
        FrequentFunction.PlayOneShotAudio( "Audio/Etc/ClickOn" );
        MessageBox_OK TmpOb = ( MessageBox_OK ) Instantiate( Resources.Load( "MessageBox/MessageBox_Explanation", typeof( MessageBox_OK ) ) );
        TmpOb.SetMessage( TmpMessage );
    }

    public void CreateMessageBox_Explanation(string TmpMessage, GameObject TmpGO, string TmpFunctionName)
    {
        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
        MessageBox_OK TmpOb = (MessageBox_OK)Instantiate(Resources.Load("MessageBox/MessageBox_Explanation", typeof(MessageBox_OK)));
        TmpOb.SetMessage(TmpMessage);
        TmpOb.SetSendMessage(TmpGO, TmpFunctionName);
    }

    public void CreateMessageBox_BlackList( string TmpMessage )
    {
        FrequentFunction.PlayOneShotAudio( "Audio/Etc/ClickOn" );
        MessageBox_BlackList TmpOb = ( MessageBox_BlackList ) Instantiate( Resources.Load( "MessageBox/MessageBox_BlackList", typeof( MessageBox_BlackList ) ) );
        TmpOb.SetMessage( TmpMessage );
    }

    public void CreateMessageBox_Company()
    {
        Instantiate(Resources.Load("MessageBox/MessageBox_Company", typeof(MessageBox_OK)));
    }

    public void CreateMessageBox_Reward(int gold, int cash, string msg)
    {
        MessageBox_Reward TmpOb = (MessageBox_Reward)Instantiate(Resources.Load("MessageBox/MessageBox_Reward", typeof(MessageBox_Reward)));
        TmpOb.Init(gold, cash, msg);
    }

    public void CreateMessageBox_RewardMission(int currentStageIndex)
    {
        MessageBox_RewardMission TmpOb = (MessageBox_RewardMission)Instantiate(Resources.Load("MessageBox/MessageBox_RewardMission", typeof(MessageBox_RewardMission)));
        TmpOb.Init(currentStageIndex);
    }

    public void ShowTutorial(int tutorialIndex)
    {
        Mng_Tutorial TmpOb = (Mng_Tutorial)Instantiate(Resources.Load("MessageBox/Mng_Tutorial", typeof(Mng_Tutorial)));
        TmpOb.InitTutorial(tutorialIndex);
    }

    public void CreateMessageBox_Provision()
    {
        Instantiate(Resources.Load("MessageBox/MessageBox_Provision", typeof(MessageBox_Provision)));
    }

	void OnLevelWasLoaded(int level)
	{
		switch( level )
		{
		case 0:
			SensorBtnBack = true;
			break;
		case 1:
			SensorBtnBack = false;
			break;
		case 2:
			SensorBtnBack = false;
			break;
		case 3:
			SensorBtnBack = true;
			break;
		}
	}

	
}
