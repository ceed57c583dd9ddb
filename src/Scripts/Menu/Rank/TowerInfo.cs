/*
 * Writes one tower ranking row with the rank grouped by thousands, so 1234 shows as 1,234 under an
 * English culture.
 */
using UnityEngine;

public class TowerInfo : MonoBehaviour{
	public SpriteText		Lbl_Rank;
	public SpriteText		Lbl_Name;
	public SpriteText		Lbl_TowerCount;
	
	public void SetData(int Rank, string Name, string DuelPoint){
		Lbl_Rank.Text = Rank.ToString("N0");
		Lbl_Name.Text = Name;
		Lbl_TowerCount.Text = DuelPoint;
	}
}
