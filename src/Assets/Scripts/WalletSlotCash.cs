/*
 * Displays one cash wallet slot by copying the given quantity and price strings onto its labels.
 */
using UnityEngine;

public class WalletSlotCash : MonoBehaviour 
{
	public SpriteText Lbl_ItemQuantity;
	public SpriteText Lbl_Price;
	
	public void Renew(string Quantity, string Price)
	{
		Lbl_ItemQuantity.Text = Quantity;
		Lbl_Price.Text = Price;
	}
}
