/*
 * Asks a points server how many ad points a user has earned and credits a positive amount as game
 * cash. GetPoints checks the user id and a five-second throttle, then starts a coroutine that
 * posts the id, reads the JSON reply's Point field and adds it through Manager_Android.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Manager_AdPoints : MonoBehaviour
{
    // 싱글톤
    static Manager_AdPoints _instance = null;
    public static Manager_AdPoints Instance
    {
        get
        {
            if (_instance == null)
            {
                // Found lazily on first access, and null if no such component is in the scene.
                _instance = FindObjectOfType(typeof(Manager_AdPoints)) as Manager_AdPoints;
            }
            return _instance;
        }
    }

    public string ServerURL;	// the points server's checkPointReceive; set, it is used instead of the fixed address
    private float GetPointsTime = 0;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }    


	public void GetPoints(string userid, bool IgnoreTimeLimit)
	{
        if (string.IsNullOrEmpty(userid))
        {
            return;
        }

        // Called at 10.0s and again at 13.0s, the second call returns because 3 is under 5.
        if (IgnoreTimeLimit == false && GetPointsTime > 0 && Time.time - GetPointsTime < 5.0f)
        {
            return;
        }

        // Set before the request, so failed requests also start the wait.
        GetPointsTime = Time.time;
        StartCoroutine(GetPointsInCoroutine(userid));
	}
	
	
	private IEnumerator GetPointsInCoroutine(string userid)
	{
        string url = "http://203.0.113.10:3000/appdriver/checkPointReceive";
        if (!string.IsNullOrEmpty(ServerURL)) url = ServerURL;

        WWWForm form = new WWWForm();
        form.AddField("UserID", userid);
        WWW www = new WWW(url, form);
        yield return www;

        if (www.error == null)
        {
            // A malformed reply throws and is swallowed, so nothing is credited.
            try
            {
                Hashtable Ht_Parent = Procurios.Public.JSON.JsonDecode(www.text) as Hashtable;
                int Points = Convert.ToInt32(Ht_Parent["Point"]);

                if (Points > 0)
                {
                    Manager_Android.instance.AddCash(PointType.Game, Points);
                }
            }
            catch
            { }
        }

        www.Dispose();
	}	
}
