/*
 * Plain message box. SetMessage fills the label, and SetSendMessage can register a callback. OK
 * fires that callback, stops any robot voice and destroys the box, while the voice button reads
 * the message aloud.
 */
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
    }

    void Click_BtnOK()
    {
        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

        // With no registered target nothing is sent, but the box still closes.
        if (TargetGameObject != null && FunctionName != string.Empty)
        {
            TargetGameObject.SendMessage(FunctionName);
        }

        EtcPlugInManager.instance.StopRobotVoice();

        Destroy(gameObject);
    }

    void Click_BtnRobotVoice()
    { 
        // The label text goes to the robot voice as it is. An empty message opens a second OK box
        // with the ErrorRobotVoice text instead.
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
