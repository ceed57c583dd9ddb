/*
 * Fills a daily reward popup with an icon, a count and a localized message, and removes the popup
 * when OK is clicked.
 */
using System;
using UnityEngine;

public class MessageBox_DailyGift : UnityEngine.MonoBehaviour
{
	public PackedSprite PS_Icon;
	public SpriteText Lbl_Count;
	public SpriteText Lbl_Message;
	public void Init(int Type, int Count)
	{
		this.PS_Icon.PlayAnim(Type);
		// N0 groups digits and drops decimals, e.g. 1500 becomes "x1,500" where the culture uses
		// commas.
		this.Lbl_Count.Text = Mng_Text.CombineString("x", Count.ToString("N0"));
		this.Lbl_Message.Text = Localization.instance.Get("DailyRewardMSG");
		FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
	}
	private void Click_BtnOK()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
