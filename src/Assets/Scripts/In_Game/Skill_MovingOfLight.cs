using UnityEngine;

/// <summary>
/// Speeds up its pet for 13.33 seconds, then subtracts exactly the amounts it added. MovingSpeed
/// rises by 0.5 + 0.005 × points (1.0 at 100 points), SkillAttackSpeed by 30% of the pet's
/// AttackSpeed, and TurningSpeed by 1. MovingOfWind halves both increases and the duration (0.5 and
/// 6.66 seconds).
/// </summary>
public class Skill_MovingOfLight : SkillParent
{
	public SkillType skillType;
	
	private AIPet	aiPet;
	
	private float IncreasingSpeed;
	private float IncreasingAttackSpeed;
	
	protected override void InitAbilities(AIPet pet)
	{
		aiPet = pet;

		float duration = 13.33f;

		// Taken from AttackSpeed at cast time and stored, so the reversal matches even if
		// AttackSpeed changes later.
		IncreasingAttackSpeed = aiPet.AttackSpeed * 0.3f;
		IncreasingSpeed = 0.5f + TotalPointAbilities * 0.005f;
		switch (skillType)
		{
		default:
			break;
		case SkillType.MovingOfWind:
			duration = 6.66f;
			float rate = 0.5f;
			IncreasingAttackSpeed *= rate;
			IncreasingSpeed *= rate;
			break;
		}
		
		aiPet.MovingSpeed += IncreasingSpeed;
		aiPet.SkillAttackSpeed += IncreasingAttackSpeed;
		
		aiPet.TurningSpeed += 1;
	
		SkillFinishTime = Mng_Timer.PlayTime + duration;
	}
	
	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		transform.position = aiPet.transform.position;

		if (Mng_Timer.PlayTime > SkillFinishTime)
		{
			FinishSkill();
		}
	}
	
	private void FinishSkill()
	{
		aiPet.MovingSpeed -= IncreasingSpeed;		
		aiPet.SkillAttackSpeed -= IncreasingAttackSpeed;

		aiPet.TurningSpeed -= 1;
		
		Destroy(gameObject);
	}
}
