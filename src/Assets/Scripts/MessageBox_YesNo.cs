using UnityEngine;

public class MessageBox_YesNo : MonoBehaviour
{
	public Transform Tf_Position;
	public SpriteText Lbl_Message;
	
	GameObject TargetGameObject;
	string YesFunctionName = string.Empty;
	string NoFunctionName = string.Empty;
	string Value = "-1";
	
	public void InitPos()
	{
		if( Tf_Position != null)
		{
			Vector3 TmpPos = Tf_Position.localPosition;
			TmpPos.z -= Mng_MessageBox.instance.MessageOKLayer * 10;
			Tf_Position.localPosition = TmpPos;
		}
	}

	public void  SetMessage(string TmpMessage)
	{
		Lbl_Message.Text = TmpMessage;
	}

	public void  SetSendMessage(GameObject TmpGO, string TmpYesFunctionName, string TmpNoFunctionName)
	{
		TargetGameObject = TmpGO;
		YesFunctionName = TmpYesFunctionName;
		NoFunctionName = TmpNoFunctionName;
		Value = "-1";
	}

	public void  SetSendMessage(GameObject TmpGO, string TmpYesFunctionName, string TmpNoFunctionName, int TmpValue)
	{
		TargetGameObject = TmpGO;
		YesFunctionName = TmpYesFunctionName;
		NoFunctionName = TmpNoFunctionName;
		Value = TmpValue.ToString();
	}

	void  Click_BtnYes()
	{
		int Num = int.Parse(Value);
		if(TargetGameObject != null && YesFunctionName != string.Empty)
		{
			if( Num != -1)
			{
				TargetGameObject.SendMessage(YesFunctionName, Num);
			}
			else if( !string.IsNullOrEmpty(YesFunctionName))
			{
				TargetGameObject.SendMessage(YesFunctionName);
			}
		}
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Destroy( gameObject);
	}

	void  Click_BtnNo()
	{
		int Num = int.Parse(Value);
		if(TargetGameObject != null && NoFunctionName != string.Empty)
		{
			if( Num != -1)
			{
				TargetGameObject.SendMessage(NoFunctionName, Num);
			}
			else if( !string.IsNullOrEmpty(NoFunctionName))
			{
				TargetGameObject.SendMessage	(NoFunctionName);
			}
		}
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Destroy(gameObject);
	}
}
