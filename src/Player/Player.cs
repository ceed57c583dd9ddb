/*
 * Drives one fighter in a shooting match: the local human (Index 0 and not a bot) or a
 * computer-controlled player. SetData must run before play: it builds weapon stats from
 * AbilityData plus uniform, finger and rune bonuses, sets AI accuracy and timing, gives grenades
 * and a booster by level, and loads sounds and the bullet prefab. CreateCharacter builds the leg
 * and head models and takes the muzzle and booster fire object from them. FixedUpdate runs only in
 * the Play state; it ends reloads and expired boosters, and for AI players picks a live enemy,
 * turns toward it, fires, throws grenades and starts the booster at scheduled times against
 * Mng_Timer.PlayTime.
 */
using UnityEngine;

public class Player : MonoBehaviour 
{
    /// <summary>
    /// Index 0 takes the human branches when IsBot is false and loads the MyBullet prefab; any
    /// other index is automatic.
    /// </summary>
    [HideInInspector]
    public int Index = 0;          // 플레이어 순서 인덱스(플레이어는 0)

    [HideInInspector]
    public bool IsBot = false;

    [HideInInspector]
    public int TrainerType = 0;                     // 0 : 남 1 : 여

    [HideInInspector]
    public Muzzle muzzle = null;        // 총구

    [HideInInspector]
    public WeaponType weaponType;

    [HideInInspector]
    public int PlayerLevel = 0;

    [HideInInspector]
    public float Damage;                // 공격력
    [HideInInspector]
    public float AttackSpeed;           // 공격 속도
    [HideInInspector]
    public float CriticalRate;          // 치명타 확률
    [HideInInspector]
    public float DamageGrenade;         // 알탄 공격력

    [HideInInspector]
    public float AIHitRate;             // 적의 명중률
    [HideInInspector]
    public float AICriticalRate;        // 적의 치명타 확률
    [HideInInspector]
    public float AIDelayTime;           // 적의 공격 딜레이
    [HideInInspector]
    public int AILastShot;
    /// <summary>
    /// PlayTime after which an AI player may fire next; RenewAINextFireTime sets it.
    /// </summary>
    [HideInInspector]
    public float AINextFireTime;
    /// <summary>
    /// Each grenade time fires once and is then moved to 120; after PlayTime passes 120 both
    /// conditions hold again, and only CountGrenade limits further throws.
    /// </summary>
    [HideInInspector]
    public float AINextGrenade0Time;
    [HideInInspector]
    public float AINextGrenade1Time;
    [HideInInspector]
    public float AINextBoosterTime;

    private AIEnemy targetEnemy = null;

    private Weapon_Bullet Pf_Bullet = null;     // 총알 프리팹

    [HideInInspector]
    public PlayerState playerState = PlayerState.Ready;

    public LayerMask layerMask;                 // 적 체크 레이어
    
    [Header("Sending")]
    public float NextReadyTime = 0;             // 다음 공격까지 남은 시간

    public int CountGrenade = 0;                // 알탄 개수
    public int CountBooster = 0;
    /// <summary>
    /// While true, shot damage is doubled and hits create a booster effect, until PlayTime passes
    /// BoosterFinishTime.
    /// </summary>
    public bool OnBooster = false;
    public float BoosterFinishTime = 0;

    public GameObject Pf_Fire = null;

    private AudioSource AS_Weapon;
    private AudioClip[] AC_Weapon;

    private void Awake()
    {
        // The source is added at runtime; panLevel 0 plays weapon sounds without 3D panning.
        AS_Weapon = gameObject.AddComponent("AudioSource") as AudioSource;
        AS_Weapon.panLevel = 0f;
        AS_Weapon.loop = false;
        AS_Weapon.volume = 1f;
        AS_Weapon.playOnAwake = false;
    }

    void Start()
    {
        
    }

    // 총 정보를 설정
    public void SetData(Weapon weapon, Uniform uniform, Finger finger, int Level, float hitRate, float criticalRate, float delayTime, int lastShot, int trainerType, int RuneDamage)
    {
        PlayerLevel = Level;

        TrainerType = trainerType;

        // Counts are reset first so a repeated SetData does not carry over grenades or boosters.
        CountGrenade = 0;
        CountBooster = 0;

        // Level 3 and up gets two grenades timed at random within the first 60 s; level 6 and up
        // also gets one booster within the first 50 s.
        if (PlayerLevel > 2)
        {
            CountGrenade = 2;
            AINextGrenade0Time = Random.Range(0f, 60f);
            AINextGrenade1Time = Random.Range(0f, 60f);
        }

        if (PlayerLevel > 5)
        {
            CountBooster = 1;
            AINextBoosterTime = Random.Range(0f, 50f);
        }



        // Base stats for the weapon type and level are written straight into the ref fields.
        AbilityData.GetWeaponDefaultAbilities(weapon.Type, weapon.Level.get(), ref Damage, ref AttackSpeed, ref CriticalRate);


        float BonusDamage = 0;
        float BonusSpeed = 0;
        float BonusCritical = 0;

        // Bonuses are computed from the base values; rune damage is then added flat, so base 100,
        // bonus 20 and rune 5 give Damage 125.
        AbilityData.GetWeaponBonusAbilities(uniform, finger, Damage, AttackSpeed, CriticalRate, ref BonusDamage, ref BonusSpeed, ref BonusCritical);

        BonusDamage += RuneDamage;  // 룬 추가공격력

        Damage += BonusDamage;
        AttackSpeed += BonusSpeed;
        CriticalRate += BonusCritical;

        AIDelayTime = delayTime;
        AILastShot = lastShot;
        // Every weapon counts as a sniper gun except typeSmallTypeWeapon12, which is an assault
        // rifle.
        weaponType = WeaponType.SniperGun;

        if (weapon.Type == (int)frequent.EquipItemValue.typeSmallTypeWeapon12)
        {
            weaponType = WeaponType.AssaultRifle;
        }

        AIHitRate = hitRate;
        AICriticalRate = criticalRate;


        // AIDelayTime and AttackSpeed must be set before this. A delay of 40 gives a first shot
        // 0.4 to 40 s away, but no sooner than AttackSpeed; a delay of 80 gives 88 to 96 s.
        if (delayTime < 60)
        {
            RenewAINextFireTime(0.01f, 1f);
        }
        else
        {
            RenewAINextFireTime(1.1f, 1.2f);
        }

        playerState = PlayerState.Ready;

        // Two clips, numbered 0 and 1, are loaded from the folder matching the weapon type.
        AC_Weapon = new AudioClip[2];

        for (int i = 0; i < AC_Weapon.Length; i++)
        {
            if (weaponType == WeaponType.AssaultRifle)
            {
                AC_Weapon[i] = Resources.Load(Mng_Text.CombineString("Audio/Weapon/AssaultRifle", i.ToString()), typeof(AudioClip)) as AudioClip;
            }
            else if (weaponType == WeaponType.SniperGun)
            {
                AC_Weapon[i] = Resources.Load(Mng_Text.CombineString("Audio/Weapon/SniperGun", i.ToString()), typeof(AudioClip)) as AudioClip;
            }
        }

        // Grenade damage grows with weapon type; a type not listed keeps the previous
        // DamageGrenade value.
        switch (weapon.Type)
        {
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon1: DamageGrenade = 100f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon2: DamageGrenade = 200f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon3: DamageGrenade = 300f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon4: DamageGrenade = 400f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon5: DamageGrenade = 500f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon6: DamageGrenade = 600f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon7: DamageGrenade = 700f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon8: DamageGrenade = 800f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon9: DamageGrenade = 800f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon10: DamageGrenade = 1000f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon11: DamageGrenade = 1000f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon12: DamageGrenade = 1000f; break;
            case (int)frequent.EquipItemValue.typeSmallTypeWeapon13: DamageGrenade = 1000f; break;
        }


        // Index is read here, so it must be assigned before SetData.
        if (Index != 0)
        {
            Pf_Bullet = Resources.Load("Prefabs/Weapon/Bullet", typeof(Weapon_Bullet)) as Weapon_Bullet;
        }
        else
        {
            Pf_Bullet = Resources.Load("Prefabs/Weapon/MyBullet", typeof(Weapon_Bullet)) as Weapon_Bullet;
        }
    }

    // 캐릭터 만들기
    public void CreateCharacter(int headType, int topPoint, int uniformType, int weaponType, int wristType, int fingerType)
    {
        // If the legs cannot be created, nothing is built and muzzle and Pf_Fire keep their
        // earlier values.
        int Leg_Point = AbilityData.GetCharacterLegType(topPoint);
        
        PetLegs pet = ObjectBuilder.instance.CreateLegs(Leg_Point, uniformType, transform);
        if (pet != null)
        {
            CharacterHead head = ObjectBuilder.instance.CreateCharacterHead(headType, weaponType, wristType, fingerType, pet.Tf_Head.position, pet.Tf_Head.rotation, true);

            //	몸에 캐릭터 머리를 붙인다.
            if (head != null)
            {
                // The muzzle is searched under the head's fight weapon hand; if none is found, AI
                // bullets spawn from this transform.
                muzzle = head.Tf_WeaponHandInFight.GetComponentInChildren<Muzzle>();
                pet.SetHead(head.transform);
                head.PlayFireAnim();

                Pf_Fire = head.Pf_Fire;
            }

            pet.transform.parent = transform;
            pet.transform.localScale = Vector3.one;
        }
    }

    void FixedUpdate()
    {
        // Outside the Play state nothing advances, not even reload or booster expiry.
        if (GameManager.gameState != GameState.Play)
        {
            return;
        }


        // 재장전이 끝나면 공격준비 해제
        if (playerState == PlayerState.Reload && Mng_Timer.PlayTime > NextReadyTime)
        {
            playerState = PlayerState.Ready;
        }

        if (OnBooster && Mng_Timer.PlayTime > BoosterFinishTime)
        {
            if (Pf_Fire != null)
            {
                Pf_Fire.SetActive(false);
            }

            OnBooster = false;
        }

        // The human player stops here; its shots, grenades and boosts come only from outside calls
        // to Fire, ThrowGrenade and StartBooster.
        if (Index == 0 && IsBot == false)
        {
            return;
        }
        



        // 적 위치 찾기.
        FindTargetEnemy();


        // 적 쪽으로 몸돌림.
        LookAtTargetEnemy();


        // 공격중이 아니라면? 딜레이 시간으로 체크해서 공격.
        if (Index != 0 && playerState == PlayerState.Ready)
        {
            if (Mng_Timer.PlayTime > AINextFireTime)
            {
                Fire();        
            }            
        }

        // 알탄?
        if (CountGrenade > 0)
        {
            // The two grenade timers are checked separately, so both can trigger in the same step
            // if both times have passed.
            if (Mng_Timer.PlayTime >= AINextGrenade0Time)
            {
                AINextGrenade0Time = 120;
                ThrowGrenade();
            }

            if (Mng_Timer.PlayTime >= AINextGrenade1Time)
            {
                AINextGrenade1Time = 120;
                ThrowGrenade();
            }
        }

        // StartBooster itself refuses while a booster is already running.
        if (CountBooster > 0 && Mng_Timer.PlayTime >= AINextBoosterTime)
        {
            StartBooster();
        }
    }

    // 주위에 공격 가능한 적이 있으면 공격
    public void Fire()
    {
        if (GameManager.gameState != GameState.Play)
        {
            return;
        }
        FireGun();        
    }
    /// <summary>
    /// Unlike Fire, this checks neither the game state nor whether the player is reloading, so
    /// callers must check those first. Both branches then play a sound, start the reload and
    /// schedule the next AI shot.
    /// </summary>
    public void FireGun()
    {
        bool hitTarget = false;
        Vector3 dest = transform.position;
        float damage = Damage;

        if (OnBooster)
        {
            // For example, 150 damage becomes 300 while the booster is on.
            damage *= 2;
        }

        if (Index == 0 && IsBot == false)
        {
            RaycastHit hit;

            // The human shot is an unlimited ray along the facing direction, filtered by
            // layerMask; only a TargetCollider-tagged hit that has a TargetCollider component
            // deals damage.
            if (Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, layerMask))
            {
                if (hit.collider.gameObject.tag == "TargetCollider")
                {
                    TargetCollider targetCollider = hit.collider.GetComponent<TargetCollider>();
                    if (targetCollider != null)
                    {
                        dest = hit.point;
                        hitTarget = true;
                        Vector3 dir = (hit.point - transform.position).normalized;

                        // 데미지 주기
                        targetCollider.OnDamage(damage, CriticalRate, StrikerType.Player, Index, hit.point, dir);

                        // 타격시 불꽃 효과
                        if (weaponType == WeaponType.SniperGun)
                        {
                            Mng_Effect.instance.CreateSniperHit(hit.point);
                        }
                        else if (weaponType == WeaponType.AssaultRifle)
                        {
                            Mng_Effect.instance.CreateAssaultHit(hit.point);
                        }
                    }
                }
                else if (hit.collider.gameObject.tag == "Ground")
                {
                    // A ground hit only shows an effect; hitTarget stays false, so it counts as a
                    // miss below.
                    Mng_Effect.instance.CreateGroundImpact(hit.point, transform.rotation);
                }
            }
        }
        else
        {
            // 주위에 적이 있는지 체크
            FindTargetEnemy();

            // 매니저에 총알 생성
            if (targetEnemy != null)
            {
                // The hit part stays Normal unless the critical roll succeeds.
                TargetColliderType EnemyParts = TargetColliderType.Normal;

                if (muzzle != null)
                {
                    muzzle.ShowMuzzle();
                }

                // 명중률 계산
                if (Random.Range(0f, 1f) < AIHitRate)
                {
                    hitTarget = true;

                    // 명중시 치명타 계산
                    if (Random.Range(0f, 1f) < AICriticalRate)
                    {
                        int RandPoint = Random.Range(0, 3);
                        switch (RandPoint)
                        {
                            case 0: EnemyParts = TargetColliderType.Jot; break;
                            case 1: EnemyParts = TargetColliderType.Anal; break;
                            case 2:
                                if (Random.Range(0f, 1f) < 0.5f)
                                {
                                    EnemyParts = TargetColliderType.TitLeft;
                                }
                                else
                                {
                                    EnemyParts = TargetColliderType.TitRight;
                                }

                                break;
                        }
                    }

                    dest = targetEnemy.transform.position + Vector3.up;
                }
                else
                {
                    // A miss still spawns a bullet toward the target, but with zero damage.
                    damage = 0;
                }

                Vector3 dir = (targetEnemy.transform.position - transform.position).normalized;

                // The bullet always flies toward the target's position plus up; dest only decides
                // the booster effect.
                Weapon_Bullet bullet = (Weapon_Bullet)Instantiate(Pf_Bullet, muzzle != null ? muzzle.transform.position : transform.position, Quaternion.identity);
                if (bullet != null)
                {
                    bullet.Init(Index, targetEnemy, weaponType, damage, CriticalRate, EnemyParts, targetEnemy.transform.position + Vector3.up, dir);
                }
            }
        }

        if (Setting.OnEffectAudio && AC_Weapon != null && AC_Weapon.Length > 0)
        {
            // One of the two loaded clips is picked at random for each shot.
            AS_Weapon.PlayOneShot(AC_Weapon[Random.Range(0, AC_Weapon.Length)]);
        }

        // dest moves away from this position only on a hit, so the booster effect appears only for
        // hits.
        if (OnBooster && dest != transform.position)
        {
            Mng_Effect.instance.CreateBoosterHit(dest);
        }



        // At PlayTime 12 with AttackSpeed 1.5, the player is ready again after 13.5; the next AI
        // shot is rescheduled at 85 to 115% of the delay.
        NextReadyTime = Mng_Timer.PlayTime + AttackSpeed;
        RenewAINextFireTime(0.85f, 1.15f);
        playerState = PlayerState.Reload;


        // 발사수 체크

        if (hitTarget == false)
        {
            // Only misses are recorded here, always with the Normal part.
            Mng_PlayData.instance.AddFireCount(Index, false, TargetColliderType.Normal);
        }
    }

    public void RenewAINextFireTime(float StartRate, float EndRate)
    {
        // With AIDelayTime 2 and a range of 0.85 to 1.15, the wait is 1.7 to 2.3 s; if AttackSpeed
        // is 2.5, the floor raises it to 2.5.
        float Min = AIDelayTime * Random.Range(StartRate, EndRate);

        if (Min < AttackSpeed)
        {
            Min = AttackSpeed;
        }

        AINextFireTime = Mng_Timer.PlayTime + Min;
    }

    public void ThrowGrenade()
    {
        if (GameManager.gameState != GameState.Play)
        {
            return;
        }

        if (CountGrenade <= 0)
        {
            return;
        }

        Vector3 dest = transform.position;

        if (Index == 0 && IsBot == false)
        {
            RaycastHit hit;
            // This ray has no layer mask or range limit; only target, ground or wall hits give a
            // destination.
            if (Physics.Raycast(transform.position, transform.forward, out hit))
            {
                if (hit.collider.gameObject.tag == "TargetCollider" || hit.collider.gameObject.tag == "Ground" ||
                    hit.collider.gameObject.tag == "Wall")
                {
                    dest = hit.point;
                }
            }
        }
        else
        {
            FindTargetEnemy();

            if (targetEnemy != null)
            {
                dest = targetEnemy.transform.position;
            }
        }

        // With no valid destination no grenade is used, so a failed throw keeps its charge.
        if (dest != transform.position)
        {
            CountGrenade--;
            Mng_Weapon.instance.SpawnGrenade(DamageGrenade, transform, dest, Index);

            FrequentFunction.PlayOneShotAudio("Audio/Weapon/ThrowGrenade");
            // Invoke finds the voice method by its string name, one second after the throw, so
            // renaming that method silently stops the voice.
            Invoke("PlayVoiceThrowGrenade", 1f);
        }
    }

    void PlayVoiceThrowGrenade()
    {
        // The clip path is built from TrainerType and a random variant, 0 or 1.
        FrequentFunction.PlayOneShotAudio("Audio/Voice/ThrowGrenade/" + TrainerType + "/" + Random.Range(0, 2));
    }

    public void StartBooster()
    {
        if (GameManager.gameState != GameState.Play)
        {
            return;
        }

        if (CountBooster <= 0)
        {
            return;
        }

        if (OnBooster)
        {
            return;
        }

        OnBooster = true;
        CountBooster--;
        // A booster lasts 10 s of play time; FixedUpdate turns it off afterwards.
        BoosterFinishTime = Mng_Timer.PlayTime + 10f;

        FrequentFunction.PlayOneShotAudio("Audio/Weapon/Booster");

        if (Pf_Fire != null)
        {
            Pf_Fire.SetActive(true);
        }
    }

    private void FindTargetEnemy()
    {
        // 에너미의 생존 상태 체크
        if (targetEnemy != null && targetEnemy.IsDead == false)
        {
            return;
        }


        // 적이 없다면 새롭게 AutoSpawn 체크
        Mng_Spawner.instance.AutoSpawn();


        // 적 재 검색
        AIEnemy[] Enemys = FindObjectsOfType(typeof(AIEnemy)) as AIEnemy[];
        if (Enemys != null && Enemys.Length > 0)
        {
            // 죽지 않은 적만 검색

            int loopCount = 0;
            int randomPoint = 0;

            // Random picks repeat up to 51 times; if all hit dead enemies, targetEnemy is left
            // unchanged, possibly still the dead enemy.
            while (true)
            {
                randomPoint = Random.Range(0, Enemys.Length);

                if (Enemys[randomPoint].IsDead == false)
                {
                    targetEnemy = Enemys[randomPoint];
                    break;
                }

                loopCount++;
                // 일정횟수 이상 체크하면 탈출!
                if (loopCount > 50)
                {
                    break;
                }
            }
        }
    }

    private void LookAtTargetEnemy()
    {
        if (targetEnemy == null)
        {
            return;
        }

        Vector3 dest = targetEnemy.transform.position + Vector3.up;

        // AI players aim on a level plane at the target's height plus one; the Index 0 bot also
        // tilts toward that point.
        if (Index != 0)
        {
            dest.y = transform.position.y;
        }
        transform.LookAt(dest, Vector3.up);        
    }
}
