/*
 * Fills one mailbox row with reward icon, reward text, sender, message and end time.
 */
using UnityEngine;

public class LIC_PostBox : MonoBehaviour
{
	public PackedSprite PS_IconReward;
	public SpriteText Lbl_Reward;
	public SpriteText Lbl_Sender;
	public SpriteText Lbl_Message;
	public SpriteText Lbl_EndTime;

	public void Renew(int Type, int Count, string Sender, string Message, string EndTime)
	{
		// Type doubles as the icon animation index; a type outside the sprite's animation range
		// hides the icon instead.
		if(Type >= 0 && Type < PS_IconReward.animations.Length)
		{
			PS_IconReward.PlayAnim(Type);
		}
		else
		{
			PS_IconReward.gameObject.SetActive(false);
		}

		string reward = string.Empty;

		// Currency gifts show the count, e.g. 1500 as "x1,500" under an English culture; pet and
		// rune purchase types show localized text; any other type leaves the reward label empty.
		switch(Type)
		{
			case (int)GiftType.Gold:
			case (int)GiftType.Cash:
			case (int)GiftType.Coin:
				reward = Mng_Text.CombineString("x",Count.ToString("N0"));
				break;
			case (int)GiftType.PetPurchase0:
				reward = Localization.instance.Get("Mailbox_PetPurchase0");
				break;
			case (int)GiftType.PetPurchase1:
				reward = Localization.instance.Get("Mailbox_PetPurchase1");
				break;
			case (int)GiftType.RunePurchase0:
				reward = Localization.instance.Get("Mailbox_RunePurchase0");
				break;
			case (int)GiftType.RunePurchase1:
				reward = Localization.instance.Get("Mailbox_RunePurchase1");
				break;
		}

		Lbl_Reward.Text = reward;

		// Sender goes in brackets and the message gets a leading dash.
		Lbl_Sender.Text = "["+Sender+"]";
		Lbl_Message.Text = Mng_Text.CombineString("-",Message);
		Lbl_EndTime.Text = EndTime;
	}
}
