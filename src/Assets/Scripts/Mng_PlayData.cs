/*
 * Tracks per-player damage, last-shot and firing statistics during a match, and mirrors them onto
 * labels and a shared progress bar. The Add* methods accept hits only while GameManager.gameState
 * is Play and add them to the matching UserPlayData entry. All of them except AddEtcDamage also
 * add to DamageTotal and then call RefreshUI to recompute each player's share. RefreshUI aims the
 * bar at player 0's share, and FixedUpdate eases the bar toward that target every tick. Special
 * hit types trigger a delayed text prefab and voice line through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Mng_PlayData : MonoBehaviour
{
    public UIProgressBar Prg_Damage;
    /// <summary>
    /// Fraction of DamageTotal dealt by player 0; Start seeds it at 0.5 so the bar begins centered.
    /// </summary>
    float TargetPrgValue;

    /// <summary>
    /// Sum of all damage counted into shares; it is the denominator for every percentage in
    /// RefreshUI.
    /// </summary>
    public float DamageTotal;

    public UserPlayData[] playerDatas;

    public PetLastShotUI[] petLastShotUI;
    public PetSkillUI[] petSkillUI;

    /// <summary>
    /// Cached on first successful lookup; if no Mng_PlayData exists in the scene it stays null and
    /// the search repeats on the next access.
    /// </summary>
    private static Mng_PlayData s_Instance = null;

    public static Mng_PlayData instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Mng_PlayData)) as Mng_PlayData;
            }

            return s_Instance;
        }
    }

    void Start()
    {
        // Before any damage, each player shows 0 damage and 50%, matching the bar at its midpoint.
        TargetPrgValue = 0.5f;

        for (int iPlayer = 0; iPlayer < playerDatas.Length; ++iPlayer)
        {
            int Damage = 0;
            playerDatas[iPlayer].Lbl_Damage.Text = Damage.ToString("N0");

            float Percent = 0.5f;
            playerDatas[iPlayer].Lbl_Percent.Text = Mng_Text.CombineString((Percent * 100).ToString("N0"),"%");
        }

        Prg_Damage.Value = 0.5f;
    }

    /// <summary>
    /// PlayerIndex must be a valid index into playerDatas. A striker type not listed below still
    /// raises DamageTotal without crediting any player.
    /// </summary>
    public void AddDamage(float Damage, StrikerType striker ,int PlayerIndex)
    {
        if (GameManager.gameState != GameState.Play)
        {
            return;
        }

        switch (striker)
        {
            case StrikerType.Player:
                playerDatas[PlayerIndex].DamagePlayer += Damage;
                break;

            case StrikerType.Pet0:
                playerDatas[PlayerIndex].DamagePet0 += Damage;
                break;

            case StrikerType.Pet1:
                playerDatas[PlayerIndex].DamagePet1 += Damage;
                break;
        }
        
        DamageTotal += Damage;
        RefreshUI();
    }

    /// <summary>
    /// Only pet skills are tracked; a Player striker here raises DamageTotal but no player's total.
    /// </summary>
    public void AddSkillDamage(float Damage, StrikerType striker, int PlayerIndex)
    {
        if (GameManager.gameState != GameState.Play)
        {
            return;
        }

        switch (striker)
        {
            case StrikerType.Pet0:
                playerDatas[PlayerIndex].DamagePet0Skill += Damage;
                break;

            case StrikerType.Pet1:
                playerDatas[PlayerIndex].DamagePet1Skill += Damage;
                break;
        }
        DamageTotal += Damage;
        RefreshUI();
    }

    public void AddLastShot(int PlayerIndex, float Damage)
    {
        if (GameManager.gameState != GameState.Play)
        {
            return;
        }

        // Both the count and the damage feed the displays, since GetTotalDamage includes
        // DamageLastShot.
        playerDatas[PlayerIndex].LastShot++;
        playerDatas[PlayerIndex].DamageLastShot += Damage;
        DamageTotal += Damage;
        RefreshUI();
    }

    /// <summary>
    /// Etc damage is stored per pet but does not enter DamageTotal or refresh the UI, and
    /// GetTotalDamage leaves it out.
    /// </summary>
    public void AddEtcDamage(int Damage, StrikerType striker, int PlayerIndex)
    {
        if (GameManager.gameState != GameState.Play)
        {
            return;
        }

        switch (striker)
        {
            case StrikerType.Pet0:
                playerDatas[PlayerIndex].DamagePet0Etc += Damage;
                break;

            case StrikerType.Pet1:
                playerDatas[PlayerIndex].DamagePet1Etc += Damage;
                break;
        }
    }

    /// <summary>
    /// Latch so the "Crazy" voice plays at most once per instance.
    /// </summary>
    bool PlayAudioCrazy = false;

    void RefreshUI()
    {
        // Guards the divisions below; until damage exists, the initial 50% display is kept.
        if (DamageTotal <= 0)
        {
            return;
        }

        for (int iPlayer = 0; iPlayer < playerDatas.Length; ++iPlayer)
        {
            float UserDamageTotal = playerDatas[iPlayer].GetTotalDamage();
            playerDatas[iPlayer].Lbl_Damage.Text = UserDamageTotal.ToString("N0");
            // Example: a player total of 300 out of a DamageTotal of 400 shows "75%". Because
            // GetTotalDamage rounds each part up, displayed shares can add up to more than 100.
            playerDatas[iPlayer].Lbl_Percent.Text = Mng_Text.CombineString((UserDamageTotal / DamageTotal * 100).ToString("N0") ,"%");
            playerDatas[iPlayer].Lbl_LastShot.Text = Mng_Text.CombineString(Localization.instance.Get("LastShot+"), playerDatas[iPlayer].LastShot.ToString());
        }

        // Player 0's share drives the bar, so a value of 1 means player 0 dealt all counted
        // damage.
        TargetPrgValue = playerDatas[0].GetTotalDamage() / DamageTotal;

        if (!PlayAudioCrazy)
        {
            // The voice fires once, after 20 seconds of play time, when player 0 holds more than
            // 80% of the damage.
            if (Mng_Timer.PlayTime > 20)
            {
                if (TargetPrgValue > 0.8f)
                {
                    PlayAudioCrazy = true;
                    FrequentFunction.PlayOneShotAudio("Audio/Voice/Play/Crazy");
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Closes a Time.deltaTime fraction of the remaining gap each fixed step, so the bar glides
        // instead of jumping. Example: value 0.5, target 0.75, step 0.02 gives 0.505.
        Prg_Damage.Value = Mathf.Lerp(Prg_Damage.Value, TargetPrgValue, Time.deltaTime);
    }

    /// <summary>
    /// Every shot raises TotalFireCount; valid shots raise ValidFireCount, and valid shots on
    /// non-Normal targets also count as critical. The gap since LastFireTime is added to
    /// TotalDelayTime, and that gap feeds GetAvgDelayTime.
    /// </summary>
    public void AddFireCount(int playerIndex, bool IsValid, TargetColliderType targetType)
    {
        playerDatas[playerIndex].TotalFireCount += 1;

        if (IsValid)
        {
            playerDatas[playerIndex].ValidFireCount += 1;
            if (targetType != TargetColliderType.Normal)
            {
                playerDatas[playerIndex].CriticalFireCount += 1;
            }
        }

        float diff = Mng_Timer.PlayTime - playerDatas[playerIndex].LastFireTime;
        playerDatas[playerIndex].TotalDelayTime += diff;
        playerDatas[playerIndex].LastFireTime = Mng_Timer.PlayTime;
    }

    public void ShowSpecialShotEffect(TargetColliderType targetType)
    {
        StartCoroutine(SpecialShotAudioInCoroutine(targetType));
    }
    /// <summary>
    /// Waits 0.25 s, spawns the text prefab at the origin if it loads, then waits another 0.5 s
    /// before the voice. For a target type outside the switch, both paths stay at their bare folder
    /// prefixes.
    /// </summary>
    IEnumerator SpecialShotAudioInCoroutine(TargetColliderType targetType)
    {
        yield return new WaitForSeconds(0.25f);

        string textPath = "Prefabs/Play/UI/";
        string audioPath = "Audio/Voice/Play/";
        switch (targetType)
        {
            case TargetColliderType.Anal:
                textPath = Mng_Text.CombineString(textPath, "Text_ShotBack");
                audioPath = Mng_Text.CombineString(audioPath, "ShotBack");
                break;

            case TargetColliderType.Jot:
                textPath = Mng_Text.CombineString(textPath, "Text_ShotEgg");
                audioPath = Mng_Text.CombineString(audioPath, "ShotEgg");
                break;

            case TargetColliderType.TitLeft:
            case TargetColliderType.TitRight:
                textPath = Mng_Text.CombineString(textPath, "Text_ShotMilk");
                audioPath = Mng_Text.CombineString(audioPath, "ShotMilk");
                break;
        }
        GameObject GO = (GameObject)Resources.Load(textPath, typeof(GameObject));
        if (GO != null)
        {
            Instantiate(GO, Vector3.zero, Quaternion.identity);
        }
        yield return new WaitForSeconds(0.5f);
        FrequentFunction.PlayOneShotAudio(audioPath);
    }
}

/// <summary>
/// Per-player record serialized for the inspector, where the label references are assigned;
/// Mng_PlayData accumulates the counters.
/// </summary>
[System.Serializable]
public class UserPlayData
{
	public PackedSprite PS_Picture;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_Damage;
	public SpriteText Lbl_Percent;
	public SpriteText Lbl_LastShot;
	public float DamagePlayer;
	public float DamagePet0;
    public float DamagePet0Skill;
    public int DamagePet0Etc;
	public float DamagePet1;
	public float DamagePet1Skill;
	public int DamagePet1Etc;
	public float DamageLastShot;
	public int LastShot;

	public int CriticalFireCount;
	public int ValidFireCount;
	public int TotalFireCount;
	public float LastFireTime;
	public float TotalDelayTime;

	public float GetTotalDamage()
	{
		// Each part is rounded up separately before summing, so 1.2 + 1.2 gives 4, not 3; the Etc
		// counters are excluded.
		return Mathf.CeilToInt(DamagePlayer) + Mathf.CeilToInt(DamagePet0) + Mathf.CeilToInt(DamagePet0Skill) + Mathf.CeilToInt(DamagePet1) + Mathf.CeilToInt(DamagePet1Skill) + Mathf.CeilToInt(DamageLastShot);
	}

    public float GetHitRate()
    {
        // No shots yields 0 rather than a division by zero.
        if (TotalFireCount <= 0)
        {
            return 0;
        }
        return (float)ValidFireCount / (float)TotalFireCount;
    }

	public void SetImage(PlayerData player)
	{
        // Human players get their picture loaded through RenderingEffect. The "ComputerMission"
        // opponent instead uses a bundled texture chosen by TrainerType, or a hidden picture when
        // TrainerType is 47 or more.
        if (string.Equals(player.UserID, "ComputerMission") == false)
        {
            if (PS_Picture != null)
            {
                RenderingEffect.instance.LoadUserImage(PS_Picture, player.URL_ImageUser, player.FacebookID, player.TrainerType, false, 64);
            }
		}
		else
		{
			if(player.TrainerType >= 47)
			{
				PS_Picture.Hide(true);
			}
			else
			{
                PS_Picture.Hide(false);

				PS_Picture.SetUVs(new Rect(0, 0, 1, 1));
				// For example, TrainerType 5 loads "Txt_MyPlayer5" from
				// "AssetBundle/Textures/Txt_MyPlayer5".
				string TextureFileName = Mng_Text.CombineString("Txt_MyPlayer", player.TrainerType.ToString());
                string AssetBundleName = Mng_Text.CombineString("AssetBundle/Textures/", TextureFileName);
                PS_Picture.SetTexture((Texture2D)Manager_AssetBundle.instance.GetObject(AssetBundleName, "Prefabs", TextureFileName, (typeof(Texture2D))));
			}
		}

		Lbl_Name.Text = player.NickName;
	}

    public float GetAvgDelayTime()
    {
        // With no shots, the average defaults to 61.
        float AvgDelayTime = 61;
        if (TotalFireCount > 0)
        {
            AvgDelayTime = TotalDelayTime / TotalFireCount;
        }
        return AvgDelayTime;
    }

    public float GetCriticalRate()
    {
        // Share of valid shots that counted as critical; 0 when none were valid.
        float CriticalRate = 0;
        if (ValidFireCount > 0)
        {
            CriticalRate = (float)CriticalFireCount / ValidFireCount;
        }
        return CriticalRate;
    }
}
