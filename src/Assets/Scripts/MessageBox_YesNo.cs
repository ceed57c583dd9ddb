/*
 * Yes/No dialog that relays the choice by method name. Callers set the message and a target object
 * with yes and no method names, optionally with an int argument. Each button sends its method to
 * the target through SendMessage, plays a click and destroys the dialog.
 */
using UnityEngine;

public class MessageBox_YesNo : MonoBehaviour
{
	public Transform Tf_Position;
	public SpriteText Lbl_Message;
	
	GameObject TargetGameObject;
	string YesFunctionName = string.Empty;
	string NoFunctionName = string.Empty;
	/// <summary>
	/// The int argument is kept as a string, with "-1" meaning none, so a real argument of -1 is
	/// sent as a call with no argument.
	/// </summary>
	string Value = "-1";
	
	public void InitPos()
	{
		if( Tf_Position != null)
		{
			Vector3 position = Tf_Position.localPosition;
			// Each step of MessageOKLayer moves the dialog 10 units toward negative z; for
			// example, layer 2 subtracts 20.
			position.z -= Mng_MessageBox.instance.MessageOKLayer * 10;
			Tf_Position.localPosition = position;
		}
	}

	public void  SetMessage(string message)
	{
		Lbl_Message.Text = message;
	}

	public void  SetSendMessage(GameObject target, string yesFunctionName, string noFunctionName)
	{
		TargetGameObject = target;
		YesFunctionName = yesFunctionName;
		NoFunctionName = noFunctionName;
		Value = "-1";
	}

	public void  SetSendMessage(GameObject target, string yesFunctionName, string noFunctionName, int value)
	{
		TargetGameObject = target;
		YesFunctionName = yesFunctionName;
		NoFunctionName = noFunctionName;
		Value = value.ToString();
	}

	void  Click_BtnYes()
	{
		int sendValue = int.Parse(Value);
		if(TargetGameObject != null && YesFunctionName != string.Empty)
		{
			if( sendValue != -1)
			{
				TargetGameObject.SendMessage(YesFunctionName, sendValue);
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
		int sendValue = int.Parse(Value);
		if(TargetGameObject != null && NoFunctionName != string.Empty)
		{
			if( sendValue != -1)
			{
				TargetGameObject.SendMessage(NoFunctionName, sendValue);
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
