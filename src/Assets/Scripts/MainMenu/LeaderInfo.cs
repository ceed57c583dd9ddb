/*
 * Leader card for a ranked user: SetID stores the server user ID that a click later uses for the
 * friend info popup, and SetCharacterType loads the character texture from the Prefabs asset
 * bundle and labels it with the localized character name and the Leader string in brackets.
 */
using UnityEngine;

public class LeaderInfo : MonoBehaviour
{
	public SpriteText Lbl_Rank;

	public PackedSprite PS_Character;
	public PackedSprite PS_User;
	public SpriteText Lbl_Character;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_ClanName;
	public SpriteText Lbl_DuelPoint;

	public string UserID;

	public void SetID(string userID)
	{
		UserID = userID;
	}
	
	public void SetCharacterType(int characterType)
	{
		PS_Character.SetUVs(new Rect(0, 0, 1, 1));
		
		string strTexture = Mng_Text.CombineString("Txt_MyPlayer",characterType.ToString());
		string strAssetBundle = Mng_Text.CombineString("AssetBundle/Textures/",strTexture);
		
		PS_Character.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(strAssetBundle ,"Prefabs", strTexture, typeof(Texture2D)));

		string strCharacterName = "[" + Localization.instance.Get(Mng_Text.CombineString("CharacterName", characterType.ToString())) + " " + Localization.instance.Get("Leader") + "]";
		
		Lbl_Character.Text = strCharacterName;
	}

	void Click_Btn()
	{
		// Without an ID the click shows an error box instead of the popup.
		if(string.IsNullOrEmpty(UserID) == true)
		{
			Mng_MessageBox.instance.CreateMessageBox_Error();
			return;
		}

		Manager_Flurry.Instance.LogEvent("Click_Leader_Ranker");

		// Targets by user ID with an empty Facebook ID, the reverse of the friend rows.
		Mng_MainUI.instance.SetTargetUser(UserID, string.Empty);
		Mng_Popup.instance.Show_PopupFriendInfo();
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
