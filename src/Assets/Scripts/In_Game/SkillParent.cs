/*
 * Base for pet skills: Init copies the owner's player index, striker type and points, then calls
 * the InitAbilities hooks that subclasses override. Init(AIPet) calls both hooks, the pet overload
 * first, so a subclass may override either one. Init(int, StrikerType, int) calls only the
 * parameterless hook, so subclasses that override only InitAbilities(AIPet) get no setup through
 * it. GetTargetNearEnemy and GetTargetFarEnemy scan every AIEnemy in the scene for the closest or
 * farthest live one. Subclasses compare SkillFinishTime with Mng_Timer.PlayTime to end themselves.
 */
using UnityEngine;

public class SkillParent : MonoBehaviour
{
	protected int playerIndex;
	protected StrikerType strikerType;
	/// <summary>
	/// Subclasses multiply this to get damage and buff sizes.
	/// </summary>
	protected int TotalPointAbilities;

	/// <summary>
	/// An absolute Mng_Timer.PlayTime value, not a duration.
	/// </summary>
	protected float SkillFinishTime;

	public void Init(AIPet aiPet)
	{
		playerIndex = aiPet.playerIndex;
		strikerType = aiPet.strikerType;
		TotalPointAbilities = aiPet.TotalPointAbilities;

		InitAbilities(aiPet);

		InitAbilities();
	}

	public void Init(int pIndex, StrikerType striker, int totalPointAbilities)
	{
		playerIndex = pIndex;
		strikerType = striker;
		TotalPointAbilities = totalPointAbilities;

		InitAbilities();
	}

	protected virtual void InitAbilities()
	{
	}

	protected virtual void InitAbilities(AIPet aiPet)
	{
	}


	/// <summary>
	/// Does nothing here. Subclasses may override it.
	/// </summary>
	public virtual void SetTargetEnemy(AIEnemy aiEnemy)
	{
	}


	protected AIEnemy GetTargetNearEnemy()
	{
		// Called before every scan, as in the subclasses that scan for enemies directly.
		Mng_Spawner.instance.AutoSpawn();

		AIEnemy nearestEnemy = null;
		AIEnemy[] aiEnemies = FindObjectsOfType(typeof(AIEnemy)) as AIEnemy[];
		if (aiEnemies != null && aiEnemies.Length > 0) {
			// Seeds the search with the first live enemy, so dead ones are never returned. If all
			// are dead or none exist, the result stays null.
			int startIndex = -1;
			for (int i = 0; i < aiEnemies.Length; i++) {
				if (!aiEnemies[i].IsDead) {
					startIndex = i;
					break;
				}
			}
			if (startIndex >= 0) {
				nearestEnemy = aiEnemies[startIndex];
				float nearestDistance = Vector3.Distance(transform.position, nearestEnemy.transform.position);
				for (int i = 0; i < aiEnemies.Length; i++) {
					// The strict comparison keeps the earlier enemy on equal distances.
					if (!aiEnemies[i].IsDead && nearestDistance > Vector3.Distance(transform.position, aiEnemies[i].transform.position)) {
						nearestEnemy = aiEnemies[i];
						nearestDistance = Vector3.Distance(transform.position, aiEnemies[i].transform.position);	
					}
				}
			}
		}
		return nearestEnemy;
	}

	protected AIEnemy GetTargetFarEnemy()
	{
		Mng_Spawner.instance.AutoSpawn();

		AIEnemy farthestEnemy = null;
		AIEnemy[] aiEnemies = FindObjectsOfType(typeof(AIEnemy)) as AIEnemy[];
		if (aiEnemies != null && aiEnemies.Length > 0) {
			int startIndex = -1;
			for (int i = 0; i < aiEnemies.Length; i++) {
				if (!aiEnemies[i].IsDead) {
					startIndex = i;
					break;
				}
			}
			if (startIndex >= 0) {
				farthestEnemy = aiEnemies[startIndex];
				float farthestDistance = Vector3.Distance(transform.position, farthestEnemy.transform.position);
				for (int i = 0; i < aiEnemies.Length; i++) {
					// Mirror of the nearest search: a strictly greater distance replaces the
					// current pick.
					if (!aiEnemies[i].IsDead && farthestDistance < Vector3.Distance(transform.position, aiEnemies[i].transform.position)) {
						farthestEnemy = aiEnemies[i];
						farthestDistance = Vector3.Distance(transform.position, aiEnemies[i].transform.position);	
					}
				}
			}
		}
		return farthestEnemy;
	}
}
