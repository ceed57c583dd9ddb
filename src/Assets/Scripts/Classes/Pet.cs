/*
 * Holds a pet's stats and splits its ability rates so that damage, attack speed and critical rate
 * sum to 1. Any rune bonus is stored as extra damage above that total. GetRateRuneDamage recovers
 * the bonus from how far the sum exceeds 1, so changing RateDamage directly also shifts it.
 */
using System;

public class Pet
{
    //
    // field(100)
    //
    public string Code = null;
    public int TypeOfHead = 0;
    public SInt TypeOfLeg = new SInt();
    public float GrowthRate = 0;
    public SInt Level = new SInt();
    public SInt Skill = new SInt();
    public int LevelUp = 0;
    public SInt PurchaseSkillCount = new SInt();		// 추가 스킬 구입 횟수
    public SInt Condition = new SInt();					// 0: 별로임... 5: 짱쎔
    public SInt EatRune = new SInt();	                // 룬을 거의 먹인 횟수, 0: 아직 먹인적 없음
    
    public float RateDamage = 0;
    public float RateAttackSpeed = 0;
    public float RateCriticalRate = 0;

    //
    // constructor(10)
    //
    public Pet()
    {
    }

    /// <summary>
    /// Copies each SInt field's value into this pet's own SInt instances, so later Set calls on the
    /// copy leave the source unchanged.
    /// </summary>
    public Pet(Pet pet)
    {
        Code = pet.Code;
        TypeOfHead = pet.TypeOfHead;
        TypeOfLeg.Set(pet.TypeOfLeg.Get());
        GrowthRate = pet.GrowthRate;
        Level.Set(pet.Level.Get());
        Skill.Set(pet.Skill.Get());
        PurchaseSkillCount.Set(pet.PurchaseSkillCount.Get());
        Condition.Set(pet.Condition.Get());
        EatRune.Set(pet.EatRune.Get());
        LevelUp = pet.LevelUp;

        RateDamage = pet.RateDamage;
        RateAttackSpeed = pet.RateAttackSpeed;
        RateCriticalRate = pet.RateCriticalRate;
    }

    public Pet(string code, int typeOfHead, float growthRate)
    {
        Code = code;
        TypeOfHead = typeOfHead;
        GrowthRate = growthRate;
    }

    //
    // public method(100)
    //
    public void InitAbilitiesRate(bool Init)
    {
        // When Init is false, the rune bonus is read before the rates are rerolled and added back
        // after, so a reroll keeps it; for example, a 0.1 bonus over a new 0.45/0.3/0.25 split
        // gives RateDamage 0.55.
        float runeDamageRate = 0.0f;
        if (Init == true)
        {
            EatRune.Set(0);
            GrowthRate = FrequentFunction.GetRandomValue(0.0f, 1.0f);
        }
        else
        {
            runeDamageRate = GetRateRuneDamage();
        }
        RateDamage = FrequentFunction.GetRandomValue(0.4f, 0.5f);
        RateAttackSpeed = FrequentFunction.GetRandomValue(0.0f, 1.0f - RateDamage);

        // Critical rate takes the remainder, so the three rates sum to 1 before the rune bonus is
        // added.
        RateCriticalRate = (1.0f - (RateDamage + RateAttackSpeed));
        RateDamage += runeDamageRate;
        Condition.Set(FrequentFunction.GetRandomValue(0, 5));
    }

    public float GetRateRuneDamage()
    {
        float runeDamageRate = (RateDamage + RateAttackSpeed + RateCriticalRate) - 1.0f;

        // An excess smaller than 0.005 or below zero counts as no bonus, which absorbs float
        // rounding in the rate sum.
        if (Math.Abs(runeDamageRate) < 0.005f || runeDamageRate < 0.0f)
        {
            runeDamageRate = 0.0f;
        }
        return runeDamageRate;
    }

    public void AddRateRuneDamage(float rate)
    {
        RateDamage += rate;
    }

    public void RemoveRateRuneDamage()
    {
        RateDamage -= GetRateRuneDamage();
    }
}
