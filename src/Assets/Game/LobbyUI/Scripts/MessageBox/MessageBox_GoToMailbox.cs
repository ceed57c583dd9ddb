/*
 * Shows a reward notice with an icon, an amount and a reward name. The creator calls InitPos and
 * SetContents, and may call SetSendMessage. Pressing OK calls the stored method on the target,
 * stops any robot voice and destroys the box.
 */
using UnityEngine;

public class MessageBox_GoToMailbox : MonoBehaviour
{
    // 기프트 타입 및 개수
    public PackedSprite PS_Icon;
    public SpriteText Lbl_Count;
    public SpriteText Lbl_RewardName;

    // 위치 보정을 위한 정보
    public Transform Tf_Position;

    // 확인시 실행할 SendMessage
    GameObject TargetGameObject;
    string FunctionName;

    public void InitPos()
    {
        if (Tf_Position != null)
        {
            // MessageBox_GoToMailbox 계층을 2층 높인다.
            // 메시지박스 계층을 고려해 z값을 보정해준다.
            Vector3 position = Tf_Position.localPosition;
            // z is lowered by ten per MessageOKLayer step, so a layer value of 2 lowers it by 20.
            position.z -= Mng_MessageBox.instance.MessageOKLayer * 10;
            Tf_Position.localPosition = position;
        }
    }

    public void SetContents(int RewardType, int Count, string rewardName)
    {
        // RewardType indexes the icon's animations, and a type with no matching animation hides
        // the icon instead.
        if (RewardType < PS_Icon.animations.Length)
        {
            PS_Icon.PlayAnim(RewardType);
        }
        else
        {
            // 표시할 타입이 없는 경우 아이콘을 날려버린다.
            PS_Icon.gameObject.SetActive(false);
        }

        // "N0" adds group separators, so 12000 shows as 12,000 next to the x in cultures that use
        // commas.
        Lbl_Count.Text = Mng_Text.CombineString("x", Count.ToString("N0"));
        Lbl_RewardName.Text = rewardName;
    }

    public void SetSendMessage(GameObject target, string functionName)
    {
        TargetGameObject = target;
        FunctionName = functionName;
    }

    void Click_BtnOK()
    {
        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

        if (TargetGameObject != null && FunctionName != string.Empty)
        {
            TargetGameObject.SendMessage(FunctionName);
        }

        EtcPlugInManager.instance.StopRobotVoice();

        Destroy(gameObject);
    }
}
