/*
 * Checks the text typed into the coupon box when OK is pressed. Only the exact text load hides the
 * popup and, when online, destroys this box; any other text shows a localized rejection message.
 */
using UnityEngine;

public class MessageBox_LoadGameData : MonoBehaviour
{
    public UITextField Txt_Coupon;

    void Click_BtnOK()
    {
        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

        // An empty field shows the localized empty-input message and keeps the box open.
        if (string.IsNullOrEmpty(Txt_Coupon.Text) == true)
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("EmptyString"));
            return;
        }

        // string.Equals here is an exact, case-sensitive match, so Load or LOAD take the rejection
        // branch.
        if (string.Equals(Txt_Coupon.Text, "load") == true)
        {
            Mng_Popup.instance.HidePopup();

            // When offline, the method returns after the popup is hidden, without destroying this
            // object.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }

            Click_BtnClose();
        }
        else
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("XStringForLoad"));
        }
    }

    void Click_BtnClose()
    {
        Destroy(gameObject);
    }
}
