/*
 * Tells the player they lack invited friends and shows the current count as text and as a progress
 * bar against a maximum the caller gives. OK only plays a click and closes the box.
 */
using UnityEngine;

public class MessageBox_NotEnoughInviteFriend : MonoBehaviour
{
    // 위치 보정을 위한 정보
    public Transform Tf_Position;
    public SpriteText Lbl_InviteFriend;
    public UIProgressBar Prg_InviteFriend;

    public void InitPos()
    {
        if (Tf_Position != null)
        {
            // MessageBox_NotEnoughInviteFriend 계층을 2층 높인다.
            // 메시지박스 계층을 고려해 z값을 보정해준다.
            Vector3 position = Tf_Position.localPosition;
            // Same z correction as the other message boxes, ten units per MessageOKLayer step.
            position.z -= Mng_MessageBox.instance.MessageOKLayer * 10;
            Tf_Position.localPosition = position;
        }
    }

    public void Init(int MaxInviteFriend)
    {
        Lbl_InviteFriend.Text = string.Format(Localization.instance.Get("ValueInviteFriend"), GameData.user.InviteFriend.ToString("N0"));

        // Float division of the current count by the maximum, so 3 of 10 gives 0.3, shown as 30%.
        // MaxInviteFriend is expected to be positive.
        Prg_InviteFriend.Value = (float)(GameData.user.InviteFriend * 1.0f) / MaxInviteFriend;
        Prg_InviteFriend.Text = Mng_Text.CombineString((Prg_InviteFriend.Value * 100.0f).ToString("N0"), "%");
    }

    void Click_BtnOK()
    {
        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

        Destroy(gameObject);
    }
}
