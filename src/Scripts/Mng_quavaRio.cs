/*
 * Talks to an HTTP account service for registration, login, password change and password reset,
 * with each public method starting a coroutine. Every coroutine builds a query URL with escaped
 * user fields, sends passwords in a POST form, and shows a blocking overlay while waiting (except
 * during auto-login). It then reads a JSON reply whose first element is the result and whose third
 * is the server's error text. Result "1" counts as success, other results show the server text,
 * and network errors or unreadable replies show a localized retry message.
 */
using UnityEngine;
using System.Collections;

public class Mng_quavaRio : MonoBehaviour 
{
	public static Mng_quavaRio instance 
	{
		get
		{
			if( s_Instance == null )
				s_Instance = FindObjectOfType (typeof(Mng_quavaRio)) as Mng_quavaRio;
			return s_Instance;
		}
	}
	static Mng_quavaRio s_Instance = null;

	private const string GameCode = "LOM"; // GAMECODE
	public string ServerURL;	// the account service's base URL; set, it is used instead of the fixed address
	/// <summary>
	/// With ServerURL set, everything before the '?' is replaced. For example, url
	/// "base/?action=login&amp;userid=a" with ServerURL "S" is sent to
	/// "S?action=login&amp;userid=a". With ServerURL empty, the fixed address is used as it is.
	/// </summary>
	string URL( string url ) { return string.IsNullOrEmpty( ServerURL ) ? url : ServerURL + url.Substring( url.IndexOf( '?' ) ); }
	
	void Awake()
	{
        // An analytics event is logged each time this manager wakes, and the object then persists
        // across scene loads.
        Manager_Flurry.Instance.LogEvent("calroVel_ShowPopup");
		DontDestroyOnLoad( gameObject );
	}
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	static string Escape( string value )
	{
		// A null or empty value becomes an empty string so the query still concatenates, and any
		// other value is URL-encoded.
		return string.IsNullOrEmpty( value ) ? string.Empty : WWW.EscapeURL( value );
	}
	
	public void Register( string userid, string email, string password, string repassword )
	{
		// Mismatching passwords are rejected locally with a localized error, and no request is
		// sent.
		if( string.Equals( password, repassword ) == false )
		{
			Mng_MessageBox.instance.CreateMessageBox_OK( Localization.instance.Get( "Error_Mirilio_Register_103" ) );
			return;
		}
		
		StartCoroutine( RegisterInCoroutine( userid, email, password, repassword ) );
	}
	
	IEnumerator RegisterInCoroutine( string userid, string email, string password, string repassword )
	{
		// Email and user ID travel in the query string, while both passwords go in the POST body.
		string url = "http://api.gameaccount.example/?action=register&email="+ Escape( email ) +"&userid="+ Escape( userid );
		WWWForm form = new WWWForm();
		form.AddField( "password", password );
		form.AddField( "repassword", repassword );
		
		GameServerManager.Instance.ShowBlock();
		
		WWW www = new WWW( URL( url ), form );
		
		yield return www;
		
		// The overlay is hidden before parsing, so it closes whatever the outcome.
		GameServerManager.Instance.HideBlock();
		
		bool Success = true;
		if( www.error == null )
		{
			try
			{
				JSONObject j = new JSONObject( www.text );
				// Invalid JSON or a reply with fewer than three elements throws here. The catch
				// then turns this into the retry message.
				string result = j.list[0].ToString();
				string error = j.list[2].ToString();
				
				if( string.Equals( result, "1" ) )
				{
					// On success, the open login box, if any, switches to its login view with the
					// new ID filled in.
					MessageBox_Login messagebox = FindObjectOfType (typeof(MessageBox_Login)) as MessageBox_Login;
					if( messagebox != null )
					{
						messagebox.Show_Login();
						messagebox.Txt_Login_ID.Text = userid;
					}
					
					Mng_MessageBox.instance.CreateMessageBox_OK( Localization.instance.Get( "Success_Mirilio_Register" ) );
                    Manager_Flurry.Instance.LogEvent("calroVel_Register");
				}
                else
				{
					Mng_MessageBox.instance.CreateMessageBox_OK( error );
                    FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
				}
			}
            catch
            {
                Success = false;
            }
		}
        else
        {
            Success = false;
        }

        if (Success == false)
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("PleaseRetry"));
            FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
        }

        // Releases the request after every outcome.
        www.Dispose();
	}
	
	public void Login( string userid, string password, bool autoLogin )
	{
		// Auto-login stores the credentials before the request is sent. The overlay and the
		// success message are skipped for it.
		if( autoLogin )
		{
			Manager_Account.Instance.SetUserID( userid, password );
		}
		StartCoroutine( LoginInCoroutine( userid, password, autoLogin ) );
	}
	
	IEnumerator LoginInCoroutine( string userid, string password, bool autoLogin )
	{
		string url = "http://api.gameaccount.example/?action=login&userid="+ Escape( userid );
		WWWForm form = new WWWForm();
		form.AddField( "password", password );
		
		if( autoLogin == false )
		{
			GameServerManager.Instance.ShowBlock();
		}
		
		WWW www = new WWW( URL( url ), form );
		
		yield return www;
		
		if( autoLogin == false )
		{
			GameServerManager.Instance.HideBlock();
		}
		
        bool Success = true;
        if (www.error == null)
        {
            try 
            {
                JSONObject j = new JSONObject(www.text);
                string result = j.list[0].ToString();
                string error = j.list[2].ToString();
                
                if (string.Equals(result, "1"))
                {
                    // On success the ID is saved in PlayerPrefs as the last login and the
                    // credentials are stored. Then the login box is closed and waiting items are
                    // checked for this user.
                    PlayerPrefs.SetString( "LastLoginID", userid );
                    Manager_Account.Instance.SetUserID(userid, password);
                    
                    if (autoLogin == false)
                    {
                        Mng_MessageBox.instance.CreateMessageBox_OK( Localization.instance.Get( "Success_Mirilio_Login" ));
                    }
                    
                    MessageBox_Login messagebox = FindObjectOfType(typeof(MessageBox_Login)) as MessageBox_Login;
                    if (messagebox != null)
                    {
                        Destroy( messagebox.gameObject );
                    }
                    
                    // 우편 메세지를 체크한다.
                    Manager_PayLetter.instance.CheckWaitingMineral(userid);
                    
                    Manager_Flurry.Instance.LogEvent("calroVel_Login");
                }
                else
                {
                    Mng_MessageBox.instance.CreateMessageBox_OK(error);
                    FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
                }
            }
            catch
            {
                Success = false;
            }
        }
        else
        {
            Success = false;
        }

        if (Success == false)
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("PleaseRetry"));
            FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
        }

        www.Dispose();
	}
	
	public void ChangePassword( string userid, string oldpassword, string newpassword1, string newpassword2 )
	{
		// Mismatching new passwords are rejected locally, and no request is sent.
		if( string.Equals( newpassword1, newpassword2 ) == false )
		{
			Mng_MessageBox.instance.CreateMessageBox_OK( Localization.instance.Get( "Error_Mirilio_ChangePassword_302" ) );
			return;
		}
		
		StartCoroutine( ChangePasswordInCoroutine( userid, oldpassword, newpassword1, newpassword2 ) );
	}
	
	IEnumerator ChangePasswordInCoroutine( string userid, string oldpassword, string newpassword1, string newpassword2 )
	{
		string url = "http://api.gameaccount.example/?action=changepassword&userid="+ Escape( userid );
		WWWForm form = new WWWForm();
		form.AddField( "oldpassword", oldpassword );
		form.AddField( "newpassword1", newpassword1 );
		form.AddField( "newpassword2", newpassword2 );
		GameServerManager.Instance.ShowBlock();
		
		WWW www = new WWW( URL( url ), form );
		
		yield return www;
		
		GameServerManager.Instance.HideBlock();

        bool Success = true;
        if (www.error == null)
        {
            try
            {
                JSONObject j = new JSONObject(www.text);
                string result = j.list[0].ToString();
                string error = j.list[2].ToString();
                
                if (string.Equals(result, "1"))
                {
                    // As after registration, the login box switches to its login view with the ID
                    // filled in, so the user can sign in with the new password.
                    MessageBox_Login messagebox = FindObjectOfType(typeof(MessageBox_Login)) as MessageBox_Login;
                    if (messagebox != null)
                    {
                        messagebox.Show_Login();
                        messagebox.Txt_Login_ID.Text = userid;
                    }

                    Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("Success_Mirilio_ChangePassword"));
                    Manager_Flurry.Instance.LogEvent("calroVel_ChangePassword");
                }
                else
                {
                    Mng_MessageBox.instance.CreateMessageBox_OK(error);
                    FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
                }
            }
            catch
            {
                Success = false;
            }
        }
        else
        {
            Success = false;
        }

        if (Success == false)
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("PleaseRetry"));
            FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
        }
        www.Dispose();
	}
	
	public void ResetPassword( string email )
	{
		StartCoroutine( ResetPasswordInCoroutine( email ) );
	}
	
	IEnumerator ResetPasswordInCoroutine( string email )
	{
		string url = "http://api.gameaccount.example/?action=resetpassword&email="+ Escape( email );
		
		GameServerManager.Instance.ShowBlock();
		
		// Reset sends only the email in the query. No form is attached, so this is a GET rather
		// than a POST.
		WWW www = new WWW( URL( url ) );
		
		yield return www;
		
		GameServerManager.Instance.HideBlock();

        bool Success = true;
        if (www.error == null)
        {
            try
            {
                JSONObject j = new JSONObject(www.text);
                string result = j.list[0].ToString();
                string error = j.list[2].ToString();
                
                if (string.Equals(result, "1"))
                {
                    Mng_MessageBox.instance.CreateMessageBox_OK( Localization.instance.Get( "Success_Mirilio_ForgotPassword" ) );
                    Manager_Flurry.Instance.LogEvent("calroVel_ResetPassword");
                }
                else
                {
                    Mng_MessageBox.instance.CreateMessageBox_OK(error);
                    FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
                }
            }
            catch
            {
                Success = false;
            }
        }
        else
        {
            Success = false;
        }

        if (Success == false)
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("PleaseRetry"));
            FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
        }
        www.Dispose();
	}
}
