/*
 * Lists Facebook friends: Show asks Manager_Facebook for friend scores, and RenewAll rebuilds the
 * scroll list from Manager_Facebook.instance.friends.
 */
using UnityEngine;

public class Popup_FriendList : PopupParent
{
	public UIScrollList SL_Friends;

	protected override void Show()
	{
		Init();		
	}
	
	protected override void Hide()
	{
	}
	
	protected override void Renew()
	{
		RenewAll();
	}
	
	void Init()
	{
		Manager_Facebook.instance.GetFriendsScore();
	}
	
	public void RenewAll()
	{
		Debug.Log(Manager_Facebook.instance.friends.Count);
		// With no friends the list is left as it was rather than cleared.
		if(Manager_Facebook.instance.friends.Count > 0)
		{
			SL_Friends.ClearList(true);
			
			UIListItemContainer LIC_Prefab = (UIListItemContainer)Resources.Load("Prefabs/Etc/LIC", typeof(UIListItemContainer));
		
			FriendInfoInTotal FriendPrefab = (FriendInfoInTotal)Resources.Load("Prefabs/MainMenu/FriendInfoInTotal", typeof(FriendInfoInTotal));
			
			SL_Friends.positionItemsImmediately = true;
			for(int i=0; i<Manager_Facebook.instance.friends.Count; i++)
			{
				UIListItemContainer newLIC = (UIListItemContainer)GameObject.Instantiate(LIC_Prefab);
				
				FriendInfoInTotal loadedObject = (FriendInfoInTotal)GameObject.Instantiate(FriendPrefab, newLIC.transform.position, newLIC.transform.rotation);
				// Each row gets a one-based rank and the friend entry at that position.
				loadedObject.SetData(i+1, Manager_Facebook.instance.friends[i]);
				
				newLIC.MakeChild(loadedObject.gameObject);
				SL_Friends.AddItem(newLIC);
			}			
						
			SL_Friends.UpdateCamera();			
		}
	}
}
