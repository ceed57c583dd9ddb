/*
 * Drives an animal or bird that either follows a pet with its own playerIndex or wanders the
 * ground at random. Init builds the model and picks a target, then FixedUpdate runs an Idle/Moving
 * state machine timed against Mng_Timer.PlayTime, with DoNextAction choosing each next state.
 * BeStunned pauses the machine until its end time passes, and DoNextAction then resumes it.
 */
using UnityEngine;

public class AIAnimal : AIBase
{
	private AnimationAnimal AA;
	
	public int playerIndex;
	private Transform Tf_Target;

	// 적 AI 상태
	private EnemyState enemyState;

	private bool IsStunned;
	private float StunEndTime;

	void Start()
	{
		CreateShadow();
	}
	
	/// <summary>
	/// The model is parented at zero local offset, so it moves and turns with this object.
	/// ChangeTarget runs before DoNextAction so FixedUpdate already knows whether to follow a pet
	/// or wander.
	/// </summary>
	public void Init(int pIndex, int AnimalType, bool IsBird)
	{
		this.playerIndex = pIndex;

		if (!IsBird)
		{
			AA = ObjectBuilder.instance.CreateAnimal(AnimalType, transform.position, transform.rotation);
		}
		else
		{
			AA = ObjectBuilder.instance.CreateBird(AnimalType, transform.position, transform.rotation);
		}
		AA.transform.parent = transform;
		AA.transform.localPosition = Vector3.zero;
		AA.transform.localRotation = Quaternion.identity;

		ChangeTarget();
		DoNextAction();
	}
	
	/// <summary>
	/// Picks a random pet whose playerIndex matches. The first scan keeps the retry loop from
	/// running when no pet matches. With 4 pets and one match, each try succeeds with chance 1/4.
	/// After 51 misses the previous Tf_Target is kept.
	/// </summary>
	void ChangeTarget()
	{
		AIPet[] pets = FindObjectsOfType(typeof(AIPet)) as AIPet[];
		if (pets != null && pets.Length > 0)
		{
			bool hasOwnPet = false;
			for (int i = 0; i < pets.Length; ++i)
			{
				if (pets[i].playerIndex == playerIndex)
				{
					hasOwnPet = true;
					break;
				}
			}

			if (hasOwnPet)
			{
				int LoopCnt = 0;
				while (true)
				{
					int randomIndex = Random.Range(0, pets.Length);
					if (pets[randomIndex].playerIndex == playerIndex)
					{
						Tf_Target = pets[randomIndex].transform;
						break;
					}
					LoopCnt += 1;
					if (LoopCnt > 50) // 무한루프에 빠지는 것을 방지
					{
						break;
					}
				}
			}
		}
	}
	
	void FixedUpdate()
	{
		// 게임 중이 아닌 경우 return
		if (GameManager.gameState != GameState.Play)
		{
			return;
		}

		if (IsStunned)
		{
			if (Mng_Timer.PlayTime > StunEndTime)
			{
				DoNextAction();
			}	
			return;
		}

		if (Tf_Target != null)
		{
			// While following, Idle ends only when the pet is more than 4 units away, because this
			// branch never checks NextStateTime.
			if (enemyState == EnemyState.Idle)
			{
				if (Vector3.Distance(transform.position, Tf_Target.position) > 4.0f)
				{
					DoRun();
				}
			}
			else if (enemyState == EnemyState.Moving)
			{
				LookAtTarget(Tf_Target.position);
				RunToAhead(1.5f);

				if (Vector3.Distance(transform.position, Tf_Target.position) < 2.0f)
				{
					ChangeTarget();
					DoIdle();
				}
			}
		}
		else
		{
			// 이동 중... 일때
			if (enemyState == EnemyState.Moving)
			{
				LookAtTarget (TargetPos);
				
				if (!IsRun)
				{
					WalkToAhead();
				}
				else
				{
					RunToAhead(1.5f);
				}
				
				// 목표 지점에 도착했으면
				if (Vector3.Distance(transform.position, TargetPos) < 1.0f)
				{
					DoNextAction();
				}
			}

			// 다음 행동 변경 할 때!
			if (Mng_Timer.PlayTime > NextStateTime)
			{
				DoNextAction ();
			}
		}
	}
	
	void DoNextAction()
	{
		// NextState 전에 스턴 상태해제해야 한다.
		IsStunned = false;
		
		BeZeroVelocity();
		
		if (Random.Range(0.0f, 1.0f) <= 0.7f)	// 70% 
		{
			DoIdle();
		}
		else
		{
			TargetPos = GetRandomPosInGround(transform.position, 7.5f);
			if (Random.Range(0.0f, 1.0f) <= 0.25)
			{	// 걷기 25%
				DoWalk();
			}
			else
			{	// 달리기 75%
				DoRun();
			}
		}
	}
	
	void DoIdle()
	{
		enemyState = EnemyState.Idle;
		
		// The int overload excludes the maximum, so idle lasts 3 to 9 whole seconds.
		SetNextStateTime(Random.Range(3, 10));
		AA.PlayIdleAnim();
	}
	void DoWalk()
	{
		enemyState = EnemyState.Moving;
		IsRun = false;
		
		SetNextStateTime(GetTimeGoingToTargetPos(TargetPos, MovingSpeed));
		AA.PlayWalkAnim();
	}
	void DoRun()
	{
		enemyState = EnemyState.Moving;
		IsRun = true;
		
		// The speed matches RunToAhead(1.5f). At MovingSpeed 2 and 6 units away, 6 / 3 = 2 s,
		// which is padded to 2.5 s.
		SetNextStateTime(GetTimeGoingToTargetPos(TargetPos, MovingSpeed * 1.5f));
		AA.PlayRunAnim();
	}
	
	/// <summary>
	/// A later call overwrites StunEndTime, so the stun ends LastTime after the most recent hit.
	/// </summary>
	public void BeStunned(float LastTime)
	{
		IsStunned = true;
		StunEndTime = Mng_Timer.PlayTime + LastTime;

		AA.PlayDieAnim();
	}
}
