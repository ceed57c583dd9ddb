/*
 * Avatar button for one Facebook friend: SetData keeps the friend's index and loads the picture,
 * and a click opens that friend's info popup using the same index.
 */
using UnityEngine;

public class FriendInfo : MonoBehaviour
{	
	public PackedSprite PS_Image;

	private int Index;
	
	public void SetData(int index)
	{
		this.Index = index;
		
		RenderingEffect.instance.LoadUserImage(PS_Image, "none", Manager_Facebook.instance.friends[index].ID,-1,false,64);
	}
	
	void Click_Btn()
	{		
		Mng_MainUI.instance.SetTargetUser(string.Empty, Manager_Facebook.instance.friends[this.Index].ID);
		Mng_Popup.instance.Show_PopupFriendInfo();
	}
}
