/*
 * Reward popup: Init clears the UI, shows either the gold or the cash icon with an N0 amount such
 * as x1,234, sets the message, plays a sound and then plays one of voice clips 0 to 2 a second
 * later.
 */
using System;
using UnityEngine;

public class MessageBox_Reward : MonoBehaviour
{
	public GameObject GO_Gold;
	public GameObject GO_Cash;
	public SpriteText Lbl_Message;
	public SpriteText Lbl_Value;

	public void Init(int gold, int cash, string msg)
	{
		HideUI();
		// Gold wins when both amounts are positive, and when neither is, no icon or value appears.
		if( gold > 0)
		{
			GO_Gold.SetActive(true);
			Lbl_Value.Text = Mng_Text.CombineString("x", gold.ToString("N0"));
		}
		else if ( cash > 0)
		{
			GO_Cash.SetActive(true);
			Lbl_Value.Text = Mng_Text.CombineString("x", cash.ToString("N0"));
		}
		Lbl_Message.Text = msg;

		FrequentFunction.PlayOneShotAudio("Audio/Etc/GetReward");
			
		Invoke("Voice", 1.0f);
	}

	void Voice()
	{
		FrequentFunction.PlayOneShotAudio(Mng_Text.CombineString("Audio/Voice/Wonder/", UnityEngine.Random.Range(0, 3).ToString()));
	}

	void HideUI()
	{
		GO_Gold.SetActive(false);
		GO_Cash.SetActive(false);
		Lbl_Value.Text = string.Empty;
		Lbl_Message.Text = string.Empty;
	}

	void  Click_BtnOK()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Destroy(gameObject);
	}
}
