using UnityEngine;

public class MessageBox_OKCancel : MonoBehaviour
{
    // 위치 보정을 위한 정보
    public Transform Tf_Position;
    public SpriteText Lbl_Message;

    // 확인시 실행할 SendMessage
    GameObject TargetGameObject;
    string FunctionName = string.Empty;

    string Value = "-1";

    public void InitPos()
    {
        if (Tf_Position != null)
        {
            // MessageBox_OKCancel 계층을 2층 높인다.
            // 메시지박스 계층을 고려해 z값을 보정해준다.
            Vector3 TmpPosition = Tf_Position.localPosition;
            TmpPosition.z -= Mng_MessageBox.instance.MessageOKLayer * 10;
            Tf_Position.localPosition = TmpPosition;
        }
    }

    public void SetMessage(string TmpMessage)
    {
        Lbl_Message.Text = TmpMessage;
    }

    public void SetSendMessage(GameObject TmpGO, string TmpFunctionName)
    {
        TargetGameObject = TmpGO;
        FunctionName = TmpFunctionName;

        Value = "-1";
    }

    public void SetSendMessage(GameObject TmpGO, string TmpFunctionName, int TmpValue)
    {
        TargetGameObject = TmpGO;
        FunctionName = TmpFunctionName;

        Value = TmpValue.ToString();
    }

    void Click_BtnOK()
    {
        int TmpValue = int.Parse(Value);

        if (TargetGameObject != null && FunctionName != string.Empty)
        {
            // Value에 값이 적용된 경우
            if (TmpValue != -1)
            {
                TargetGameObject.SendMessage(FunctionName, TmpValue);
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

    void Click_BtnCancel()
    {
        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOff");

        Destroy(gameObject);
    }
}
