/*
 * Fills one friend ranking row from a FriendData and on click opens the friend info popup for the
 * stored Facebook ID. The rank label is optional and skipped when unassigned, the league sprite
 * plays the animation indexed by League, and the stage name is localized from "StageName" plus the
 * stage number.
 */
using UnityEngine;

public class FriendInfoInTotal : MonoBehaviour
{	
	public SpriteText Lbl_Rank;
	public PackedSprite PS_Image;
	public SpriteText Lbl_UserName;
	public PackedSprite PS_League;
	public SpriteText Lbl_BestDamage;
	public SpriteText Lbl_Stage;
	
	private string FBUserID;
	
	public void SetData(int Rank, FriendData friendData)
	{
		if(Lbl_Rank != null)
		{
			Lbl_Rank.Text = Rank.ToString();			
		}
		
		FBUserID = friendData.ID;
		RenderingEffect.instance.LoadUserImage(PS_Image, "none", FBUserID,-1,false,64);
		
		Lbl_UserName.Text = friendData.Name;
		
		PS_League.PlayAnim(friendData.League);
		
		Lbl_BestDamage.Text = friendData.BestDamage.ToString("N0");
		Lbl_Stage.Text = Localization.instance.Get("StageName"+friendData.Stage.ToString());		
	}
	
	void Click_Btn()
	{		      
		Mng_MainUI.instance.SetTargetUser(string.Empty, FBUserID);
		Mng_Popup.instance.Show_PopupFriendInfo();		
	}
}
