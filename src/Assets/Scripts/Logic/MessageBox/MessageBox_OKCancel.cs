/*
 * Yes/no box whose OK button forwards to a registered target method, with or without one int
 * argument. Cancel closes the box without calling anything. The int is kept as a string and parsed
 * only when OK is pressed.
 */
using UnityEngine;

public class MessageBox_OKCancel : MonoBehaviour
{
    // 위치 보정을 위한 정보
    public Transform Tf_Position;
    public SpriteText Lbl_Message;

    // 확인시 실행할 SendMessage
    GameObject TargetGameObject;
    /// <summary>
    /// Starting empty means that pressing OK without any SetSendMessage call sends nothing.
    /// </summary>
    string FunctionName = string.Empty;

    /// <summary>
    /// "-1" marks "no argument", and the SetSendMessage overload without a value resets it to this.
    /// </summary>
    string Value = "-1";

    public void InitPos()
    {
        if (Tf_Position != null)
        {
            // MessageBox_OKCancel 계층을 2층 높인다.
            // 메시지박스 계층을 고려해 z값을 보정해준다.
            Vector3 position = Tf_Position.localPosition;
            position.z -= Mng_MessageBox.instance.MessageOKLayer * 10;
            Tf_Position.localPosition = position;
        }
    }

    public void SetMessage(string message)
    {
        Lbl_Message.Text = message;
    }

    public void SetSendMessage(GameObject target, string functionName)
    {
        TargetGameObject = target;
        FunctionName = functionName;

        Value = "-1";
    }

    public void SetSendMessage(GameObject target, string functionName, int value)
    {
        TargetGameObject = target;
        FunctionName = functionName;

        // Passing -1 here looks the same as passing no value, so the target is then called without
        // an argument.
        Value = value.ToString();
    }

    void Click_BtnOK()
    {
        // Parsing runs before the target check, so Value must always hold an int string, and both
        // setters make sure it does.
        int sendValue = int.Parse(Value);

        if (TargetGameObject != null && FunctionName != string.Empty)
        {
            // Value에 값이 적용된 경우
            if (sendValue != -1)
            {
                TargetGameObject.SendMessage(FunctionName, sendValue);
            }
            // Value에 값이 없는 경우
            else
            {
                if (!string.IsNullOrEmpty(FunctionName))
                    TargetGameObject.SendMessage(FunctionName);
            }
        }

        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

        Destroy(gameObject);
    }

    /// <summary>
    /// Cancel never notifies the target, so callers get no callback when the user declines.
    /// </summary>
    void Click_BtnCancel()
    {
        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOff");

        Destroy(gameObject);
    }
}
