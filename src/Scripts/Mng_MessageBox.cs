/*
 * Creates pop-up message boxes from prefabs under Resources/MessageBox and counts, in
 * MessageOKLayer, the boxes it is still watching. Most creators instantiate a box, position it,
 * set its text and a callback target and method name, then start a coroutine that waits for the
 * box to be destroyed and lowers the count. The object survives scene loads and also handles the
 * Escape key, opening or closing a quit-confirmation box in scenes that allow it.
 */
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

	/// <summary>
	/// When true, Escape is ignored. It starts true and is set per scene in OnLevelWasLoaded.
	/// </summary>
	private bool SensorBtnBack;
	/// <summary>
	/// The open quit box. Unity's == reports it as null once destroyed, so the next Escape opens a
	/// new one.
	/// </summary>
	private GameObject popupQuit;
    /// <summary>
    /// Number of watched boxes still on screen. Each counting creator raises it, and
    /// CheckMessageboxInCoroutine lowers it but never below 0.
    /// </summary>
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
			
			// Escape toggles the quit box: with none open it opens one whose OK calls
			// QuitApplication on this object, and otherwise it destroys the open one.
			if( ( popupQuit == null ) )
			{
                FrequentFunction.PlayOneShotAudio( "Audio/Voice/Quit" ); 

                ++MessageOKLayer;
                MessageBox_OKCancel messageBox = ( MessageBox_OKCancel )Instantiate(Resources.Load("MessageBox/MessageBox_OKCancel",typeof( MessageBox_OKCancel ) ));
                messageBox.InitPos();
                messageBox.SetMessage( Localization.instance.Get( "QQuit" ) );
				messageBox.SetSendMessage( gameObject, "QuitApplication" );

                popupQuit = messageBox.gameObject;

                StartCoroutine( CheckMessageboxInCoroutine( messageBox.gameObject ) );
			}
            else
			{
                // Destroying the box lets its watching coroutine end and lower MessageOKLayer.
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

        // The half-second wait gives the quit voice time to play before the application closes.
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
		// The box gets this object and "ApplicationQuit" as its callback, so confirming the error
		// closes the application.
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
    public void CreateMessageBox_GoToMailbox( int RewardType, int Count, string rewardName )
    {
        ++MessageOKLayer;
        MessageBox_GoToMailbox messageBox = ( MessageBox_GoToMailbox ) Instantiate( Resources.Load( "MessageBox/MessageBox_GoToMailbox", typeof( MessageBox_GoToMailbox ) ) );
        messageBox.InitPos();
		messageBox.SetContents( RewardType, Count, rewardName );

        StartCoroutine( CheckMessageboxInCoroutine( messageBox.gameObject ) );
    }
	
	/// <summary>
	/// OK : Gif을 받았을 때, Message를 보여준다. With SendMessage
	/// </summary>
	public void CreateMessageBox_GoToMailbox( int RewardType, int Count, string rewardName, GameObject target, string functionName )
	{
        ++MessageOKLayer;
		// This overload differs from the one above only by passing a callback target and method
		// name to the box.
		MessageBox_GoToMailbox messageBox = ( MessageBox_GoToMailbox ) Instantiate( Resources.Load( "MessageBox/MessageBox_GoToMailbox", typeof( MessageBox_GoToMailbox ) ) );
		messageBox.InitPos();
		messageBox.SetContents( RewardType, Count, rewardName );
		messageBox.SetSendMessage( target, functionName );
		
		StartCoroutine( CheckMessageboxInCoroutine( messageBox.gameObject ) );
	}


    public void CreateMessageBox_OK( string message )
    {
        ++MessageOKLayer;
        MessageBox_OK messageBox = ( MessageBox_OK ) Instantiate( Resources.Load( "MessageBox/MessageBox_OK", typeof( MessageBox_OK ) ) );
        messageBox.InitPos();
        messageBox.SetMessage( message );

        StartCoroutine( CheckMessageboxInCoroutine( messageBox.gameObject ) );
    }
	
	public void CreateMessageBox_OK( string message, GameObject target, string functionName )
	{
        ++MessageOKLayer;
		MessageBox_OK messageBox = ( MessageBox_OK ) Instantiate( Resources.Load( "MessageBox/MessageBox_OK", typeof( MessageBox_OK ) ) );
		messageBox.InitPos();
        messageBox.SetMessage( message );
        messageBox.SetSendMessage( target, functionName );

		StartCoroutine( CheckMessageboxInCoroutine( messageBox.gameObject ) );
	}

    /// <summary>
    /// Polls once per fixed update until the box's object is destroyed, then lowers MessageOKLayer.
    /// The clamp at 0 keeps an extra decrement from leaving it negative.
    /// </summary>
    IEnumerator CheckMessageboxInCoroutine(GameObject messageBox)
    {
        while (true)
        {
            if (messageBox == null)
                break;

            yield return new WaitForFixedUpdate();
        }

        --MessageOKLayer;
        if (MessageOKLayer < 0)
            MessageOKLayer = 0;
    }

    public void CreateMessageBox_OKCancel(string message, GameObject target, string functionName)
    {
        ++MessageOKLayer;
        MessageBox_OKCancel messageBox = (MessageBox_OKCancel)Instantiate(Resources.Load("MessageBox/MessageBox_OKCancel", typeof(MessageBox_OKCancel)));
        messageBox.InitPos();
        messageBox.SetMessage(message);
        messageBox.SetSendMessage(target, functionName);

        StartCoroutine(CheckMessageboxInCoroutine(messageBox.gameObject));
    }

    public void CreateMessageBox_OKCancel(string message, GameObject target, string functionName, int value)
    {
        ++MessageOKLayer;
        MessageBox_OKCancel messageBox = (MessageBox_OKCancel)Instantiate(Resources.Load("MessageBox/MessageBox_OKCancel", typeof(MessageBox_OKCancel)));
        messageBox.InitPos();
        messageBox.SetMessage(message);
        // Same as the overload above, but value is handed on to the box's callback as well.
        messageBox.SetSendMessage(target, functionName, value);

        StartCoroutine(CheckMessageboxInCoroutine(messageBox.gameObject));
    }

    public void CreateMessageBox_YesNo(string message, GameObject target, string yesFunctionName, string noFunctionName)
	{
        ++MessageOKLayer;
		MessageBox_YesNo messageBox = ( MessageBox_YesNo ) Instantiate( Resources.Load( "MessageBox/MessageBox_YesNo", typeof( MessageBox_YesNo ) ) );
		messageBox.InitPos();
		messageBox.SetMessage( message );
		messageBox.SetSendMessage( target, yesFunctionName, noFunctionName );
		
		StartCoroutine( CheckMessageboxInCoroutine( messageBox.gameObject ) );
	}
	
	public void CreateMessageBox_YesNo(string message, GameObject target, string yesFunctionName, string noFunctionName, int value)
	{
        ++MessageOKLayer;
		MessageBox_YesNo messageBox = ( MessageBox_YesNo ) Instantiate( Resources.Load( "MessageBox/MessageBox_YesNo", typeof( MessageBox_YesNo ) ) );
		messageBox.InitPos();
		messageBox.SetMessage( message );
		// Same as the overload above, but value is handed on along with the yes and no callbacks.
		messageBox.SetSendMessage( target, yesFunctionName, noFunctionName, value );
		
		StartCoroutine( CheckMessageboxInCoroutine( messageBox.gameObject ) );
	}

    public void CreateMessageBox_ConsumeMoney(int Gold, int Cash, string message, GameObject target, string functionName, int value)
    {
        // Unlike the OK, OKCancel, YesNo and mailbox creators, this one neither raises
        // MessageOKLayer nor watches the box.
        MessageBox_ConsumeMoney messageBox = (MessageBox_ConsumeMoney)Instantiate(Resources.Load("MessageBox/MessageBox_ConsumeMoney", typeof(MessageBox_ConsumeMoney)));
        if (messageBox != null)
        {
            // A null or empty message leaves the prefab's own text in place.
            if (string.IsNullOrEmpty(message) == false)
                messageBox.SetMessage(message);
            messageBox.SetPrice(Gold, Cash);
            messageBox.SetSendMessage(target, functionName, value);
        }
    }

    public void CreateMessageBox_NotEnoughInviteFriend(int MaxInviteFriend)
    {
        MessageBox_NotEnoughInviteFriend messageBox = (MessageBox_NotEnoughInviteFriend)Instantiate(Resources.Load("MessageBox/MessageBox_NotEnoughInviteFriend", typeof(MessageBox_NotEnoughInviteFriend)));
        if (messageBox != null)
        {
            messageBox.Init(MaxInviteFriend);
        }
    }

	

    public void CreateMessageBox_Explanation( string message )
    {
        FrequentFunction.PlayOneShotAudio( "Audio/Etc/ClickOn" );
        // Not counted in MessageOKLayer. It plays a click sound and, unlike the OK creators, skips
        // InitPos.
        MessageBox_OK messageBox = ( MessageBox_OK ) Instantiate( Resources.Load( "MessageBox/MessageBox_Explanation", typeof( MessageBox_OK ) ) );
        messageBox.SetMessage( message );
    }

    public void CreateMessageBox_Explanation(string message, GameObject target, string functionName)
    {
        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
        MessageBox_OK messageBox = (MessageBox_OK)Instantiate(Resources.Load("MessageBox/MessageBox_Explanation", typeof(MessageBox_OK)));
        messageBox.SetMessage(message);
        messageBox.SetSendMessage(target, functionName);
    }

    public void CreateMessageBox_BlackList( string message )
    {
        FrequentFunction.PlayOneShotAudio( "Audio/Etc/ClickOn" );
        MessageBox_BlackList messageBox = ( MessageBox_BlackList ) Instantiate( Resources.Load( "MessageBox/MessageBox_BlackList", typeof( MessageBox_BlackList ) ) );
        messageBox.SetMessage( message );
    }

    public void CreateMessageBox_Company()
    {
        // Only instantiates the prefab. Nothing is configured and nothing is counted.
        Instantiate(Resources.Load("MessageBox/MessageBox_Company", typeof(MessageBox_OK)));
    }

    public void CreateMessageBox_Reward(int gold, int cash, string msg)
    {
        MessageBox_Reward messageBox = (MessageBox_Reward)Instantiate(Resources.Load("MessageBox/MessageBox_Reward", typeof(MessageBox_Reward)));
        messageBox.Init(gold, cash, msg);
    }

    public void CreateMessageBox_RewardMission(int currentStageIndex)
    {
        MessageBox_RewardMission messageBox = (MessageBox_RewardMission)Instantiate(Resources.Load("MessageBox/MessageBox_RewardMission", typeof(MessageBox_RewardMission)));
        messageBox.Init(currentStageIndex);
    }

    public void ShowTutorial(int tutorialIndex)
    {
        // The tutorial prefab is loaded from the same MessageBox folder, and tutorialIndex goes
        // straight to InitTutorial.
        Mng_Tutorial tutorial = (Mng_Tutorial)Instantiate(Resources.Load("MessageBox/Mng_Tutorial", typeof(Mng_Tutorial)));
        tutorial.InitTutorial(tutorialIndex);
    }

    public void CreateMessageBox_Provision()
    {
        Instantiate(Resources.Load("MessageBox/MessageBox_Provision", typeof(MessageBox_Provision)));
    }

	void OnLevelWasLoaded(int level)
	{
		// Scenes 0 and 3 ignore Escape, and scenes 1 and 2 allow it. Any other scene index keeps
		// the previous setting.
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
