/*
 * Drives one login dialog with four panels: login, register, change password and forgot password.
 * Each Show_ method first calls HideAllPopup, which clears every text field and deactivates all
 * four panels, then sets the title, records popupState and activates one panel. Each button
 * handler checks that its panel's fields are non-empty and hands their text to Mng_quavaRio.
 * popupState is read only by Click_BtnClose, so it must match the visible panel.
 */
using UnityEngine;
using System.Text;

public class MessageBox_Login : MonoBehaviour
{
    /// <summary>
    /// The value is held in popupState and read only by Click_BtnClose, which destroys the dialog
    /// from Login and goes back to Login from the other three states.
    /// </summary>
    public enum LoginPopupState
    {
        Login,         // 로그인 이메일 계정 모드
        Register,      // 이메일 계정 회원가입 모드
        ChangePassword,// 암호 변경 모드
        ForgotPassword // 암호 찾기 모드
    }

    // 현재 선택된 팝업 UI 위에 표시될 타이틀
    public SpriteText Lbl_Title;

    // popup Login UI 오브젝트
    public GameObject Popup_Login;
    public UITextField Txt_Login_ID;
    public UITextField Txt_Login_PW;

    // popup Register UI 오브젝트
    public GameObject Popup_Register;
    public UITextField Txt_Register_ID;
    public UITextField Txt_Register_Email;
    public UITextField Txt_Register_Password0;
    public UITextField Txt_Register_Password1;

    // popup ChangePassword UI 오브젝트
    public GameObject Popup_ChangePassword;
    public UITextField Txt_ChangePassword_ID;
    public UITextField Txt_ChangePassword_PasswordOld;
    public UITextField Txt_ChangePassword_Password0;
    public UITextField Txt_ChangePassword_Password1;

    // popup ForgotPassword UI 오브젝트
    public GameObject Popup_ForgotPassword;
    public UITextField Txt_ForgotPassword_Email;

    // 현재 선택된 팝업 상태
    LoginPopupState popupState;

    /// <summary>
    /// The dialog always opens in Login mode, so the last saved ID is filled in at once.
    /// </summary>
    void Start()
    {
        Show_Login();
    }

    /// <summary>
    /// Every field is cleared, not only those on the visible panel, so switching panels discards
    /// typed text, passwords included.
    /// </summary>
    void HideAllPopup()
    {
        // 할당된 UITextField 리셋.
        Txt_Login_ID.Text = string.Empty;
        Txt_Login_PW.Text = string.Empty;

        Txt_Register_ID.Text = string.Empty;
        Txt_Register_Email.Text = string.Empty;      
        Txt_Register_Password0.Text = string.Empty;
        Txt_Register_Password1.Text = string.Empty; 
 
        Txt_ChangePassword_ID.Text = string.Empty;
        Txt_ChangePassword_PasswordOld.Text = string.Empty;
        Txt_ChangePassword_Password0.Text = string.Empty;
        Txt_ChangePassword_Password1.Text = string.Empty;

        Txt_ForgotPassword_Email.Text = string.Empty;

        // 팝업 UI 리셋
        Popup_Login.SetActive(false);
        Popup_Register.SetActive(false);
        Popup_ChangePassword.SetActive(false);
        Popup_ForgotPassword.SetActive(false);
    }

    /// <summary>
    /// Unlike the other Show_ methods this one is public, so other code can return the dialog to
    /// Login mode.
    /// </summary>
    public void Show_Login()
    {
        HideAllPopup();

        Lbl_Title.Text = Localization.instance.Get("Btn_Login");
        popupState = LoginPopupState.Login;
        // The ID fill below must come after HideAllPopup, which would otherwise clear it. With no
        // saved LastLoginID the field stays empty.
        Popup_Login.SetActive(true);

        // 마지막에 로그인 한 계정으로 ID 자동 입력
        Txt_Login_ID.Text = PlayerPrefs.GetString("LastLoginID",string.Empty);
    }

    void Show_Register()
    {
        HideAllPopup();

        Lbl_Title.Text = Localization.instance.Get("Btn_Register");
        popupState = LoginPopupState.Register;
        Popup_Register.SetActive(true);
    }

    void Show_ChangePassword()
    {
        HideAllPopup();

        Lbl_Title.Text = Localization.instance.Get("Btn_ChangePassword");
        popupState = LoginPopupState.ChangePassword;
        Popup_ChangePassword.SetActive(true);
    }

    void Show_ForgotPassword()
    {
        HideAllPopup();

        Lbl_Title.Text = Localization.instance.Get("Btn_ForgotPassword");
        popupState = LoginPopupState.ForgotPassword;
        Popup_ForgotPassword.SetActive(true);
    }

    /// <summary>
    /// string.IsNullOrEmpty does not trim, so whitespace-only input passes this check and is sent
    /// on.
    /// </summary>
    void Click_BtnLogin()
    {
        if (string.IsNullOrEmpty(Txt_Login_ID.Text) == true ||
            (string.IsNullOrEmpty(Txt_Login_PW.Text) == true))
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("EmptyString"));
            return;
        }

        Mng_quavaRio.instance.Login(Txt_Login_ID.Text, Txt_Login_PW.Text, false);
    }

    /// <summary>
    /// Both password entries go to Register as typed. This method does not compare them.
    /// </summary>
    void Click_BtnRegister()
    {
        if (string.IsNullOrEmpty(Txt_Register_ID.Text) == true ||
            string.IsNullOrEmpty(Txt_Register_Email.Text) == true ||
            string.IsNullOrEmpty(Txt_Register_Password0.Text) == true ||
            string.IsNullOrEmpty(Txt_Register_Password1.Text) == true)
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("EmptyString"));
            return;
        }

        Mng_quavaRio.instance.Register(Txt_Register_ID.Text, Txt_Register_Email.Text, 
            Txt_Register_Password0.Text, Txt_Register_Password1.Text);
    }

    /// <summary>
    /// ChangePassword receives the ID, the old password and both new entries in that order, without
    /// comparing the two new ones here.
    /// </summary>
    void Click_BtnChangePassword()
    {
        if (string.IsNullOrEmpty(Txt_ChangePassword_ID.Text) == true ||
            string.IsNullOrEmpty(Txt_ChangePassword_PasswordOld.Text) == true ||
            string.IsNullOrEmpty(Txt_ChangePassword_Password0.Text) == true ||
            string.IsNullOrEmpty(Txt_ChangePassword_Password1.Text) == true)
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("EmptyString"));
            return;
        }

        Mng_quavaRio.instance.ChangePassword(Txt_ChangePassword_ID.Text, Txt_ChangePassword_PasswordOld.Text,
            Txt_ChangePassword_Password0.Text, Txt_ChangePassword_Password1.Text);
    }

    /// <summary>
    /// Only the email field is required before ResetPassword is called.
    /// </summary>
    void Click_BtnForgotPassword()
    {
        if (string.IsNullOrEmpty(Txt_ForgotPassword_Email.Text) == true)
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("EmptyString"));
            return;
        }

        Mng_quavaRio.instance.ResetPassword(Txt_ForgotPassword_Email.Text);
    }

    /// <summary>
    /// In the three secondary modes Close acts as Back: it returns to Login and clears their
    /// fields. Only in Login mode does it destroy the dialog.
    /// </summary>
    void Click_BtnClose()
    {
        switch (popupState)
        {
            case LoginPopupState.Login:
                Destroy(gameObject);
                break;
            case LoginPopupState.Register:
            case LoginPopupState.ChangePassword:
            case LoginPopupState.ForgotPassword:
                Show_Login();
                break;
        }
    }

    /// <summary>
    /// Hands off to Mng_MainUI.Click_BtnLogin without reading any field of this dialog.
    /// </summary>
    void Click_BtnFacebook()
    {
        Mng_MainUI.instance.Click_BtnLogin();
    }
}
