using UnityEngine;

public class MessageBox_OK : MonoBehaviour
{
    // 위치 보정을 위한 정보
    public Transform Tf_Position;
    public SpriteText Lbl_Message;

    // 확인시 실행할 SendMessage
    GameObject TargetGameObject;
    string FunctionName;

    public void InitPos()
    {
        if (Tf_Position != null)
        {
            // MessageBox_OK 계층을 2층 높인다.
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

    void Click_BtnRobotVoice()
    { 
        if(!string.IsNullOrEmpty (Lbl_Message.Text))
        {
            EtcPlugInManager.instance.RobotVoice(Lbl_Message.Text);
        }
        else
        {
            Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("ErrorRobotVoice"));
        }
    }
}
