using UnityEngine;

public class SkillParent : MonoBehaviour
{
	protected int playerIndex;
	protected StrikerType strikerType;
	protected int TotalPointAbilities;

	protected float SkillFinishTime;

	public void Init(AIPet aiPet)
	{
		playerIndex = aiPet.playerIndex;
		strikerType = aiPet.strikerType;
		TotalPointAbilities = aiPet.TotalPointAbilities;

		InitAbilities(aiPet);

		InitAbilities();
	}

	public void Init(int TmpPlayerIndex, StrikerType TmpStrikerType, int TmpTotalPointAbilities)
	{
		playerIndex = TmpPlayerIndex;
		strikerType = TmpStrikerType;
		TotalPointAbilities = TmpTotalPointAbilities;

		InitAbilities();
	}

	protected virtual void InitAbilities()
	{
	}

	protected virtual void InitAbilities(AIPet aiPet)
	{
	}


	public virtual void SetTargetEnemy(AIEnemy aiEnemy)
	{
	}


	protected AIEnemy GetTargetNearEnemy()
	{
		Mng_Spawner.instance.AutoSpawn();

		AIEnemy tmpAIEnemy = null;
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
				tmpAIEnemy = aiEnemies[startIndex];
				float tmpDistance = Vector3.Distance(transform.position, tmpAIEnemy.transform.position);
				for (int i = 0; i < aiEnemies.Length; i++) {
					if (!aiEnemies[i].IsDead && tmpDistance > Vector3.Distance(transform.position, aiEnemies[i].transform.position)) {
						tmpAIEnemy = aiEnemies[i];
						tmpDistance = Vector3.Distance(transform.position, aiEnemies[i].transform.position);	
					}
				}
			}
		}
		return tmpAIEnemy;
	}

	protected AIEnemy GetTargetFarEnemy()
	{
		Mng_Spawner.instance.AutoSpawn();

		AIEnemy tmpAIEnemy = null;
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
				tmpAIEnemy = aiEnemies[startIndex];
				float tmpDistance = Vector3.Distance(transform.position, tmpAIEnemy.transform.position);
				for (int i = 0; i < aiEnemies.Length; i++) {
					if (!aiEnemies[i].IsDead && tmpDistance < Vector3.Distance(transform.position, aiEnemies[i].transform.position)) {
						tmpAIEnemy = aiEnemies[i];
						tmpDistance = Vector3.Distance(transform.position, aiEnemies[i].transform.position);	
					}
				}
			}
		}
		return tmpAIEnemy;
	}
}
