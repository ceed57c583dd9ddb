/*
 * Turns a SkillType into spawned skill objects for a pet: CreateSkill dispatches to a per-skill
 * method that instantiates the matching Inspector prefab, calls Init with the caster or a chosen
 * target pet, and registers each clone through AddSkillToList. Only clones cast by player 0 are
 * tracked, in one list per pet (Pet0 and Pet1). The first clone added to an empty list starts a
 * coroutine that shows that pet's skill panel and rewrites its text every fixed update while any
 * tracked clone still exists. Once all are destroyed, the coroutine clears the list, flashes the
 * text and hides the panel 2.5 seconds later unless a new skill has started.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Mng_Skills : MonoBehaviour
{
    /// <summary>
    /// Lazily filled by the instance getter and cleared in OnApplicationQuit.
    /// </summary>
    private static Mng_Skills s_Instance = null;
    
    /// <summary>
    /// Clones cast by player 0's Pet0; destroyed clones compare equal to null under Unity's
    /// overloaded equality, which is how the UI coroutine detects that every effect has ended.
    /// </summary>
    public List<GameObject> listPet0Skill = new List<GameObject>();
    public List<GameObject> listPet1Skill = new List<GameObject>();

    public static Mng_Skills instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Mng_Skills)) as Mng_Skills;
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Clears the cache so any later access searches the scene again instead of returning the old
    /// reference.
    /// </summary>
    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    /// <summary>
    /// Empties both lists at start, discarding anything assigned in the Inspector.
    /// </summary>
    void Start()
    {
        listPet0Skill.Clear();
        listPet1Skill.Clear();
    }

    /// <summary>
    /// Prefabs for skills that are initialised with a single AIPet through SkillParent.Init.
    /// </summary>
    public SkillParent skill_Berserker;
    public SkillParent skill_DragonTendon;
    public SkillParent skill_MovingOfLight;
    public SkillParent skill_MovingOfWind;

    public SkillParent skill_Archer;
    public SkillParent skill_Wolf;
    public SkillParent skill_Ninja;

    public SkillParent skill_FireWard;
    public SkillParent skill_Tornado;
    public SkillParent skill_ThunderClap;
    public SkillParent skill_EarthQuake;

    public SkillParent skill_ChaingLightning;
    public SkillParent skill_FireBall;
    public SkillParent skill_Thunder;
    public SkillParent skill_Bomb;

    /// <summary>
    /// Prefabs with their own component types; Skill_Entangle's Init also takes a duration.
    /// </summary>
    public Skill_Entangle skill_Entangle;
    public Skill_Net skill_Net;
    public Skill_Farming skill_Farming;
    public Skill_Sleep skill_Sleep;

    public Skill_Missile skill_Arrow;
    public Skill_Missile skill_Fireball;

    /// <summary>
    /// SkillType.None returns early, and any value without a case below also spawns nothing.
    /// </summary>
    public void CreateSkill(SkillType skillType, AIPet aiPet)
    {
        if (skillType == SkillType.None)
        {
            return;
        }

        switch (skillType)
        {
            case SkillType.Berserker:
                Berserker(aiPet);
                break;
            case SkillType.DragonTendon:
                DragonTendon(aiPet);
                break;
            case SkillType.MovingOfLight:
                MovingOfLight(aiPet);
                break;
            case SkillType.MovingOfWind:
                MovingOfWind(aiPet);
                break;
            // LordOfRing is accepted but spawns nothing and shows no UI.
            case SkillType.LordOfRing:
                break;

            case SkillType.Archer:
                Archer(aiPet);
                break;
            case SkillType.Wolf:
                Wolf(aiPet);
                break;
            case SkillType.Ninja:
                Ninja(aiPet);
                break;

            case SkillType.FireWard:
                FireWard(aiPet);
                break;
            case SkillType.Tornado:
                Tornado(aiPet);
                break;
            case SkillType.ThunderClap:
                ThunderClap(aiPet);
                break;
            case SkillType.EarthQuake:
                EarthQuake(aiPet);
                break;

            case SkillType.ChainLightning:
                ChainLightning(aiPet);
                break;
            case SkillType.FireBall:
                FireBall(aiPet);
                break;
            case SkillType.Thunder:
                Thunder(aiPet);
                break;
            case SkillType.Bomb:
                Bomb(aiPet);
                break;

            case SkillType.Entangle:
                Entangle(aiPet);
                break;
            case SkillType.Net:
                Net(aiPet);
                break;
            case SkillType.Farming:
                Farming(aiPet);
                break;
            case SkillType.Sleep:
                Sleep(aiPet);
                break;
        }
    }

    #region Damage

    void Berserker(AIPet aiPet)
    {
        FrequentFunction.PlayOneShotAudio("Audio/Skills/Berserker");
        // Spawned at the world origin rather than at the pet; the caster is passed to Init.
        SkillParent clone = Instantiate(skill_Berserker, Vector3.zero, Quaternion.identity) as SkillParent;
        clone.Init(aiPet);
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
    }

    void DragonTendon(AIPet aiPet)
    {
        FrequentFunction.PlayOneShotAudio("Audio/Skills/DragonTendon");
        // Every AIPet in the scene is scanned, and each pet sharing the caster's playerIndex,
        // caster included, gets its own clone initialised with that ally. All clones are
        // registered under the caster, so three allied pets put three entries into the caster's
        // list.
        AIPet[] allPet = FindObjectsOfType(typeof(AIPet)) as AIPet[];

        if (allPet != null && allPet.Length > 0)
        {
            for (int i = 0; i < allPet.Length; i++)
            {
                if (allPet[i].playerIndex == aiPet.playerIndex)
                {
                    SkillParent clone = Instantiate(skill_DragonTendon, Vector3.zero, Quaternion.identity) as SkillParent;
                    clone.Init(allPet[i]);
                    AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
                }
            }
        }
    }

    void MovingOfLight(AIPet aiPet)
    {
        FrequentFunction.PlayOneShotAudio("Audio/Skills/MovingOfLight");
        SkillParent clone = Instantiate(skill_MovingOfLight, Vector3.zero, Quaternion.identity) as SkillParent;
        clone.Init(aiPet);
        // Second content makes the UI show elapsed seconds since the panel opened.
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Second);
    }

    void MovingOfWind(AIPet aiPet)
    {
        FrequentFunction.PlayOneShotAudio("Audio/Skills/MovingOfWind");
        AIPet[] allPet = FindObjectsOfType(typeof(AIPet)) as AIPet[];

        if (allPet != null && allPet.Length > 0)
        {
            for (int i = 0; i < allPet.Length; i++)
            {
                if (allPet[i].playerIndex == aiPet.playerIndex)
                {
                    SkillParent clone = Instantiate(skill_MovingOfWind, Vector3.zero, Quaternion.identity) as SkillParent;
                    clone.Init(allPet[i]);
                    AddSkillToList(aiPet, clone.gameObject, UIContentType.Second);
                }
            }
        }
    }

    void Archer(AIPet aiPet)
    {
        // Two archers, each at a position from Mng_Spawner.GetRandomPosNearBy around the caster
        // with 5.0f, facing the caster's direction; both go into the same list.
        for (int i = 0; i < 2; i++)
        {
            SkillParent clone = Instantiate(skill_Archer, Mng_Spawner.GetRandomPosNearBy(aiPet.transform.position, 5.0f), aiPet.transform.rotation) as SkillParent;
            clone.Init(aiPet);
            AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
        }
    }

    void Ninja(AIPet aiPet)
    {
        SkillParent clone = Instantiate(skill_Ninja, Mng_Spawner.GetRandomPosNearBy(aiPet.transform.position, 5.0f), aiPet.transform.rotation) as SkillParent;
        clone.Init(aiPet);
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
    }

    void Wolf(AIPet aiPet)
    {
        // Three wolves spawned and tracked the same way, giving list counts 1, 2 and 3, so only
        // the first starts the UI coroutine.
        for (int i = 0; i < 3; i++)
        {
            SkillParent clone = Instantiate(skill_Wolf, Mng_Spawner.GetRandomPosNearBy(aiPet.transform.position, 5.0f), aiPet.transform.rotation) as SkillParent;
            clone.Init(aiPet);
            AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
        }
    }

    void FireWard(AIPet aiPet)
    {
        SkillParent clone = Instantiate(skill_FireWard, Mng_Spawner.GetRandomPosNearBy(aiPet.transform.position, 5.0f), aiPet.transform.rotation) as SkillParent;
        clone.Init(aiPet);
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
    }

    void Tornado(AIPet aiPet)
    {
        FrequentFunction.PlayOneShotAudio("Audio/Skills/Tornado");
        SkillParent clone = Instantiate(skill_Tornado, Mng_Spawner.GetRandomPosNearBy(aiPet.transform.position,5.0f), aiPet.transform.rotation) as SkillParent;
        clone.Init(aiPet);
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
    }

    void ThunderClap(AIPet aiPet)
    {
        // Spawned exactly at the caster's position and rotation.
        SkillParent clone = Instantiate(skill_ThunderClap, aiPet.transform.position, aiPet.transform.rotation) as SkillParent;
        clone.Init(aiPet);
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
    }

    void EarthQuake(AIPet aiPet)
    {
        SkillParent clone = Instantiate(skill_EarthQuake, aiPet.transform.position, aiPet.transform.rotation) as SkillParent;
        clone.Init(aiPet);
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
    }

    void ChainLightning(AIPet aiPet)
    {
        // Raised 1.25 units above the caster with identity rotation.
        SkillParent clone = Instantiate(skill_ChaingLightning, aiPet.transform.position + Vector3.up * 1.25f, Quaternion.identity) as SkillParent;
        clone.Init(aiPet);
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
    }

    void FireBall(AIPet aiPet)
    {
        SkillParent clone = Instantiate(skill_FireBall, aiPet.transform.position, aiPet.transform.rotation) as SkillParent;
        clone.Init(aiPet);
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
    }

    void Thunder(AIPet aiPet)
    {
        SkillParent clone = Instantiate(skill_Thunder, aiPet.transform.position, aiPet.transform.rotation) as SkillParent;
        clone.Init(aiPet);
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Damage);
    }

    void Bomb(AIPet aiPet)
    {
        SkillParent clone = Instantiate(skill_Bomb, aiPet.transform.position, aiPet.transform.rotation) as SkillParent;
        clone.Init(aiPet);
        // Bomb content makes the panel show one fixed success or failure message.
        AddSkillToList(aiPet, clone.gameObject, UIContentType.Bomb);
    }
    #endregion

    #region Speed & Control
    void Entangle(AIPet aiPet)
    {
        FrequentFunction.PlayOneShotAudio("Audio/Skills/Entangle");
        // One duration between 0.8 and 1.2 is drawn once and shared, so every entangled enemy is
        // held equally long.
        float RandomTime = Random.Range(0.8f, 1.2f);
        AIPet[] allPet = FindObjectsOfType(typeof(AIPet)) as AIPet[];

        if (allPet != null && allPet.Length > 0)
        {
            for (int i = 0; i < allPet.Length; i++)
            {
                // Allies are skipped; every pet with a different playerIndex gets an entangle at
                // its own position.
                if (allPet[i].playerIndex == aiPet.playerIndex)
                {
                    continue;
                }
                Skill_Entangle skill = Instantiate(skill_Entangle, allPet[i].transform.position, Quaternion.identity) as Skill_Entangle;
                skill.Init(allPet[i], RandomTime);
                AddSkillToList(aiPet, skill.gameObject, UIContentType.Second);
            }
        }
    }

    void Net(AIPet aiPet)
    {
        AIPet[] allPet = FindObjectsOfType(typeof(AIPet)) as AIPet[];

        if (allPet != null && allPet.Length > 0)
        {
            int RandomIndex = 0;
            int EscapeLoop = 0;

            // Draws random pets until one belongs to another player and nets only that one. Each
            // miss increments EscapeLoop, and after 51 misses the loop gives up without spawning,
            // for example when every pet shares the caster's playerIndex.
            while (true)
            {
                RandomIndex = Random.Range(0, allPet.Length);
                if (allPet[RandomIndex].playerIndex != aiPet.playerIndex)
                {
                    Skill_Net skill = Instantiate(skill_Net, allPet[RandomIndex].transform.position, Quaternion.identity) as Skill_Net;
                    skill.Init(allPet[RandomIndex]);
                    AddSkillToList(aiPet, skill.gameObject, UIContentType.Second);
                    break;
                }

                EscapeLoop++;
                if (EscapeLoop > 50)
                {
                    break;
                }
            }
        }
    }

    void Farming(AIPet aiPet)
    {
        // Farming content makes the panel show the pet's Etc counter from player data.
        Skill_Farming skill = Instantiate(skill_Farming, aiPet.transform.position, Quaternion.identity) as Skill_Farming;
        skill.Init(aiPet);
        AddSkillToList(aiPet, skill.gameObject, UIContentType.Farming);
    }
    #endregion

    #region Suppression
    void Sleep(AIPet aiPet)
    {
        // Init receives the caster itself, and the clone is tracked as Damage content.
        Skill_Sleep skill = Instantiate(skill_Sleep, aiPet.transform.position, Quaternion.identity) as Skill_Sleep;
        skill.Init(aiPet);
        AddSkillToList(aiPet, skill.gameObject, UIContentType.Damage);
    }
    #endregion

    #region TimeLimit
    /// <summary>
    /// Pets of any playerIndex other than 0 spawn their skills without tracking or UI. A
    /// strikerType other than Pet0 or Pet1 leaves Count at 0, so no UI is started. Count equal to 1
    /// means the list was empty before this add, so only the first clone of a batch starts the
    /// coroutine; later clones only extend how long it keeps running.
    /// </summary>
    private void AddSkillToList(AIPet aiPet, GameObject GO_Skill, UIContentType contentType)
    {
        if (aiPet.playerIndex == 0)
        {
            int Count = 0;
            if (aiPet.strikerType == StrikerType.Pet0)
            {
                listPet0Skill.Add(GO_Skill);
                Count = listPet0Skill.Count;
            }
            else if (aiPet.strikerType == StrikerType.Pet1)
            {
                listPet1Skill.Add(GO_Skill);
                Count = listPet1Skill.Count;
            }

            if (Count == 1)
            {
                ShowSkillUI(aiPet.strikerType, contentType);
            }
        }
    }

    void ShowSkillUI(StrikerType strikerType, UIContentType contentType)
    {
        StartCoroutine(ShowSkillUIInCoroutine(contentType, strikerType));
    }

    /// <summary>
    /// petIndex stays 0 for any strikerType other than Pet1 and selects both the UI panel and the
    /// list that is watched.
    /// </summary>
    IEnumerator ShowSkillUIInCoroutine(UIContentType contentType, StrikerType strikerType)
    {
        int petIndex = 0;

        switch (strikerType)
        {
            case StrikerType.Pet0:
                petIndex = 0;
                break;

            case StrikerType.Pet1:
                petIndex = 1;
                break;
        }

        Mng_PlayData.instance.petSkillUI[petIndex].Show();

        // Reference time for the elapsed-seconds display of Second content.
        float SkillStartTime = Mng_Timer.PlayTime;

        string strContents = string.Empty;
        string strFormat = string.Empty;

        // Format strings are looked up once, before the loop; Damage content needs none.
        if (contentType == UIContentType.Second)
        {
            strFormat = Localization.instance.Get("SkillFormatSecond");
        }
        else if (contentType == UIContentType.Farming)
        {
            strFormat = Localization.instance.Get("SkillFormatFarming");
        }
        else if (contentType == UIContentType.Bomb)
        {
            // The bomb outcome is decided once, when the panel opens: an Etc damage of 0 selects
            // FailBomb, and any other value selects SuccessBomb.
            int Result = 0;
            if (petIndex == 0)
            {
                Result = Mng_PlayData.instance.playerDatas[0].DamagePet0Etc;
            }
            else
            {
                Result = Mng_PlayData.instance.playerDatas[0].DamagePet1Etc;
            }

            if (Result == 0)
            {
                strFormat = Localization.instance.Get("FailBomb");
            }
            else
            {
                strFormat = Localization.instance.Get("SuccessBomb");
            }
        }

        // Runs once per fixed update; Loop becomes true as soon as one tracked clone is still
        // alive.
        while (true)
        {
            bool Loop = false;

            if (petIndex == 0)
            {
                for (int iSkill = 0; iSkill < listPet0Skill.Count; ++iSkill)
                {
                    if (listPet0Skill[iSkill] != null)
                    {
                        Loop = true;
                        break;
                    }
                }
            }
            else
            {
                for (int iSkill = 0; iSkill < listPet1Skill.Count; ++iSkill)
                {
                    if (listPet1Skill[iSkill] != null)
                    {
                        Loop = true;
                        break;
                    }
                }
            }

            if (Loop)
            {
                if (contentType == UIContentType.Damage)
                {
                    if (petIndex == 0)
                    {
                        // Accumulated skill damage is rounded up and group-formatted, so 1234.2
                        // becomes 1,235 under an English culture.
                        strContents = Mathf.CeilToInt(Mng_PlayData.instance.playerDatas[0].DamagePet0Skill).ToString("N0");
                    }
                    else
                    {
                        strContents = Mathf.CeilToInt(Mng_PlayData.instance.playerDatas[0].DamagePet1Skill).ToString("N0");
                    }
                }
                else if (contentType == UIContentType.Second)
                {
                    // Elapsed time with two decimals, for example 3.456 seconds becomes 3.46
                    // inside the localized format.
                    strContents = string.Format(strFormat, (Mng_Timer.PlayTime - SkillStartTime).ToString("N2"));
                }
                else if (contentType == UIContentType.Farming)
                {
                    if (petIndex == 0)
                    {
                        strContents = string.Format(strFormat, Mng_PlayData.instance.playerDatas[0].DamagePet0Etc.ToString());
                    }
                    else
                    {
                        strContents = string.Format(strFormat, Mng_PlayData.instance.playerDatas[0].DamagePet1Etc.ToString());
                    }
                }
                else if (contentType == UIContentType.Bomb)
                {
                    strContents = strFormat;
                }

                Mng_PlayData.instance.petSkillUI[petIndex].RenewText(strContents);
            }
            else
            {
                if (petIndex == 0)
                {
                    // Clearing the list here means the next AddSkillToList sees a count of 1 and
                    // opens a fresh coroutine.
                    listPet0Skill.Clear();
                }
                else
                {
                    listPet1Skill.Clear();
                }
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        // The panel is hidden only if no new skill has been registered during the 2.5-second wait;
        // otherwise the newer coroutine keeps control of it.
        Mng_PlayData.instance.petSkillUI[petIndex].BlingText();
        yield return new WaitForSeconds(2.5f);
        if ((petIndex == 0 ? listPet0Skill : listPet1Skill).Count == 0)
            Mng_PlayData.instance.petSkillUI[petIndex].Hide();
    }
    #endregion
}
