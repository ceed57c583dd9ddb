/*
 * Controls one spawned enemy: Init picks its HP and movement settings from the enemy type and the
 * special rank mode, attaches the animated model as a child and starts the behaviour loop.
 * FixedUpdate moves it toward TargetPos and calls DoNextAction when the target is reached or the
 * state timer runs out. In Ground and Bird spawns it removes enemies that pass an x bound.
 * OnDamaged classifies each hit, scales and randomizes the damage, reports it to play data, then
 * either shows the floating health bar or calls Die, which removes the enemy once.
 */
using UnityEngine;
using System.Collections;

public class AIEnemy : AIBase
{
    /// <summary>
    /// Init detaches this bar from the enemy, and ShowHealthInCoroutine places it above the enemy
    /// on each tick while it is visible.
    /// </summary>
    public UIProgressBar Prg_Health;
    /// <summary>
    /// PlayTime at which the health bar hides; each hit the enemy survives moves it 10 seconds past
    /// the current time.
    /// </summary>
    private float HideTimeOfPrgHealth;

    /// <summary>
    /// Animated model built in Init; OnDamaged measures hit distance to its bone transforms
    /// (Tf_MilkLeft, Tf_MilkRight, Tf_Egg, Tf_Back).
    /// </summary>
    private AnimationEnemy AE;
    /// <summary>
    /// Selects the HP in Init and the ragdoll prefab name in Die, so type 3 loads "RagDoll3".
    /// </summary>
    private int EnemyType;
    private float TotalHP;
    private float CurrentHP;
    /// <summary>
    /// FixedUpdate only moves the enemy while Moving, and DoDamaged only plays its animation while
    /// Idle.
    /// </summary>
    private EnemyState enemyState;
    public bool IsDead;
    /// <summary>
    /// When true, DoNextAction always runs to a point chosen from the ground centre and ignores the
    /// spawn type; the Speed and Big ranks set it.
    /// </summary>
    private bool OnRunAway;
    private float AreaRadius;
    /// <summary>
    /// Multiplies the transform scale, the arrival distance and the hit-zone radii, so Big (3)
    /// arrives within 3 units.
    /// </summary>
    private float LocalScale;
    /// <summary>
    /// Knockback from the latest hit; CopyTransformsRecurse gives it to every ragdoll rigidbody.
    /// </summary>
    private Vector3 velocitydamage;

    private void Start()
    {
        // Bird spawns get no shadow.
        if (Mng_Spawner.instance.spawnType != SpawnType.Bird)
        {
            CreateShadow();
        }
    }

    /// <summary>
    /// Sets up a freshly spawned enemy; AE, TotalHP and CurrentHP are only valid after this runs.
    /// </summary>
    public void Init(int enemyType)
    {
        EnemyType = enemyType;

        // Detaching the bar keeps it from inheriting the enemy's rotation and the scale applied
        // below.
        Prg_Health.transform.parent = null;
        Prg_Health.gameObject.SetActive(false);
        
        transform.eulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);
        // The model is parented and then given a zero local pose, so it follows this object's
        // random yaw exactly.
        AE = ObjectBuilder.instance.CreateEnemy(enemyType, transform.position, transform.rotation);
        AE.transform.parent = transform;
        AE.transform.localPosition = Vector3.zero;
        AE.transform.localEulerAngles = Vector3.zero;

        // A type outside 0 to 7 leaves TotalHP at its earlier value, which is 0 on a new
        // component.
        switch (enemyType)
        {
            case 0:
                TotalHP = 60;
                break;

            case 1:
                TotalHP = 160;
                break;

            case 2:
                TotalHP = 240;
                break;

            case 3:
                TotalHP = 320;
                break;

            case 4:
                TotalHP = 400;
                break;

            case 5:
                TotalHP = 480;
                break;

            case 6:
                TotalHP = 560;
                break;

            case 7:
                TotalHP = 640;
                break;
        }
        // A ±10% spread, so type 2 gets between 216 and 264 HP.
        TotalHP *= Random.Range(0.9f, 1.1f);
        OnRunAway = false;
        AreaRadius = 7.5f;
        LocalScale = 1f;
        // The rank mode overrides the type settings; Speed and Big set HP to 1e9, far above any
        // per-type value.
        switch (GameData.SRankType)
        {
            case SpecialRankType.Speed:
                TotalHP = 1000000000f;
                MovingSpeed = 5f;
                TurningSpeed = 12.5f;
                OnRunAway = true;
                LocalScale = 1.5f;
                AreaRadius = 17.5f;
                break;

            case SpecialRankType.Bird:
                MovingSpeed = Random.Range(2.0f, 4.0f);
                TurningSpeed = 4;
                AreaRadius = 2f;
                // Even odds of a pitch of 60 to 80 degrees, or 270 to 290 degrees with the model
                // turned 180 degrees in yaw.
                if (Random.Range(0f, 1f) < 0.5f)
                {
                    AE.transform.localEulerAngles = new Vector3(Random.Range(60f, 80f), 0, 0);
                }
                else
                {
                    AE.transform.localEulerAngles = new Vector3(Random.Range(270f, 290f), 180, 0);
                }
                break;

            case SpecialRankType.Big:
                TotalHP = 1000000000f;
                OnRunAway = true;
                LocalScale = 3f;
                AreaRadius = 17.5f;
                break;

            case SpecialRankType.Ground:
                MovingSpeed = Random.Range(2.0f, 4.0f);
                TurningSpeed = 4;
                AreaRadius = 2f;
                break;
        }
        // Assigned after every override, so CurrentHP starts equal to the final TotalHP.
        CurrentHP = TotalHP;

        // Only scale-ups are applied, and they multiply the object's current scale.
        if (LocalScale > 1f)
        {
            transform.localScale *= LocalScale;
        }

        // Runs after AE is parented, so the model's TargetColliders are among the children it
        // finds.
        ConnectWithCollider();
        DoNextAction();
    }

    protected void ConnectWithCollider()
    {
        // Sets the aiEnemy field of every TargetCollider in the hierarchy, including the model's,
        // to this component.
        TargetCollider[] TargetCols = gameObject.GetComponentsInChildren<TargetCollider>();
        for (int i = 0; i < TargetCols.Length; i++)
        {
            TargetCols[i].aiEnemy = this;
        }
    }

    protected void DestroyAllCollider()
    {
        // Die calls this so that no TargetCollider object remains on a dead enemy.
        TargetCollider[] TargetCols = gameObject.GetComponentsInChildren<TargetCollider>();
        for (int i = 0; i < TargetCols.Length; i++)
        {
            if (TargetCols[i] != null)
            {
                Destroy(TargetCols[i].gameObject);
            }
        }
    }

    public float GetCurrentHP()
    {
        return CurrentHP;
    }

    private void FixedUpdate()
    {
        // Any state other than Play freezes the enemy, and a dead one is never driven again.
        if (GameManager.gameState != GameState.Play || IsDead) return;

        if (Mng_Spawner.instance.spawnType == SpawnType.Normal)
        {
            if (enemyState == EnemyState.Moving)
            {
                LookAtTarget(TargetPos);
                if (!IsRun)
                {
                    WalkToAhead();
                }
                else
                {
                    // Running uses a 1.5 factor, the same factor DoRun uses to compute its timer.
                    RunToAhead(1.5f);
                }
                // Arrival counts within 1 unit times LocalScale, so bigger enemies stop farther
                // from the point.
                if (Vector3.Distance(transform.position, TargetPos) < 1f*LocalScale)
                {
                    DoNextAction();
                }
            }
            // The only way an Idle state ends, since arrival is only checked while Moving.
            if (Mng_Timer.PlayTime > NextStateTime)
            {
                DoNextAction();
            }
        }
        else
        {
            // Non-Normal spawns always run and have no timer check, so they only pick a new target
            // on arrival.
            if (enemyState == EnemyState.Moving)
            {
                LookAtTarget(TargetPos);
                RunToAhead(1.5f);
                if (Vector3.Distance(transform.position, TargetPos) < 1f*LocalScale)
                {
                    DoNextAction();
                }
                if(Mng_Spawner.instance.spawnType == SpawnType.Ground)
                {
                    // The exit side follows the sign of MovingDirection: past +30 or -30 for
                    // Ground, and ±60 for Bird; Die(false) plays the death animation and spawns no
                    // ragdoll.
                    if (Mng_Spawner.MovingDirection > 0)
                    {
                        if(transform.position.x > 30f)
                        {
                            Die(false, TargetColliderType.Normal);
                        }
                    }
                    else
                    {
                        if (transform.position.x < -30f)
                        {
                            Die(false, TargetColliderType.Normal);
                        }
                    }
                }
                else if (Mng_Spawner.instance.spawnType == SpawnType.Bird)
                {
                    if (Mng_Spawner.MovingDirection > 0)
                    {
                        if (transform.position.x > 60f)
                        {
                            Die(false, TargetColliderType.Normal);
                        }
                    }
                    else
                    {
                        if (transform.position.x < -60f)
                        {
                            Die(false, TargetColliderType.Normal);
                        }
                    }
                }
            }
        }
    }

    private void DoNextAction()
    {
        // Clears leftover velocity before a new action starts.
        BeZeroVelocity();
        if (!OnRunAway)
        {
            if (Mng_Spawner.instance.spawnType == SpawnType.Normal)
            {
                // Normal spawns idle 70% of the time; otherwise they walk with a chance of 0.3 ×
                // 0.25 = 7.5% and run with 22.5%.
                if (Random.Range(0f, 1f) <= 0.7f)
                {
                    DoIdle();
                }
                else
                {
                    TargetPos = GetRandomPosInGround(transform.position, AreaRadius);
                    if (Random.Range(0f, 1f) <= 0.25)
                    {
                        DoWalk();
                    }
                    else
                    {
                        DoRun();
                    }
                }
            }
            else
            {
                // If the spawn type is neither Ground nor Bird, TargetPos keeps its old value and
                // the enemy runs there again.
                if (Mng_Spawner.instance.spawnType == SpawnType.Ground)
                {
                    TargetPos = GetRandomPosInSpecialRankGround(transform.position, AreaRadius);
                }
                else if (Mng_Spawner.instance.spawnType == SpawnType.Bird)
                {
                    TargetPos = GetRandomPosInSpecialRankSky(transform.position, AreaRadius);
                }
                DoRun();
            }
        }
        else
        {
            TargetPos = GetRandomPosInGroundFromCenter(AreaRadius);
            DoRun();
        }
    }

    public void OnDamaged(float Damage, float SkillDamage, float CriticalRate, TargetColliderType targetType, StrikerType striker, int playerIndex, Vector3 HitPos, Vector3 velocity)
    {
        // Stops further damage and a second Die once HP is gone.
        if (IsDead || CurrentHP <= 0) return;

        // Only the user's own shots (player 0) are reclassified by how close the hit is to the
        // model's bones.
        if (striker == StrikerType.User && playerIndex == 0)
        {
            // The checks run in order and the first match wins; the radii scale with LocalScale,
            // so on a Big enemy the first zone is 0.15 × 3 = 0.45 units.
            if (Vector3.Distance(HitPos, AE.Tf_MilkLeft.position) < 0.15f * LocalScale)
            {
                if (GameData.OnRankGame)
                {
                    Mng_DailyMission.instance.CountDailyMission(1); //유방 공격
                }
                targetType = TargetColliderType.TitLeft;
            }
            else if (Vector3.Distance(HitPos, AE.Tf_MilkRight.position) < 0.15f * LocalScale)
            {
                if (GameData.OnRankGame)
                {
                    Mng_DailyMission.instance.CountDailyMission(1); //유방 공격
                }
                targetType = TargetColliderType.TitRight;
            }
            else if (Vector3.Distance(HitPos, AE.Tf_Egg.position) < 0.25f * LocalScale)
            {
                if (GameData.OnRankGame)
                {
                    Mng_DailyMission.instance.CountDailyMission(0); //교배 공격
                }
                targetType = TargetColliderType.Jot;
            }
            else if (Vector3.Distance(HitPos, AE.Tf_Back.position) < 0.3f * LocalScale)
            {
                if (GameData.OnRankGame)
                {
                    Mng_DailyMission.instance.CountDailyMission(2); //후장 공격
                }
                targetType = TargetColliderType.Anal;
            }

            // targetType may also arrive already non-Normal from the caller, and then the effect
            // shows without a bone match.
            if (targetType != TargetColliderType.Normal)
            {
                Mng_PlayData.instance.ShowSpecialShotEffect(targetType);
            }
        }

        float specialDamage = 1f;
        // The four special zones double Damage; any type not listed keeps the 1x multiplier.
        // SkillDamage is not multiplied.
        switch (targetType)
        {
            case TargetColliderType.Normal:
                specialDamage = 1f;
                break;

            case TargetColliderType.Jot:
                specialDamage = 2f;
                break;

            case TargetColliderType.Anal:
                specialDamage = 2f;
                AE.PlayGas();
                break;

            case TargetColliderType.TitLeft:
                specialDamage = 2f;
                AE.PlayMilkLeft();
                break;

            case TargetColliderType.TitRight:
                specialDamage = 2f;
                AE.PlayMilkRight();
                break;
        }
        Damage *= specialDamage;
        if (specialDamage > 1f && striker == StrikerType.User)
        {
            Mng_Effect.instance.CreateSpecialHit(HitPos);
        }

        // Each part gets its own independent ±15% roll.
        Damage *= Random.Range(0.85f, 1.15f);
        SkillDamage *= Random.Range(0.85f, 1.15f);

        bool OnCritical = false;

        // A critical doubles only Damage, not SkillDamage.
        if (Random.Range(0f, 1f) <= CriticalRate)
        {
            OnCritical = true;
            Damage *= 2;
            if(striker == StrikerType.User)
            {
                Mng_Effect.instance.CreateCriticalHit(HitPos);
            }
        }

        string damageText = string.Empty;
        float LastShotDam = 0;
        // The kill test leaves out the bonus. LastShotDam is 20% of TotalHP (40 when TotalHP is
        // 200), and it is added to the shown number and to AddLastShot but never subtracted from
        // CurrentHP.
        if (CurrentHP - (Damage + SkillDamage) <= 0f)
        {
            LastShotDam = TotalHP * 0.2f;
            damageText = Localization.instance.Get("LastShotInText");
        }

        switch (targetType)
        {
            case TargetColliderType.Anal:
                damageText = Mng_Text.CombineString(damageText, Localization.instance.Get("AShotInText"));
                break;

            case TargetColliderType.Jot:
                damageText = Mng_Text.CombineString(damageText, Localization.instance.Get("FShotInText"));
                break;

            case TargetColliderType.TitLeft:
                damageText = Mng_Text.CombineString(damageText, Localization.instance.Get("UShotInText"));
                break;

            case TargetColliderType.TitRight:
                damageText = Mng_Text.CombineString(damageText, Localization.instance.Get("UShotInText"));
                break;
        }
        // The label prefixes come first, then the total with thousands separators ("N0").
        damageText = Mng_Text.CombineString(damageText, (Damage + LastShotDam + SkillDamage).ToString("N0"));

        Color textColor;

        // Red for the user and white for others on player 0; blue for the user and yellow for
        // others on any other player.
        if (playerIndex == 0)
        {
            if (striker == StrikerType.User)
            {
                textColor = Color.red;
            }
            else
            {
                textColor = Color.white;
            }
        }
        else
        {
            if (striker == StrikerType.User)
            {
                textColor = Color.blue;
            }
            else
            {
                textColor = Color.yellow;
            }
        }

        // One hit in three forces the knockback upward.
        if (Random.Range(0f, 1f) < 0.33f)
        {
            velocity.y = Mathf.Abs(velocity.y);
        }
        // The size grows with the total, so a 100-point hit gives 100 / 20 × 1.5 = 7.5.
        velocitydamage = velocity.normalized * ((Damage + LastShotDam + SkillDamage) / 20f * 1.5f);

        // Moves the damage text up to one unit in a random direction so stacked numbers stay
        // apart.
        HitPos += Random.insideUnitSphere;

        Mng_Effect.instance.CreateTextDamage(HitPos, damageText, textColor, OnCritical);

        // Only positive parts are recorded, and the last-shot bonus is never recorded here.
        if (Damage > 0f)
        {
            Mng_PlayData.instance.AddDamage(Damage, striker, playerIndex);
        }
        if (SkillDamage > 0f)
        {
            Mng_PlayData.instance.AddSkillDamage(SkillDamage, striker, playerIndex);
        }
        CurrentHP -= (Damage + SkillDamage);

        // Counted only for user shots with a positive CriticalRate.
        if (striker == StrikerType.User && CriticalRate > 0f)
        {
            Mng_PlayData.instance.AddFireCount(playerIndex, true, targetType);
        }

        if (CurrentHP <= 0f)
        {
            if (playerIndex == 0)
            {
                if (striker == StrikerType.User)
                {
                    if (GameData.OnRankGame)
                    {
                        Mng_DailyMission.instance.CountDailyMission(3); //총으로 처치
                    }
                }
                else if (striker == StrikerType.Pet0)
                {
                    Mng_PlayData.instance.petLastShotUI[0].Show();
                }
                else if (striker == StrikerType.Pet1)
                {
                    Mng_PlayData.instance.petLastShotUI[1].Show();
                }
                // Runs before AddLastShot for this kill, so it is true only when no player has a
                // last shot yet.
                bool FirstBlood = true;
                for (int i = 0; i < Mng_PlayData.instance.playerDatas.Length; i++)
                {
                    if (Mng_PlayData.instance.playerDatas[i].LastShot > 0)
                    {
                        FirstBlood = false;
                        break;
                    }
                }
                if (FirstBlood)
                {
                    // Invoke finds the method by its name string, so renaming PlayAudioFirstBlood
                    // silently stops the voice.
                    Invoke("PlayAudioFirstBlood", 0.75f);
                }
            }

            // HP is set to 0 before the kill is recorded, so the bar never shows a negative value.
            CurrentHP = 0f;
            Mng_PlayData.instance.AddLastShot(playerIndex, LastShotDam);
            bool CreateRagDoll = false;
            // Only user kills request a ragdoll; Die can still fall back to the animation.
            if (striker == StrikerType.User)
            {
                CreateRagDoll = true;
            }
            Die(CreateRagDoll, targetType);
        }
        else
        {
            DoDamaged();
            // Holds the fraction of HP left, e.g. 150 / 200 = 0.75.
            Prg_Health.Value = CurrentHP / TotalHP;
            HideTimeOfPrgHealth = Mng_Timer.PlayTime + 10f;
            // The coroutine only starts when the bar is hidden, so one loop at a time moves it.
            if (!Prg_Health.gameObject.activeInHierarchy)
            {
                StartCoroutine(ShowHealthInCoroutine());
            }
        }
    }

    private void PlayAudioFirstBlood()
    {
        FrequentFunction.PlayOneShotAudio("Audio/Voice/Play/FirstBlood");
    }

    private IEnumerator ShowHealthInCoroutine()
    {
        Prg_Health.gameObject.SetActive(true);
        while(true)
        {
            if(Prg_Health != null)
            {
                // TransformPoint applies the enemy's scale, so a Big enemy's bar sits 9 units up
                // rather than 3.
                Prg_Health.transform.position = transform.TransformPoint(0, 3f, 0);

                // The bar copies the camera's rotation with roll cleared, so it faces the camera
                // and stays level.
                Vector3 cameraAngles = Camera.main.transform.eulerAngles;
                cameraAngles.z = 0;
                Prg_Health.transform.eulerAngles = cameraAngles;
            }
            else
            {
                // Die destroys the bar, and a destroyed object compares equal to null here, which
                // ends the loop.
                break;
            }
            if (IsDead || HideTimeOfPrgHealth < Mng_Timer.PlayTime)
            {
                Prg_Health.gameObject.SetActive(false);
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    private void Die(bool CreateRagDoll, TargetColliderType targetCollider)
    {
        // The guard makes the enemy count drop only once, even when a bounds exit and a kill
        // happen together.
        if(IsDead)
        {
            return;
        }
        IsDead = true;
        Mng_Spawner.DecreaseCountOfEnemies();

        float WaitingTime = 0f;
        // These are the legacy Component shortcuts; removing them stops physics and hits on the
        // root.
        if(rigidbody != null)
        {
            Destroy(rigidbody);
        }
        if(collider != null)
        {
            Destroy(collider);
        }
        DestroyAllCollider();
        DestroyShadow();
        // The animation path is used when no ragdoll is wanted or when GraphicQuality is 1, and it
        // keeps the body for 5 seconds; the ragdoll path destroys the enemy after a zero wait.
        if (!CreateRagDoll || Setting.GraphicQuality == 1)
        {
            AE.PlayDieAnim();
            WaitingTime = 5f;
        }
        else
        {
            string ObjectName = Mng_Text.CombineString("RagDoll", EnemyType.ToString());
            // For EnemyType 3 this gives "AssetBundle/RagDoll/RagDoll3", with a prefab of the same
            // name.
            string Path = Mng_Text.CombineString("AssetBundle/RagDoll/", ObjectName);
            GameObject ragDollObject = Instantiate(Manager_AssetBundle.instance.GetObject(Path, "Prefabs", ObjectName, typeof(GameObject)), transform.position, transform.rotation) as GameObject;
            RagDoll ragDoll = ragDollObject.GetComponent<RagDoll>();
            // Copies the current animated pose and the knockback onto the ragdoll before its Init
            // runs.
            CopyTransformsRecurse(AE.RootAnimation.transform, ragDoll.RootAnimation);
            ragDoll.Init(targetCollider);
        }

        if (Prg_Health != null)
        {
            Destroy(Prg_Health.gameObject);
        }
        StartCoroutine(DieInCoroutine(WaitingTime));
    }

    private IEnumerator DieInCoroutine(float WaitingTime)
    {
        yield return new WaitForSeconds(WaitingTime);
        Destroy(gameObject);
    }

    /// <summary>
    /// Walks the destination hierarchy and matches each child by name among the source's direct
    /// children; a child subtree with no match keeps its prefab pose.
    /// </summary>
    public void CopyTransformsRecurse(Transform src, GameObject dst)
    {
        dst.transform.position = src.position;
        dst.transform.rotation = src.rotation;
        dst.transform.localScale = src.localScale;
        if (dst.rigidbody)
        {
            dst.rigidbody.velocity = velocitydamage;
        }

        foreach (Transform child in dst.transform)
        {
            Transform curSrc = src.Find(child.name);
            if (curSrc)
            {
                CopyTransformsRecurse(curSrc, child.gameObject);
            }
        }
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so the idle lasts 3 to 9 seconds.
    /// </summary>
    private void DoIdle()
    {
        enemyState = EnemyState.Idle;
        SetNextStateTime(Random.Range(3, 10));
        AE.PlayIdleAnim();
    }

    private void DoWalk()
    {
        enemyState = EnemyState.Moving;
        IsRun = false;
        // The timer is the estimated travel time, so FixedUpdate picks a new action if the walk
        // takes too long.
        SetNextStateTime(GetTimeGoingToTargetPos(TargetPos, MovingSpeed));
        AE.PlayWalkAnim();
    }

    private void DoRun()
    {
        enemyState = EnemyState.Moving;
        IsRun = true;
        // Uses the same 1.5 factor as RunToAhead so the timer matches the real running speed.
        SetNextStateTime(GetTimeGoingToTargetPos(TargetPos, MovingSpeed*1.5f));
        AE.PlayRunAnim();
    }

    private void DoDamaged()
    {
        // Moving enemies keep their walk or run animation when hit.
        if (enemyState != EnemyState.Idle) return;
        AE.PlayDamagedAnim();
    }
}
