/*
 * Shows a purchase confirmation box. The caller sets the message, the gold and cash prices and a
 * SendMessage target, and OK invokes that target before the box destroys itself.
 */
using System;
using UnityEngine;

public class MessageBox_ConsumeMoney : UnityEngine.MonoBehaviour
{
	public SpriteText Lbl_Message;
	public GameObject GO_Gold;
	public GameObject GO_Cash;
	public SpriteText Lbl_Gold;
	public SpriteText Lbl_Cash;
	private GameObject TargetGameObject;
	private string FunctionName = string.Empty;
	private string Value = "-1";
	public void SetMessage(string message)
	{
		this.Lbl_Message.Text = message;
	}
	/// <summary>
	/// A price of zero or less hides its row, so a gold-only item shows just the gold line; amounts
	/// use N0 grouping, such as 1,500.
	/// </summary>
	public void SetPrice(int Gold, int Cash)
	{
		if (Gold > 0)
		{
			this.GO_Gold.SetActive(true);
			this.Lbl_Gold.Text = Gold.ToString("N0");
		}
		else
		{
			this.GO_Gold.SetActive(false);
		}
		if (Cash > 0)
		{
			this.GO_Cash.SetActive(true);
			this.Lbl_Cash.Text = Cash.ToString("N0");
		}
		else
		{
			this.GO_Cash.SetActive(false);
		}
	}
	public void SetSendMessage(GameObject target, string functionName, int value)
	{
		this.TargetGameObject = target;
		this.FunctionName = functionName;
		this.Value = value.ToString();
	}
	private void Click_BtnOK()
	{
		int sendValue = int.Parse(this.Value);
		if (this.TargetGameObject != null && this.FunctionName != string.Empty)
		{
			// -1 marks a call with no argument: after SetSendMessage(target, "Buy", 3), OK calls
			// Buy(3), while a value of -1 calls Buy() with no argument.
			if (sendValue != -1)
			{
				this.TargetGameObject.SendMessage(this.FunctionName, sendValue);
			}
			else
			{
				this.TargetGameObject.SendMessage(this.FunctionName);
			}
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
	private void Click_BtnCancel()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOff");
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
