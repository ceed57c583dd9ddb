/*
 * Shows a blocking message box whose OK button quits the application and whose other button opens
 * the QnA page; InitPos shifts it in depth by the message-box layer count.
 */
using UnityEngine;

public class MessageBox_BlackList : UnityEngine.MonoBehaviour
{
	public Transform Tf_Position;
	public SpriteText Lbl_Message;
	public void InitPos()
	{
		if (this.Tf_Position != null)
		{
			Vector3 localPosition = this.Tf_Position.localPosition;
			localPosition.z -= Mng_MessageBox.instance.MessageOKLayer * 10f;
			this.Tf_Position.localPosition = localPosition;
		}
	}
	public void SetMessage(string message)
	{
		this.Lbl_Message.Text = message;
	}
	private void Click_BtnOK()
	{
		Application.Quit();
	}
	private void Click_BtnQnA()
	{
		EtcPlugInManager.instance.OpenUrl(Manager_PlugIn.GetURLQnA());
	}
}
