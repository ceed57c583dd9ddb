/*
 * Adds 4 × the pet's points to its BerserkerDamage and grows the pet for 20 seconds (Berserker) or
 * 10 seconds (DragonTendon), then removes exactly what it added. Any other skillType leaves the
 * duration at 0, so the skill ends on the first Play tick after PlayTime advances. The effect
 * object follows the pet's position and scale.
 */
using UnityEngine;

public class Skill_Berserker : SkillParent
{
	public SkillType skillType;
	
	private AIPet	aiPet;
	
	private float IncreasingDamage;
	
	protected override void InitAbilities(AIPet pet)
	{
		aiPet = pet;
		
		// Stored so FinishSkill subtracts the same amount: 100 points adds 400.
		IncreasingDamage = TotalPointAbilities * 4;
		aiPet.BerserkerDamage += IncreasingDamage;
		
		aiPet.AddPetSize(1.0f, true);
		
		// destory skill
		float duration = 0;
		switch (skillType)
		{
		case SkillType.Berserker:
			duration = 20;
			break;
		case SkillType.DragonTendon:
			duration = 10;
			break;
		}
		SkillFinishTime = Mng_Timer.PlayTime + duration;
	}
	
	void FixedUpdate()
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		transform.position = aiPet.transform.position;
		transform.localScale = aiPet.transform.localScale;
		
		if (Mng_Timer.PlayTime > SkillFinishTime)
		{
			FinishSkill();
		}
	}
	
	private void FinishSkill()
	{
		aiPet.BerserkerDamage -= IncreasingDamage;
		aiPet.AddPetSize(-1.0f, true);
		Destroy(gameObject);
	}
}
