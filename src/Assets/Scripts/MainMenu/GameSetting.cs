using UnityEngine;

// Settings of this build of the game, set in the inspector (or by the host).
public class GameSetting : MonoBehaviour
{
	public bool OnInviteFriendReward = true;		// rewards and prices in invited friends (Facebook)

	private static GameSetting s_Instance = null;
	/// <summary>
	/// Uses the instance already in the scene, or creates one, and keeps it across scene loads; the
	/// settings come from that object.
	/// </summary>
	public static GameSetting instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(GameSetting)) as GameSetting;
				if(s_Instance == null)
					s_Instance = new GameObject("GameSetting").AddComponent<GameSetting>();
				DontDestroyOnLoad(s_Instance.gameObject);
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		// Dropping the reference on quit keeps the getter from handing out a destroyed object.
		s_Instance = null;
	}
}
