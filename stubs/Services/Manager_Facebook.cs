// Stand-in for the Facebook SDK (Manager_Facebook, the game's wrapper of Facebook login, profile, friends' scores, app requests and sharing): logged out until Login(), which logs in as the local identity the host sets (LocalID, LocalName, LocalGender) and keeps the session on the device (PlayerPrefs) as the SDK does: Init logs in again, LogOut ends it; the friends are those the host sets (LocalFriends) and any a test adds; the invite dialog invites those friends, shares post nothing.
using System.Collections.Generic;
using UnityEngine;

public class FriendData
{
	public string ID;
	public string Name;
	public int League;
	public int Stage;
	public int BestDamage;
}

public class Manager_Facebook : MonoBehaviour
{
	public static string LocalID = "100000000000001";
	public static string LocalName = "Local Player";
	public static int LocalGender = 1;
	public static List<FriendData> LocalFriends = new List<FriendData>();

	static Manager_Facebook _instance;
	public static Manager_Facebook instance { get { return ServiceSupport.Get(ref _instance); } }

	public List<FriendData> friends = new List<FriendData>();
	public string ID { get; private set; }
	public string Name { get; private set; }
	public int Gender { get; private set; }
	public bool OnPermissionPublishAction { get { return loggedIn; } }
	bool loggedIn;

	void Awake()
	{
		ID = "none";
		Name = "none";
		ServiceSupport.Claim(ref _instance, this);
	}

	public void Init()
	{
		// the session Login saved on this device: logged in again as that identity, the profile loaded
		string session = PlayerPrefs.GetString("FacebookSession", "none");
		if (IsKnown(session))
		{
			loggedIn = true;
			ID = session;
			LoadUserData();
		}
	}

	public bool IsLogIn()
	{
		return loggedIn;
	}

	public void Login()
	{
		loggedIn = true;
		ID = LocalID;
		PlayerPrefs.SetString("FacebookSession", ID);
		LoadUserData();
	}

	public void LogOut()
	{
		loggedIn = false;
		ID = "none";
		Name = "none";
		Gender = 0;
		friends.Clear();
		PlayerPrefs.DeleteKey("FacebookSession");
		ServiceSupport.Send("Mng_MainUI", "Renew_User", null);
	}

	// the profile (/me): name and gender of the local identity, the friends the host set; the player joins the game server, then the main menu shows the login
	public void LoadUserData()
	{
		if (!loggedIn)
		{
			return;
		}
		Name = LocalName;
		Gender = LocalGender;
		friends.AddRange(LocalFriends.FindAll(f => !IsMyFriend(f.ID)));
		ServiceSupport.Call(ServiceSupport.Find("GameServerManager"), "Join", ID, ID, Name, Gender, string.Empty, string.Empty);
		if (checkIDName())
		{
			ServiceSupport.Send("Mng_MainUI", "Renew_User", null);
		}
	}

	public bool checkIDName()
	{
		return IsKnown(ID) && IsKnown(Name);
	}

	static bool IsKnown(string value)
	{
		return !string.IsNullOrEmpty(value) && value != "none";
	}

	// friends' scores, best first
	public void GetFriendsScore()
	{
		friends.Sort((a, b) => b.BestDamage.CompareTo(a.BestDamage));
	}

	public bool IsMyFriend(string id)
	{
		return friends.Exists(f => f.ID == id);
	}

	public void SaveMyData()
	{
		// the score is not posted to Facebook here (the game server keeps it through RenewMyData)
	}

	// the invite dialog: the player invites each friend not invited yet today; the game keeps their ids, counts the day's
	// invites (its invite bonus) and the player's invited friends, then shows the bonus left
	public void AppRequest()
	{
		foreach (FriendData friend in friends)
		{
			if ((bool)ServiceSupport.CallStatic("GameData", "IsExistInFBInviteID", friend.ID))
			{
				continue;
			}
			object eventData = ServiceSupport.StaticField("GameData", "eventData");
			ServiceSupport.Call(eventData.GetType().GetField("InviteCount").GetValue(eventData), "Add", 1);
			object user = ServiceSupport.StaticField("GameData", "user");
			System.Reflection.FieldInfo invited = user.GetType().GetField("InviteFriend");
			invited.SetValue(user, (double)invited.GetValue(user) + 1);
			ServiceSupport.CallStatic("GameData", "AddFBInviteID", friend.ID);
		}
		ServiceSupport.Send("Mng_MainUI", "RenewInviteBonusUI", null);
	}

	public void ShareDownLoadURL()
	{
		// the share dialog posts nothing
	}

	// profile pictures cannot be downloaded here: the default picture is shown
	public void SetImage(PackedSprite PS, string FBID, int width, int height, bool IgnoreSaveData, int TrainerType)
	{
		SetFacebookDefaultImage(PS);
	}

	public void SetFacebookDefaultImage(PackedSprite PS)
	{
		PS.SetUVs(new Rect(0, 0, 1, 1));
		PS.SetTexture((Texture2D)Resources.Load("Textures/FacebookDefault", typeof(Texture2D)));
	}
}
