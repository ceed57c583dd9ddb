/*
 * Keeps the enemy population topped up during play and supplies random spawn points. Init sets
 * per-match limits from the special rank type, a random travel direction and a clamped enemy type.
 * FixedUpdate then spawns until CurrentCountOfEnemies reaches MaxCountOfEnemies, and
 * DecreaseCountOfEnemies lowers that count so a replacement appears on the next tick. The counts,
 * attack range and MovingDirection are static, so AI code reads them directly.
 */
using UnityEngine;

public enum SpawnType
{
	Normal,
	Bird,
	Ground,
}

public class Mng_Spawner : MonoBehaviour
{
	private static Mng_Spawner s_Instance = null;
	/// <summary>
	/// The instance is found lazily on first access and cleared on quit.
	/// </summary>
	public static Mng_Spawner instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Mng_Spawner)) as Mng_Spawner;
			}
			return s_Instance;
		}
	}

	public AIEnemy		Pf_Enemy;
	public static int	MaxCountOfEnemies;
	public static int	CurrentCountOfEnemies;
	public static float	PetAttackRange;
	public int			EnemyType;
	public SpawnType	spawnType;
	public static float	MovingDirection;

	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	/// <summary>
	/// Defaults are set first, and only the matching special rank case overrides them. Sniper
	/// changes only the count, and Ground changes only the spawn type.
	/// </summary>
	public void Init()
	{
		MaxCountOfEnemies = 6;
		CurrentCountOfEnemies = 0;
		PetAttackRange = 1.6f;
		spawnType = SpawnType.Normal;

		if (GameData.OnRankGame)
		{
			EnemyType = GameData.user.League.Get();
		}
		else
		{
			EnemyType = PlayerPrefs.GetInt("StageIndex", -1);
		}

		switch (GameData.SRankType)
		{
		case SpecialRankType.Speed:
			MaxCountOfEnemies = 1;
			PetAttackRange = 2.4f;
			break;

		case SpecialRankType.Bird:
			spawnType = SpawnType.Bird;
			MaxCountOfEnemies = 8;
			break;

		case SpecialRankType.Big:
			MaxCountOfEnemies = 1;
			PetAttackRange = 4.8f;
			break;

		case SpecialRankType.Sniper:
			MaxCountOfEnemies = 2;
			break;

		case SpecialRankType.Ground:
			spawnType = SpawnType.Ground;
			break;
		}

		// MovingDirection is +1 or -1 with even odds. Side and sky spawns start on the end
		// opposite its sign, at x = -35 or -60 when it is +1.
		if (Random.Range(0.0f, 1.0f) < 0.5f)
		{
			MovingDirection = 1.0f;
		}
		else
		{
			MovingDirection = -1.0f;
		}

		// Clamps the type to the range 0 to max stage - 1. A missing StageIndex preference reads
		// as -1 and becomes 0.
		if (EnemyType < 0)
		{
			EnemyType = 0;
		}
		else if (EnemyType >= VC_Function.GetMaxStage())
		{
			EnemyType = VC_Function.GetMaxStage() - 1;
		}
	}

	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
		{
			return;
		}
		AutoSpawn();
	}
	
	public void AutoSpawn()
	{
		if (CurrentCountOfEnemies < MaxCountOfEnemies)
		{
			// Spawns the whole shortfall in one tick. With a maximum of 6 and 4 alive, two enemies
			// appear.
			int SpawnCnt = MaxCountOfEnemies - CurrentCountOfEnemies;
			for (int i = 0; i < SpawnCnt; ++i)
			{
				switch (spawnType)
				{
				case SpawnType.Normal:
					SpawnEnemy(GetRandomPosInAllGround());
					break;

				case SpawnType.Bird:
					SpawnEnemy(GetRandomPosInSky());
					break;

				case SpawnType.Ground:
					SpawnEnemy(GetRandomPosSide());
					break;
				}
			}
		}
	}

	public void SpawnEnemy(Vector3 SpawnPos)
	{
		// The count is raised before instantiating, so it grows even when the result is not an
		// AIEnemy.
		CurrentCountOfEnemies += 1;

		AIEnemy MyEnemy = Instantiate(Pf_Enemy, SpawnPos, Quaternion.identity) as AIEnemy;
		if (MyEnemy != null)
		{
			int myEnemyType = 0;
			if (GameData.OnRankGame)
			{
				// In rank games the type is drawn from 0 to EnemyType inclusive, because the int
				// overload excludes the upper bound.
				myEnemyType = Random.Range(0, EnemyType + 1);
			}
			else
			{
				if (EnemyType < VC_Function.GetMaxStage())
				{
					myEnemyType = EnemyType;
				}
				else
				{
					myEnemyType = Random.Range(0, VC_Function.GetMaxStage());
				}
			}
			MyEnemy.Init(myEnemyType);
		}
	}

	/// <summary>
	/// Samples within 15 units of the origin until a downward ray from 50 units up hits Ground,
	/// with no height limit. After 51 misses it returns the origin.
	/// </summary>
	public static Vector3 GetRandomPosInAllGround()
	{
		Vector3 TmpPos = Vector3.zero;
		int LoopCnt = 0;
		while (true)
		{
			Vector2 TmpRandomCircle = Random.insideUnitCircle;
			TmpRandomCircle *= 15.0f;
			TmpPos.x = TmpRandomCircle.x;
			TmpPos.z = TmpRandomCircle.y;
			TmpPos.y = 0.0f;

			// 해당 위치가 땅위라면..
			RaycastHit TmpHit;
			if (Physics.Raycast(TmpPos + Vector3.up * 50.0f, Vector3.down, out TmpHit) == true
			    && TmpHit.collider.gameObject.tag == "Ground")
			{
				break;
			}

			LoopCnt += 1;
			if (LoopCnt > 50)
			{
				TmpPos = Vector3.zero;
				break;
			}
		}
		return (TmpPos);
	}

	/// <summary>
	/// Samples a 15-unit circle but accepts only points within Distance of CenterPos, so a Distance
	/// above 15 adds nothing. It falls back to CenterPos after 51 tries.
	/// </summary>
	public static Vector3 GetRandomPosNearBy(Vector3 CenterPos, float Distance)
	{
		Vector3 TmpPos = CenterPos;
		int LoopCnt = 0;
		while (true)
		{
			LoopCnt += 1;

			Vector2 TmpRandomCircle = Random.insideUnitCircle;
			TmpRandomCircle *= 15.0f;
			TmpPos.x = CenterPos.x + TmpRandomCircle.x;
			TmpPos.z = CenterPos.z + TmpRandomCircle.y;
			TmpPos.y = 0.0f;


			RaycastHit TmpHit;
			if (Physics.Raycast(TmpPos + Vector3.up * 50.0f, Vector3.down, out TmpHit) == true
			    && TmpHit.collider.gameObject.tag == "Ground"
			    && Vector3.Distance(TmpPos, CenterPos) <= Distance)
			{
				break;
			}

			if (LoopCnt > 50)
			{
				TmpPos = CenterPos;
				break;
			}
		}
		return (TmpPos);
	}

	/// <summary>
	/// Samples within 5 units of x = -35 or 35, on the side opposite MovingDirection's sign, and
	/// keeps points where Ground lies at height 0.1 or lower. After 51 tries it returns the bare
	/// side point.
	/// </summary>
	public static Vector3 GetRandomPosSide()
	{
		Vector3 TmpPos = Vector3.zero;
		int TmpCnt = 0;
		while (true)
		{
			TmpCnt += 1;

			if (MovingDirection > 0.0f)
			{
				TmpPos = new Vector3(-35.0f, 0.0f, 0.0f);
			}
			else
			{
				TmpPos = new Vector3(35.0f, 0.0f, 0.0f);
			}

			Vector2 TmpRandomCircle = Random.insideUnitCircle;
			TmpRandomCircle *= 5.0f;
			TmpPos.x += TmpRandomCircle.x;
			TmpPos.z += TmpRandomCircle.y;
			TmpPos.y = 0.0f;

			// 해당 위치가 땅위라면..
			RaycastHit TmpHit;
			if (Physics.Raycast(TmpPos + Vector3.up * 50.0f, Vector3.down, out TmpHit) == true
			    && TmpHit.collider.gameObject.tag == "Ground")
			{
				if (TmpHit.point.y <= 0.1f)
				{
					break;
				}
			}
			if (TmpCnt > 50)
			{
				if (MovingDirection > 0.0f)
				{
					TmpPos = new Vector3(-35.0f, 0.0f, 0.0f);
				}
				else
				{
					TmpPos = new Vector3(35.0f, 0.0f, 0.0f);
				}
				break;
			}
		}
		return (TmpPos);
	}

	/// <summary>
	/// Samples within 10 units of x = -60 or 60 and retries only while the ray lands on an Enemy
	/// collider, so a miss counts as free. The result is lifted to a random height of 10 to 15.
	/// </summary>
	public static Vector3 GetRandomPosInSky()
	{
		Vector3 TmpPos = Vector3.zero;
		bool TmpCollid = false;
		while (true)
		{
			TmpCollid = false;
			if (MovingDirection > 0.0f)
			{
				TmpPos = new Vector3(-60.0f, 0.0f, 0.0f);
			}
			else
			{
				TmpPos = new Vector3(60.0f, 0.0f, 0.0f);
			}
			Vector2 TmpRandomCircle = Random.insideUnitCircle;
			TmpRandomCircle *= 10.0f;
			TmpPos.x += TmpRandomCircle.x;
			TmpPos.z += TmpRandomCircle.y;
			TmpPos.y = 0.0f;

			RaycastHit TmpHit;
			if (Physics.Raycast(TmpPos + Vector3.up * 50.0f, Vector3.down, out TmpHit) == true
			    && TmpHit.collider.gameObject.tag == "Enemy")
			{
				TmpCollid = true;
			}

			if (!TmpCollid)
			{
				break;
			}
		}
		TmpPos.y = Random.Range(10.0f, 15.0f);

		return (TmpPos);
	}

	public static void DecreaseCountOfEnemies()
	{
		CurrentCountOfEnemies -= 1;
		if (CurrentCountOfEnemies < 0)
		{
			CurrentCountOfEnemies = 0;
		}
	}
}
