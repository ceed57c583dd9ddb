/*
 * Builds a pet from leg and head prefabs, works out its combat stats once in Init, and then runs a
 * per-step state machine in FixedUpdate. The pet moves in turn between Move, Idle and Attack.
 * BeRandomState is the reset point: it chooses the nearest live enemy that the teammate pet is not
 * already chasing, or otherwise idles or wanders. Init must run before the first FixedUpdate,
 * because the update uses the legs, head, arrow and stats that Init sets up. The pet reads its
 * teammate's targetEnemy through MyTeamOtherPet, which FindMyTeamOtherPet fills in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIPet : AIBase
{
	public Transform Tf_Arrow;
	public SpriteText Lbl_Name;
	
	public PetHead petHead;
	public PetLegs petLegs;
	
	//공격력 체크용
	public int TotalPointAbilities;
	
	//-----------------------------------------------------------
	//센서스에서
	//-----------------------------------------------------------
	public float Damage;
	public float AttackSpeed;
	
	private float CriticalRate;
	public float BerserkerDamage;
	public float SleepDamage;
	public float SkillAttackSpeed;
	
	private float PetSize;
	
	public int playerIndex;
	public StrikerType strikerType;
	
	private PetState petState;
	public AIEnemy targetEnemy;
	
	private bool IsFired;
	
	private float DeltaAttackTime;
	
	private bool IsStunned;
	private float StunEndTime;
	
	private SkillType MySkillType;
	private float FireSkillTime;
	
	public AIPet MyTeamOtherPet;

	
	private float HideTimeOfName;
	
	
	void Start()
	{
		CreateShadow();
	}
	
	
	/// <summary>
	/// The uniform and wrist arguments are replaced by the currently selected GameData items
	/// whenever those can be found. Damage, attack speed and critical rate are each scaled by the
	/// pet's condition before the real values are derived.
	/// </summary>
	public void Init(int pIndex, StrikerType striker, Pet pet, Uniform uniform, Wrist wrist, Animal animal,int RuneDamage)
	{	
		DeltaAttackTime = 0;
		PetSize = 1f;
		
		playerIndex = pIndex;
		strikerType = striker;
		
		CreatePet(pet.TypeOfHead, pet.TypeOfLeg.get(), uniform.Type);
		
		AddPetSize(pet.GetRateRuneDamage(), false);
		
		//명찰
		Lbl_Name.Text = Mng_Text.GetPetName(pet.TypeOfHead);
		Lbl_Name.gameObject.SetActive(false);
		
		int Default_Damage = 0;
		int Default_AttackSpeed = 0;
		int Default_CriticalRate = 0;
		
		AbilityData.GetPetDefaultAbilities(pet.TypeOfHead, pet.Level.get(), pet.TypeOfLeg.get()
										   , pet.GrowthRate, pet.RateDamage, pet.RateAttackSpeed, pet.RateCriticalRate
										   , ref Default_Damage, ref Default_AttackSpeed, ref Default_CriticalRate);
		
		int Bonus_Damage = 0;
		int Bonus_AttackSpeed = 0;
		int Bonus_CriticalRate = 0;
		
		if(GameData.GetUniformIndex(GameData.SelectedUniformType) >= 0)
			uniform = GameData.uniforms[GameData.GetUniformIndex(GameData.SelectedUniformType)];
		
		if(GameData.GetWristIndex(GameData.SelectedWristType) >= 0)
			wrist = GameData.wrists[GameData.GetWristIndex(GameData.SelectedWristType)];
		
		AbilityData.GetPetBonusAbilities(uniform, wrist, 
											Default_Damage, Default_AttackSpeed, Default_CriticalRate,
											 ref Bonus_Damage, ref Bonus_AttackSpeed, ref Bonus_CriticalRate);
		
		float PetCondition = 1f;
		// Conditions 0 to 4 map to multipliers from 0.8 to 1.2, and any other value keeps 1. For
		// example, with condition 1 a default damage of 33 becomes CeilToInt(29.7) = 30.
		switch(pet.Condition.get())
		{
		case 0:
			PetCondition = 0.8f;
			break;
		case 1:
			PetCondition = 0.9f;
			break;
		case 2:
			PetCondition = 1f;
			break;
		case 3:
			PetCondition = 1.1f;
			break;
		case 4:
			PetCondition = 1.2f;
			break;
		}
		
		Default_Damage = Mathf.CeilToInt(Default_Damage * PetCondition);
		Bonus_Damage = Mathf.CeilToInt(Bonus_Damage * PetCondition);
		
		Default_AttackSpeed = Mathf.CeilToInt(Default_AttackSpeed * PetCondition);
		Bonus_AttackSpeed = Mathf.CeilToInt(Bonus_AttackSpeed * PetCondition);
		
		Default_CriticalRate = Mathf.CeilToInt(Default_CriticalRate * PetCondition);
		Bonus_CriticalRate = Mathf.CeilToInt(Bonus_CriticalRate * PetCondition);
		
		TotalPointAbilities = Default_Damage + Bonus_Damage + 
							  Default_AttackSpeed + Bonus_AttackSpeed + 
								Default_CriticalRate + Bonus_CriticalRate;
		
		AbilityData.GetPetRealAbilities(Default_Damage + Bonus_Damage,
		                                Default_AttackSpeed + Bonus_AttackSpeed,
										Default_CriticalRate + Bonus_CriticalRate,
										ref Damage, 
										ref AttackSpeed, 
										ref CriticalRate);
		
		Damage += RuneDamage;
		
		if(animal.Type >= 0)
		{
			float MovingSpeedAbility = 0;
		
			float AbilityValue_MovingSpeed = 0f;
			float AbilityValue_LeagueBonusRate = 0f;
			float AbilityValue_GoldBonusRate = 0f;
			
			AbilityData.GetAnimalAbilities(animal.Type, ref AbilityValue_MovingSpeed, ref AbilityValue_LeagueBonusRate, ref AbilityValue_GoldBonusRate);
			MovingSpeedAbility += AbilityValue_MovingSpeed;
		
			this.MovingSpeed += MovingSpeedAbility;
		}
		
		//-----------------------------------------------------------
		//스킬
		//-----------------------------------------------------------
		MySkillType = SkillType.None;
		FireSkillTime = -1f;
		
		// A skill is possible only from level 29. Its fire time is a whole number from 0 to 49 of
		// play time, and -1 means no skill is pending.
		if(pet.Level.get() >= 29)
		{
			MySkillType = (SkillType)pet.Skill.get();
			if(MySkillType != SkillType.None)
			{
				FireSkillTime = Random.Range(0, 50);
			}
		}
		
		
		// The arrow is detached from the pet so the pet's scaling and rotation don't apply to it.
		// FixedUpdate then places it in world space every step.
		Tf_Arrow.parent = null;
		
		PackedSprite Ps = Tf_Arrow.GetComponent<PackedSprite>();
		if(Ps != null)
			Ps.PlayAnim(playerIndex);
		
		BeRandomState();
	}
	
	/// <summary>
	/// If the legs fail to spawn, no head is created either. The head is spawned at the legs' head
	/// socket and then handed to the legs to hold.
	/// </summary>
	void CreatePet(int HeadType, int LegType, int UniformType)
	{
		//다리
		petLegs = ObjectBuilder.instance.CreateLegs(LegType, UniformType, this.transform);
		if(petLegs != null)
		{
			//머리
			petHead = ObjectBuilder.instance.CreatePetHead(HeadType, petLegs.Tf_Head.position, petLegs.Tf_Head.rotation);
			if(petHead != null)
				petLegs.SetHead(petHead.transform);
		}
	}
		
	
	//팀항목인 상대펫 찾기
	public void FindMyTeamOtherPet()
	{
		// Pets with the same playerIndex are teammates. If more than one matches, the last one
		// found is used, and if none matches the field stays unchanged.
		AIPet[] Pets = FindObjectsOfType(typeof(AIPet)) as AIPet[];
		
		for(int i = 0; i < Pets.Length; ++i)
		{
			if(Pets[i] != this && playerIndex == Pets[i].playerIndex)
			{
				MyTeamOtherPet = Pets[i];
			}
		}
	}
	
	
	//1 Frame Update
	void FixedUpdate()
	{
		DeltaAttackTime += Time.deltaTime;
		
		//명찰
		Tf_Arrow.position = transform.TransformPoint(0f, 2.5f, 0f);	
				
		Vector3 cameraAngles = Camera.main.transform.eulerAngles;
		cameraAngles.z = 0f;
		Tf_Arrow.eulerAngles = cameraAngles;
				
		//게임중이 아님.
		if(GameManager.gameState != GameState.Play)
			return;
		
		//실신(만보기에 걸린경우 제외)
		if(this.IsStunned)
		{
			// While the pet is stunned nothing else runs. Once the stun time passes, the pet picks
			// a new state.
			if(Mng_Timer.PlayTime > StunEndTime)
				BeRandomState();
			return;
		}
		
		
		//-----------------------------------------------------------
		//스킬발사
		//-----------------------------------------------------------
		if(FireSkillTime >= 0f && Mng_Timer.PlayTime > FireSkillTime)
		{
			FireSkillTime = -1f;
			
			Mng_Skills.instance.CreateSkill(MySkillType, this);
		}
		
		if(targetEnemy != null)
		{
			if(targetEnemy.IsDead)
			{
				BeRandomState();
			}
			else
			{
				//향하는중
				if(petState == PetState.Move)
				{
					LookAtTarget(targetEnemy.transform.position);
					RunToAhead(1.5f);
					
					// The pet runs until the target is within half of the attack range, but in
					// Idle it only starts running again once the target leaves the full range.
					// This gap keeps it from switching states back and forth at the edge of the
					// range.
					if(CheckTargetInAttackHalfRange())
						DoIdle();
				}
				//대기
				else if(petState == PetState.Idle)
				{
					if(CheckTargetInAttackRange())
					{
						AimAtTarget(targetEnemy.transform.position);
						
						// Attacks are limited by a cooldown: DeltaAttackTime must reach
						// AttackSpeed, and Fire resets it.
						if(DeltaAttackTime >= this.AttackSpeed)
							Attack();
					}
					else
					{
						DoRun();
					}
				}
				//공격중
				else if(petState == PetState.Attack)
				{
					AimAtTarget(targetEnemy.transform.position);
					
					// IsFired makes sure the hit lands only once, when the attack animation first
					// passes a normalized time of 1. Past 1.9 the attack ends and a new target is
					// chosen.
					if(!IsFired && petLegs.GetAnimNormalizedTime() > 1f)
					{
						this.IsFired = true;
						Fire();
					}
					else if(petLegs.GetAnimNormalizedTime() > 1.9f)
					{
						targetEnemy = null;
						BeRandomState();
						
						if(CheckTargetInAttackRange())
							DoIdle();
						else
							DoRun();
					}
				}
			}
		}
		else
		{
			//갱생기능 이동
			if(petState == PetState.Move)
			{
				LookAtTarget(this.TargetPos);
				
				if(IsRun == false)
					WalkToAhead();
				else
					RunToAhead(1.5f);
				
				// Reaching within 1 unit of the wander point, or running past NextStateTime, both
				// lead to a new random state.
				if(Vector3.Distance(transform.position, this.TargetPos) < 1f)
					BeRandomState();
			}
			
			if(Mng_Timer.PlayTime > NextStateTime)
				BeRandomState();
		}
	}
	

	public void BeRandomState()
	{
		IsStunned = false;
		BeZeroVelocity();
		
		targetEnemy = null;
		
		// Spawning happens before the enemy search, so enemies created here can be chosen as
		// targets.
		Mng_Spawner.instance.AutoSpawn();
		
		AIEnemy[] Enemies = FindObjectsOfType(typeof(AIEnemy)) as AIEnemy[];
		
		if(Enemies != null && Enemies.Length > 0)
		{
			int Index = -1;
			
			//발견된 적중에 임의의 적지정.
			for(int i = 0; i < Enemies.Length; ++i)
			{
				if(Enemies[i].IsDead == false)
				{
					Index = i;
					break;
				}
			}
			
			//발견된 적이 없으면 타겟 없음.
			if(Index >= 0)
			{
				targetEnemy = Enemies[Index];
				
				float distance = Vector3.Distance(transform.position, targetEnemy.transform.position);
				
				//적들중 가장 가까운 적을 찾기.
				for(int i = 0; i < Enemies.Length; ++i)
				{
					//현재  targetEneny보다 거리가 가까우며, 다른 팀 메이트가 공격하고 있지 않은 경우 적으로 지정.
					if(Enemies[i].IsDead == false && distance > Vector3.Distance(transform.position, Enemies[i].transform.position))
					{
						bool IsValidEnemy = true;
						
						if(MyTeamOtherPet != null && MyTeamOtherPet.targetEnemy != null
							&& MyTeamOtherPet.targetEnemy == Enemies[i])
						{
							IsValidEnemy = false;
						}
						
						
						if(IsValidEnemy)
						{
							targetEnemy = Enemies[i];
							distance = Vector3.Distance(transform.position, Enemies[i].transform.position);
						}
					}
				}
			}
		}
		
		if(targetEnemy != null)
		{
			DoRun();
		}
		else
		{
			// When there is no target, the pet idles 70% of the time. In the other 30% it picks a
			// point within 7.5 units and walks to it one time in four, or runs there otherwise.
			if(Random.Range(0f, 1f) <= 0.7f)
			{
				DoIdle();
			}
			else
			{
				TargetPos = GetRandomPosInGround(transform.position, 7.5f);
				
				if(Random.Range(0f, 1f) <= 0.25)
					DoWalk();
				else
					DoRun();
			}
		}
	}
	
	private void DoIdle()
	{
		this.petState = PetState.Idle;
		// The integer Random.Range gives a whole number from 3 to 9.
		SetNextStateTime(Random.Range(3, 10));
		
		petHead.PlayIdleAnim();
		petLegs.PlayIdleAnim();
	}
	
	private void DoWalk()
	{
		this.petState = PetState.Move;		
		this.IsRun = false;
		
		SetNextStateTime(GetTimeGoingToTargetPos(TargetPos, MovingSpeed));
		
		petLegs.PlayWalkAnim();
	}
	
	private void DoRun()
	{
		this.petState = PetState.Move;
		this.IsRun = true;
		
		SetNextStateTime(GetTimeGoingToTargetPos(TargetPos, MovingSpeed * 1.5f));
		
		petLegs.PlayRunAnim();
	}
	
	private void Attack()
	{
		this.petState = PetState.Attack;
		this.IsFired = false;	
		
		// Skill attack speed is subtracted, with a floor of 0.1. For example, 1.0 - 0.95 = 0.05,
		// which is raised to 0.1 before being passed to the attack animation.
		float FinalAttackSpeed = AttackSpeed - SkillAttackSpeed;
		if(FinalAttackSpeed < 0.1f)
			FinalAttackSpeed = 0.1f;

		petLegs.PlayAttackAnim(FinalAttackSpeed);
	}
	
	private void Fire()
	{
		// The hit effect appears at a random height between 0.2 and 0.8 above the target. The
		// sound is picked at random from "Audio/Hit0" and "Audio/Hit1".
		Mng_Effect.instance.CreatePetHit(targetEnemy.transform.position + Vector3.up * Random.Range(0.2f, 0.8f));

		targetEnemy.OnDamaged(Damage, BerserkerDamage + SleepDamage, CriticalRate, TargetColliderType.Normal, strikerType, playerIndex, targetEnemy.transform.position + Vector3.up, this.transform.forward);
		
		FrequentFunction.PlayOneShotAudio("Audio/Hit" + Random.Range(0, 2).ToString(), 0.35f);
		
		DeltaAttackTime = 0;
	}
	
	private bool CheckTargetInAttackRange()
	{
		// The comparison is strict, so a target exactly at PetAttackRange counts as out of range.
		return Vector3.Distance(transform.position, targetEnemy.transform.position) < Mng_Spawner.PetAttackRange;
	}
	
	private bool CheckTargetInAttackHalfRange()
	{
		return Vector3.Distance(transform.position, targetEnemy.transform.position) < Mng_Spawner.PetAttackRange * 0.5f;
	}

	
	public void BeStunned(float LastTime, bool DieAnim)
	{
		// If the pet is already stunned, the stun is only extended, never shortened. For example,
		// with a stun ending at 10, a 1-second stun at time 8 would end at 9, so 10 is kept.
		float endTime = Mng_Timer.PlayTime + LastTime;
		
		if(this.IsStunned == false)
		{
			StunEndTime = endTime;
		}
		else
		{
			//프리징시 이전 것보다 길다면 갱신.
			if(StunEndTime < endTime)
				StunEndTime = endTime;
		}
		
		this.IsStunned = true;
		
		if(DieAnim)
		{
			petHead.PlayDamagedAnim();
			petLegs.PlayDieAnim();
		}
	}
	
	
	public void ShowName()
	{
		// Each call pushes the hide time to 2.5 after now. Only one coroutine is started while the
		// label is hidden, so repeated calls just extend how long it stays visible.
		HideTimeOfName = Mng_Timer.PlayTime + 2.5f;
		
		if(!Lbl_Name.gameObject.activeInHierarchy)
			StartCoroutine(ShowNameInCoroutine());
	}
	
	private IEnumerator ShowNameInCoroutine()
	{
		Lbl_Name.gameObject.SetActive(true);
		
		while(true)
		{
			Lbl_Name.transform.position = transform.TransformPoint(0f, 2f, 0f);	
			
			Vector3 cameraAngles = Camera.main.transform.eulerAngles;
			cameraAngles.z = 0f;
			Lbl_Name.transform.eulerAngles = cameraAngles;
			
			if(Mng_Timer.PlayTime > HideTimeOfName)
			{
				Lbl_Name.gameObject.SetActive(false);
				break;
			}
			
			// The label follows the pet at most once per frame, about every 0.01 seconds, until
			// the hide time passes.
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	
	public void ChangeTextureColor(Color color)
	{
		SkinnedMeshRenderer SkinMesh = petHead.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		if(SkinMesh != null)
		{
			SkinMesh.material.color = color;
			
		}
		
		if(petLegs.Mt_Renderer != null)
		{
			petLegs.Mt_Renderer.material.color = color;
		}
	}
	
	public void BeOriginColor()
	{
		SkinnedMeshRenderer SkinMesh = petHead.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		if(SkinMesh != null)
		{
			// The head and legs are both reset to the same fixed grey, not to a colour saved
			// before ChangeTextureColor.
			SkinMesh.material.color = new Color(0.686f, 0.686f, 0.686f, 1);
			
		}
		
		if(petLegs.Mt_Renderer != null)
		{
			petLegs.Mt_Renderer.material.color = new Color(0.686f, 0.686f, 0.686f, 1);
		}
	}
	
	public void AddPetSize(float Size, bool PlayAnim)
	{
		// Sizes add up from the base of 1 set in Init. For example, a rune rate of 0.2 gives a
		// scale of 1.2 on all three axes, either tweened over 1 second or applied at once.
		this.PetSize += Size;
		
		if(PlayAnim)
		{
			iTween.ScaleTo(this.petLegs.gameObject, iTween.Hash("scale", Vector3.one * this.PetSize, "time", 1f, "easeType", iTween.EaseType.linear));
		}
		else
		{
			this.petLegs.transform.localScale = Vector3.one * this.PetSize;
		}
		
	}
}
