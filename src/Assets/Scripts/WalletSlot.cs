/*
 * Refreshes one wallet row: item icon, quantity and price texts, and the price icon's visibility,
 * all driven by ItemType.
 */
using UnityEngine;

public class WalletSlot : MonoBehaviour 
{
	public PackedSprite PS_IconOfItem;
	public SpriteText Lbl_ItemQuantity;
	public GameObject PS_IconOfPrice;
	public SpriteText Lbl_Price;
	
	public void Renew(int ItemType, string Quantity, string Price)
	{
		// Types beyond the sprite's animations keep the old icon but still update both texts.
		if(ItemType < PS_IconOfItem.animations.Length) {
			PS_IconOfItem.PlayAnim(ItemType);
		}
		Lbl_ItemQuantity.Text = Quantity;
		Lbl_Price.Text = Price;
		
		// Types 0 and 2 show the price icon, 1 and 3 hide it, and any other type leaves it
		// unchanged.
		switch(ItemType)
		{
		case 0:
			PS_IconOfPrice.SetActive(true);
			break;
		case 1:
			PS_IconOfPrice.SetActive(false);
			break;
		case 2:
			PS_IconOfPrice.SetActive(true);
			break;
		case 3:
			PS_IconOfPrice.SetActive(false);
			break;
		}
	}
}
