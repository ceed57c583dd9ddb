/*
 * Shared movement toolkit for AI characters: yaw-only turning, forward steps scaled by frame time,
 * random destination sampling with raycasts against Ground-tagged colliders, and a state timer
 * measured in Mng_Timer.PlayTime. Subclasses set TargetPos and NextStateTime through these helpers
 * and read them back in their own update loops. Collisions with Enemy or Wall tags stop the
 * rigidbody, and walls also reach the CollisionWithWall hook.
 */
using UnityEngine;

public class AIBase : MonoBehaviour
{
	// 이동 관련
	public float	MovingSpeed;
	public float	TurningSpeed;
	protected Vector3	TargetPos;
	private Vector3		MovingDirection;
	protected bool		IsRun;

	// 행동 변경 타이머 관련
	protected float	NextStateTime;

	// 그림자
	private GameObject	GO_Shadow;

	/// <summary>
	/// Loads the Shadow prefab from the asset bundle and attaches it as a child with zero Y scale,
	/// which flattens it onto the character's footprint. If nothing is produced, GO_Shadow stays
	/// null and DestroyShadow does nothing.
	/// </summary>
	protected void CreateShadow()
	{
		string FileName = "Shadow";
		string path = Mng_Text.CombineString("AssetBundle/PetLegs/", FileName);
		GameObject shadow = Instantiate(Manager_AssetBundle.instance.GetObject(path, "Prefabs", FileName, typeof(GameObject)), transform.position, transform.rotation) as GameObject;
		if (shadow != null)
		{
			shadow.transform.parent = this.transform;
			shadow.transform.localPosition = new Vector3(0.0f, 0.025f, 0.0f);
			shadow.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
			shadow.transform.localRotation = Quaternion.identity;
			GO_Shadow = shadow;
		}
	}
	protected void DestroyShadow()
	{
		if (GO_Shadow != null)
		{
			Destroy(this.GO_Shadow);
		}
	}

	// 타겟에 대한 처리
	protected void LookAtTarget(Vector3 target)
	{	
		// Slerps from the current rotation toward facing the target by Time.deltaTime *
		// TurningSpeed and keeps only the yaw. The target vector is reused to hold the Euler
		// angles.
		target.y = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation((target - transform.position), Vector3.up), Time.deltaTime * TurningSpeed).eulerAngles.y;
		target.x = 0;
		target.z = 0;
		transform.eulerAngles = target;
	}
	/// <summary>
	/// Same as LookAtTarget, but turns twice as fast.
	/// </summary>
	protected void AimAtTarget(Vector3 target)
	{
		target.y = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation((target - transform.position), Vector3.up), Time.deltaTime * TurningSpeed * 2.0f).eulerAngles.y;
		target.x = 0;
		target.z = 0;
		transform.eulerAngles = target;
	}
	
	// 앞으로 걷는다
	protected void WalkToAhead()
	{
		transform.position += transform.forward * MovingSpeed * Time.deltaTime;
	}
	
	// 앞으로 달린다
	protected void RunToAhead(float speedRate)
	{
		transform.position += transform.forward * MovingSpeed * speedRate * Time.deltaTime;
	}
	
	// 특정 랭크전 적들만 ..
	protected Vector3 GetRandomPosInSpecialRankGround(Vector3 TmpTargetPos, float TmpRadius)
	{
		// Moves the center onto the X axis, pushes it 5 to 10 units along
		// Mng_Spawner.MovingDirection, then samples points within TmpRadius of it. A sample is
		// kept only if it lies more than 1 unit from that center and a ray from 50 units above
		// lands on Ground lower than 0.5. After 51 misses the shifted center itself is returned.
		TmpTargetPos.z = 0.0f;
		TmpTargetPos.y = 0.0f;

		if (Mng_Spawner.MovingDirection > 0.0f)
		{
			TmpTargetPos.x += Random.Range(5.0f, 10.0f);
		}
		else
		{
			TmpTargetPos.x -= Random.Range(5.0f, 10.0f);
		}

		Vector3 TmpPos = Vector3.zero;
		int TmpCnt = 0;
		
		while (true)
		{
			TmpPos = TmpTargetPos;
			
			Vector2 TmpRandomCircle = Random.insideUnitCircle;
			TmpRandomCircle *= TmpRadius;
			TmpPos.x += TmpRandomCircle.x;
			TmpPos.z += TmpRandomCircle.y;
			TmpPos.y = 0.0f;
			
			// 해당 위치가 땅위라면..
			RaycastHit TmpHit;
			if (Vector3.Distance(TmpTargetPos, TmpPos) > 1.0f        // 기존 위치와 일정거리 이상 떨어져 있을 것..
			  && Physics.Raycast (TmpPos + Vector3.up * 50.0f, Vector3.down, out TmpHit) == true
			  && TmpHit.collider.gameObject.tag == "Ground")
			{
				if (TmpHit.point.y < 0.5f)
				{
					break;
				}
			}
			
			TmpCnt += 1;
			if (TmpCnt > 50)
			{
				TmpPos = TmpTargetPos;
				break;
			}
		}
		return (TmpPos);
	}

	// 특정 랭크전 적들만 ..
	protected Vector3 GetRandomPosInSpecialRankSky(Vector3 TmpTargetPos, float TmpRadius)
	{
		// Uses the same shifted center as the ground version, but skips the raycast and keeps the
		// character's current height, so the point stays at its altitude.
		TmpTargetPos.z = 0.0f;
		TmpTargetPos.y = 0.0f;
		
		if (Mng_Spawner.MovingDirection > 0.0f)
		{
			TmpTargetPos.x += Random.Range(5.0f, 10.0f);
		}
		else
		{
			TmpTargetPos.x -= Random.Range(5.0f, 10.0f);
		}
		
		Vector3 TmpPos = TmpTargetPos;
		
		Vector2 TmpRandomCircle = Random.insideUnitCircle;
		TmpRandomCircle *= TmpRadius;
		TmpPos.x += TmpRandomCircle.x;
		TmpPos.z += TmpRandomCircle.y;
		TmpPos.y = 0.0f;

		TmpPos.y = transform.position.y;

		return (TmpPos);
	}

	
	/// <summary>
	/// Samples within TmpRadius of the given point using the same distance and ground tests. After
	/// 51 misses it returns the world origin, not the start point.
	/// </summary>
	protected Vector3 GetRandomPosInGround(Vector3 TmpTargetPos, float TmpRadius)
	{
		Vector3 TmpPos = Vector3.zero;
		int TmpCnt = 0;
		
		while (true)
		{
			TmpPos = TmpTargetPos;
			
			Vector2 TmpRandomCircle = Random.insideUnitCircle;
			TmpRandomCircle *= TmpRadius;
			TmpPos.x += TmpRandomCircle.x;
			TmpPos.z += TmpRandomCircle.y;
			TmpPos.y = 0.0f;
			
			// 해당 위치가 땅위라면..
			RaycastHit TmpHit;
			if (Vector3.Distance(TmpTargetPos, TmpPos) > 1.0f        // 기존 위치와 일정거리 이상 떨어져 있을 것..
			    && Physics.Raycast (TmpPos + Vector3.up * 50.0f, Vector3.down, out TmpHit) == true
			    && TmpHit.collider.gameObject.tag == "Ground")
			{
				if (TmpHit.point.y < 0.5f)
				{
					break;
				}
			}
			
			TmpCnt += 1;
			if (TmpCnt > 50)
			{
				TmpPos = Vector3.zero;
				break;
			}
		}
		return (TmpPos);
	}
	
	/// <summary>
	/// Like GetRandomPosInGround, but centered on the world origin and without the 1-unit minimum
	/// distance.
	/// </summary>
	protected Vector3 GetRandomPosInGroundFromCenter(float TmpRadius)
	{
		Vector3 TmpPos = Vector3.zero;
		int TmpCnt = 0;
		
		while (true)
		{
			TmpPos = Vector3.zero;
			
			Vector2 TmpRandomCircle = Random.insideUnitCircle;
			TmpRandomCircle *= TmpRadius;
			TmpPos.x += TmpRandomCircle.x;
			TmpPos.z += TmpRandomCircle.y;
			TmpPos.y = 0.0f;
			
			// 해당 위치가 땅위라면..
			RaycastHit TmpHit;
			if (Physics.Raycast (TmpPos + Vector3.up * 50.0f, Vector3.down, out TmpHit) == true
			    && TmpHit.collider.gameObject.tag == "Ground")
			{
				if (TmpHit.point.y < 0.5f)
				{
					break;
				}
			}
			
			TmpCnt += 1;
			if (TmpCnt > 50)
			{
				TmpPos = Vector3.zero;
				break;
			}
		}
		return (TmpPos);
	}
	
	// 다음 상태로 넘어가기 위한 시간 설정
	protected void SetNextStateTime(float IntervalTime)
	{
		NextStateTime = Mng_Timer.PlayTime + IntervalTime;
	}
	
	// 다음 상태로 넘어가기 위해 필요한 시간 얻기
	protected float GetTimeGoingToTargetPos(Vector3 pos, float speed)
	{
		// Pads the travel time by 25%. For example, 10 units at speed 4 takes 2.5 s and is
		// returned as 3.125 s.
		float duration = Vector3.Distance(transform.position, pos) / speed;
		return (duration * 1.25f);	// 애니메이션 부드럽게 할 수 있도록
	}
	
	// 충돌시 처리
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Enemy")
		{
			BeZeroVelocity();
		}
		if (collision.gameObject.tag == "Wall")
		{
			BeZeroVelocity();
			CollisionWithWall();
		}
	}
	
	/// <summary>
	/// Empty by default. Subclasses override it to react to walls after the velocity has been
	/// cleared.
	/// </summary>
	protected virtual void CollisionWithWall() {}
	
	protected void BeZeroVelocity()
	{
		// Needs a Rigidbody on this object.
		this.rigidbody.velocity = Vector3.zero;
	}
}
