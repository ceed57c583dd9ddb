using UnityEngine;

// The counter behind the daily missions (GameData.dailyMissions); MessageBox_DailyMission shows and rewards them.
// Types: 0 Jot, 1 Tit, 2 Anal hits, 3 gun kills, 4 rank games, 5 rank wins, 6 pets popup, 7 weapon upgrades,
// 8 dress up, 9 gold pet eggs, 10 -, 11 shakes, 12 blowing seconds, 13 waiting seconds.
public class Mng_DailyMission : MonoBehaviour
{
	/// <summary>
	/// Indexed by mission type. Each entry is the count a mission must reach before its reward can
	/// be taken.
	/// </summary>
	static readonly int[] MaxValues = new int[] { 20, 20, 20, 30, 3, 2, 3, 3, 3, 1, 1, 30, 10, 60 };

	private static Mng_DailyMission s_Instance = null;
	public static Mng_DailyMission instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Mng_DailyMission)) as Mng_DailyMission;
				if(s_Instance == null)
					s_Instance = new GameObject("Mng_DailyMission").AddComponent<Mng_DailyMission>();
				DontDestroyOnLoad(s_Instance.gameObject);
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	// a negative value is a reward already taken: it stays as it is
	public void CountDailyMission(int type)
	{
		if(GameData.dailyMissions == null)
			return;

		for(int k = 0; k < GameData.dailyMissions.Length; k++)
		{
			if(GameData.dailyMissions[k].Mission_Type == type && GameData.dailyMissions[k].Mission_Value >= 0)
				GameData.dailyMissions[k].Mission_Value++;
		}
	}

	public int GetMaxValue(int type)
	{
		// Unknown types get a target of 1, which keeps the progress ratio in
		// MessageBox_DailyMission from dividing by zero.
		if(type < 0 || type >= MaxValues.Length)
			return 1;
		return MaxValues[type];
	}
}
