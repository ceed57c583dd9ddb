/*
 * Static lookup tables and formulas that turn weapon, gear, pet and rune type codes plus levels
 * into combat numbers, returned or written through ref parameters with no state kept between
 * calls. For weapons, GetWeaponDefaultAbilities builds base stats and GetWeaponBonusAbilities
 * scales them by the fractions from GetUniformAbilities and GetFingerAbilities. For pets,
 * GetPetClass feeds GetPetDefaultGrowthRate and GetTotalAbilities, GetPetDefaultAbilities splits
 * that total into integer points, GetPetBonusAbilities adds uniform and wrist fractions, and
 * GetPetRealAbilities converts points to real stats. Rune and composition helpers read their caps
 * from VC_Function.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but declares no fields; every member is static, so callers use it
/// without an instance.
/// </summary>
public class AbilityData : MonoBehaviour {

	//각 속성의 기본 능력치를 계산할 떄 사용함, 각 속석에 따라서 공격력 증가율, 공격속도 감소율, 치명타율 증가율은 다 달라야 함.
	//아래 속성 및 레벨별로 배정된 능력치는 Excell 파일에 기록되어 있음
	public static void GetWeaponDefaultAbilities(int Type, int Level, ref float Damage, ref float AttackSpeed, ref float CriticalRate)
	{
		// Stays 0 when Type matches no case, so an unknown Type gets no damage growth and keeps
		// whatever Damage, AttackSpeed and CriticalRate the caller passed in.
		float	GrowthRateByType=0.0f;
	
		// Cases 0-5 rise in steps of 80 damage and 0.2 growth; cases 6-12 form a separate table
		// with much higher base damage.
		switch(Type)
		{
		
		case 0://Wooden Sword
			Damage = 80.0f;
			AttackSpeed = 3.5f;
			CriticalRate = 0.05f;
			GrowthRateByType = 1.0f;
			break;
		case 1://Steel Sword
			Damage = 160.0f;
			AttackSpeed = 3.3f;
			CriticalRate = 0.075f;
			GrowthRateByType = 1.2f;
			break;
		case 2://Shining Sword
			Damage = 240.0f;
			AttackSpeed = 3.1f;
			CriticalRate = 0.1f;
			GrowthRateByType = 1.4f;
			break;
		case 3://Galixi Sword
			Damage = 320.0f;
			AttackSpeed = 2.9f;
			CriticalRate = 0.125f;
			GrowthRateByType = 1.6f;
			break;
		case 4://Aagon Sword
			Damage = 400.0f;
			AttackSpeed = 2.8f;
			CriticalRate = 0.15f;
			GrowthRateByType = 1.8f;
			break;
		case 5://Arcan Sword
			Damage = 480.0f;
			AttackSpeed = 2.5f;
			CriticalRate = 0.25f;
			GrowthRateByType = 2.0f;
			break;
		
		//-- 아레나 무기 (세트당 2개의 무기) --/
		case 6://대검
			Damage = 960.0f;
			AttackSpeed = 5.5f;
			CriticalRate = 0.25f;
			GrowthRateByType = 4.0f;
			break;
		case 7://천룡검
			Damage = 600.0f;
			AttackSpeed = 2.5f;
			CriticalRate = 0.25f;
			GrowthRateByType = 2.4f;
			break;
		case 8://파사검
			Damage = 1200.0f;
			AttackSpeed = 5.5f;
			CriticalRate = 0.25f;
			GrowthRateByType = 4.8f;
			break;
		case 9://귀검
			Damage = 700.0f;
			AttackSpeed = 2.5f;
			CriticalRate = 0.25f;
			GrowthRateByType = 2.6f;
			break;
		case 10://광마검
			Damage = 1400.0f;
			AttackSpeed = 5.5f;
			CriticalRate = 0.25f;
			GrowthRateByType = 5.2f;
			break;
		case 11://무쌍창
			Damage = 800.0f;
			AttackSpeed = 2.5f;
			CriticalRate = 0.25f;
			GrowthRateByType = 2.8f;
			break;
		case 12://패천창
			Damage = 1600.0f;
			AttackSpeed = 5.5f;
			CriticalRate = 0.25f;
			GrowthRateByType = 5.6f;
			break;
		
		}
		
		float	DamageLevelRate = 0.0f;
		float	AttackSpeedLevelRate = 0.0f;
		float	CriticalRateLevelRate = 0.0f;
		
		// Per-level damage step scales with the weapon's growth rate, e.g. Type 0 gives 15 and
		// Type 5 gives 30.
		DamageLevelRate = 15.0f * GrowthRateByType;
		AttackSpeedLevelRate = -0.025f;
		CriticalRateLevelRate = 0.02f;
		
		// Each level i adds a step that is 10% larger than the first per level, so total gain is
		// DamageLevelRate * (Level + 0.05 * Level * (Level - 1)). Example Type 0, Level 3: 80 + 15
		// + 16.5 + 18 = 129.5. Level 0 or below skips the loop and leaves the base damage.
		for (int i=0; i<Level; i++) {
			Damage = Damage + DamageLevelRate*(1.0f + 0.1f * i);
		}
		
		// Attack speed and critical rate change linearly with no clamp. Example Type 0, Level 3:
		// AttackSpeed 3.5 - 0.075 = 3.425, CriticalRate 0.05 + 0.06 = 0.11.
		AttackSpeed = AttackSpeed + Level * AttackSpeedLevelRate;
		CriticalRate = CriticalRate + Level * CriticalRateLevelRate;
	}
	
	//무기에 장착된 옷과 반지의 추가능력치 계산
	public static void GetWeaponBonusAbilities(Uniform uniform, Finger finger, float Default_Damage, float Default_AttackSpeed, float Default_CriticalRate, ref float BonusDamage, ref float BonusAttackSpeed, ref float BonusCriticalRate)
	{
		// Zero defaults mean a null uniform contributes nothing to the sums below.
		float	Uni_Damage=0.0f;
		float	Uni_AttackSpeed=0.0f;
		float	Uni_CriticalRate=0.0f;
		
		if(uniform != null)
			GetUniformAbilities(uniform.Type, ref Uni_Damage, ref Uni_AttackSpeed, ref Uni_CriticalRate);
		
		float	Fin_Damage=0.0f;
		float	Fin_AttackSpeed=0.0f;
		float	Fin_CriticalRate=0.0f;

		// The finger's Level is cast to int before the lookup, so any fractional part is dropped.
		if(finger != null)
			GetFingerAbilities(finger.Type, (int)finger.Level, ref Fin_Damage,ref Fin_AttackSpeed,ref Fin_CriticalRate);
		
		// Bonuses are the default stat times the summed fractions. Example: Default_Damage 129.5,
		// uniform Type 1 (0.03) and finger Type 0 at Level 2 (0.06) give 129.5 * 0.09 = 11.655.
		BonusDamage = Default_Damage * (Uni_Damage + Fin_Damage);
		// Negated, so a positive attack-speed fraction lowers the value. Example: Default 3.425
		// with a 0.05 fraction gives -0.17125.
		BonusAttackSpeed = -Default_AttackSpeed * (Uni_AttackSpeed + Fin_AttackSpeed);
		BonusCriticalRate = Default_CriticalRate * (Uni_CriticalRate + Fin_CriticalRate);
	}
	
	//장비류의 추가 능력치 계산 (손목에 착용한 '금목걸이' 착용으로 인한 추가 능력치 계산)
	public static void GetWristAbilities(int Type, int Level, ref float Damage, ref float AttackSpeed, ref float CriticalRate)
	{
		// Outputs are reset first, so at most one of the three is nonzero on return, and an
		// unknown Type returns all zeros.
		Damage = 0.0f;
		AttackSpeed = 0.0f;
		CriticalRate = 0.0f;
		
		// Types cycle damage, attack speed, critical rate in groups of three; Type % 3 picks the
		// stat and Type / 3 picks the tier 0.05, 0.075, 0.1 or 0.125.
		switch(Type)
		{
		case 0:
			Damage = 0.05f;			break;
		case 1:
			AttackSpeed = 0.05f;	break;
		case 2:
			CriticalRate = 0.05f;	break;
		case 3:
			Damage = 0.075f;		break;
		case 4:
			AttackSpeed = 0.075f;	break;
		case 5:
			CriticalRate = 0.075f;	break;
		case 6:
			Damage = 0.1f;			break;
		case 7:
			AttackSpeed = 0.1f;		break;
		case 8:
			CriticalRate = 0.1f;	break;
		case 9:
			Damage = 0.125f;		break;
		case 10:
			AttackSpeed = 0.125f;	break;
		case 11:
			CriticalRate = 0.125f;	break;
		}
		
		float	Rate = 0.005f;
		
		// Level adds 0.005 per level only to the stat the Type selected; zero stats stay zero.
		// Example Type 4, Level 6: AttackSpeed 0.075 + 0.03 = 0.105.
		if(Damage > 0.0f)
			Damage = Damage + Level * Rate;
		
		if(AttackSpeed > 0.0f)
			AttackSpeed = AttackSpeed + Level * Rate;
		
		if(CriticalRate > 0.0f)
			CriticalRate = CriticalRate + Level * Rate;
	}
	
	//장비류에 따른 추가 능력치 계산 (손가락에 착용한 '푸른반지' 착용으로 인한 추가 능력치 계산)
	public static void GetFingerAbilities(int Type, int Level, ref float Damage, ref float AttackSpeed, ref float CriticalRate)
	{
		// Uses the same table and per-level rule as GetWristAbilities; for example, Type 6 at
		// Level 4 gives Damage 0.1 + 0.02 = 0.12.
		Damage = 0.0f;
		AttackSpeed = 0.0f;
		CriticalRate = 0.0f;
		
		switch(Type)
		{
		case 0:
			Damage = 0.05f;			break;
		case 1:
			AttackSpeed = 0.05f;	break;
		case 2:
			CriticalRate = 0.05f;	break;
		case 3:
			Damage = 0.075f;		break;
		case 4:
			AttackSpeed = 0.075f;	break;
		case 5:
			CriticalRate = 0.075f;	break;
		case 6:
			Damage = 0.1f;			break;
		case 7:
			AttackSpeed = 0.1f;		break;
		case 8:
			CriticalRate = 0.1f;	break;
		case 9:
			Damage = 0.125f;		break;
		case 10:
			AttackSpeed = 0.125f;	break;
		case 11:
			CriticalRate = 0.125f;	break;
		}
		
		float	Rate = 0.005f;
		
		if(Damage > 0.0f)
			Damage = Damage + Level * Rate;
		
		if(AttackSpeed > 0.0f)
			AttackSpeed = AttackSpeed + Level * Rate;
		
		if(CriticalRate > 0.0f)
			CriticalRate = CriticalRate + Level * Rate;
	}
	
	//의복류에 따른 추가 능력치 계산 (상의에 착용한 '블루셔츠' 착용으로 인한 추가 능력치 계산)
	public static void GetUniformAbilities(int Type, ref float Damage, ref float AttackSpeed, ref float CriticalRate)
	{
		// Reset so that Type 0 or any Type outside 1-9 returns all zeros.
		Damage = 0.0f;
		AttackSpeed = 0.0f;
		CriticalRate = 0.0f;
		
		// (Type - 1) % 3 picks the stat and (Type - 1) / 3 the tier 0.03, 0.06 or 0.1; unlike
		// wrist and finger items there is no level scaling.
		switch(Type)
		{
		case 1:
			Damage = 0.03f;			break;
		case 2:
			AttackSpeed = 0.03f;	break;
		case 3:
			CriticalRate = 0.03f;	break;
		case 4:
			Damage = 0.06f;			break;
		case 5:
			AttackSpeed = 0.06f;	break;
		case 6:
			CriticalRate = 0.06f;	break;
		case 7:
			Damage = 0.1f;			break;
		case 8:
			AttackSpeed = 0.1f;		break;
		case 9:
			CriticalRate = 0.1f;	break;
		}
	}

    //동물류의 추가 능력치 계산
	public static void GetAnimalAbilities(int Type, ref float MovingSpeed, ref float LeagueBonusRate, ref float GoldBonusRate)
	{
		// Outputs are not reset, so an unknown Type leaves the caller's values. Each known Type t
		// gives MovingSpeed 0.03 * (t + 1), LeagueBonusRate 0.02 * (t + 1) and GoldBonusRate 0.04
		// * (t + 1), e.g. Type 9 gives 0.3, 0.2, 0.4.
		switch(Type)
		{
		case 0:// 개구리
			MovingSpeed = 0.03f;
			LeagueBonusRate = 0.02f;
			GoldBonusRate = 0.04f;
			break;
		case 1://앵무새
			MovingSpeed = 0.06f;
			LeagueBonusRate = 0.04f;
			GoldBonusRate = 0.08f;
			break;
		case 2://고슴도치
			MovingSpeed = 0.09f;
			LeagueBonusRate = 0.06f;
			GoldBonusRate = 0.12f;
			break;
		case 3://진드기
			MovingSpeed = 0.12f;
			LeagueBonusRate = 0.08f;
			GoldBonusRate = 0.16f;
			break;
		case 4://새
			MovingSpeed = 0.15f;
			LeagueBonusRate = 0.1f;
			GoldBonusRate = 0.2f;
			break;
		case 5://아기사슴
			MovingSpeed = 0.18f;
			LeagueBonusRate = 0.12f;
			GoldBonusRate = 0.24f;
			break;
		case 6://박쥐
			MovingSpeed = 0.21f;
			LeagueBonusRate = 0.14f;
			GoldBonusRate = 0.28f;
			break;
		case 7://개
			MovingSpeed = 0.24f;
			LeagueBonusRate = 0.16f;
			GoldBonusRate = 0.32f;
			break;
		case 8://늑대
			MovingSpeed = 0.27f;
			LeagueBonusRate = 0.18f;
			GoldBonusRate = 0.36f;
			break;
		case 9://여우
			MovingSpeed = 0.3f;
			LeagueBonusRate = 0.2f;
			GoldBonusRate = 0.4f;
			break;
		}
	}
	
	//새류 추가 능력치 계산 (박쥐외 나머지 동물의 슬롯에 하나씩 장착가능, 합당한 레벨의 동물이 착용할 수 있다. 생산비용은 Default동물의 1개당 레벨을 기준)
	public static void GetBirdAbilities(int Type, ref float LeagueBonusRate)
	{
		// No reset either: an unknown Type leaves LeagueBonusRate as passed. Rates rise by 0.01 up
		// to Type 3, then by 0.02.
		switch(Type)
		{
		case 0://검은 새
			LeagueBonusRate = 0.01f;
			break;
		case 1://원숭이
			LeagueBonusRate = 0.02f;
			break;
		case 2://곰 
			LeagueBonusRate = 0.03f;
			break;
		case 3://잘생긴 원숭이
			LeagueBonusRate = 0.04f;
			break;
		case 4://솜털악어 
			LeagueBonusRate = 0.06f;
			break;
		case 5://멋있는 잉꼬   
			LeagueBonusRate = 0.08f;
			break;
		case 6://불새   
			LeagueBonusRate = 0.1f;
			break;
		case 7://황금 원숭이
			LeagueBonusRate = 0.12f;
			break;
		}
	}
	
	public static int GetPetClass(int petType)
	{
		// Types not listed fall back to class 0. Classes 0-5 and 7 are spread over types 0-151,
		// class 6 appears only for types 152-161 and class 8 only for 162-164.
		int petClass = 0;
		
		switch(petType)
		{
		case 0://Slime
			petClass = 0;
			break;
		case 1://Buffalo
			petClass = 3;
			break;
		case 2://ChairMan
			petClass = 0;
			break;
		case 3://Arcast
			petClass = 4;
			break;
		case 4://Clune
			petClass = 5;
			break;
		case 5://BanaBanagi
			petClass = 0;
			break;
		case 6://Woolstripe
			petClass = 3;
			break;
		case 7://Arcern
			petClass = 4;
			break;
		case 8://Talaneas
			petClass = 5;
			break;
		case 9://Hutigu
			petClass = 0;
			break;
		case 10://Sheep
			petClass = 3;
			break;
		case 11://Dizzety
			petClass = 4;
			break;
		case 12://Bwuanneas
			petClass = 5;
			break;
		case 13://ChibiSheep
			petClass = 3;
			break;
		case 14://WoolBall
			petClass = 3;
			break;
		case 15://Irefren
			petClass = 4;
			break;
		case 16://Harpy
			petClass = 0;
			break;
		case 17://Chika
			petClass = 1;
			break;
		case 18://Simdari
			petClass = 5;
			break;
		case 19://BigSimdari
			petClass = 7;
			break;
		case 20://EBI
			petClass = 0;
			break;
		case 21://NewPaper
			petClass = 0;
			break;
		case 22://GAGAMA
			petClass = 0;
			break;
		case 23://Dombahyunku
			petClass = 0;
			break;
		case 24://Head
			petClass = 0;
			break;
		case 25://HairBall
			petClass = 3;
			break;
		case 26://JetEe
			petClass = 2;
			break;
		case 27://Bomb
			petClass = 0;
			break;
		case 28://OldString
			petClass = 4;
			break;
		case 29://Ruby
			petClass = 0;
			break;
		case 30://Cloud
			petClass = 1;
			break;
		case 31://SmilePlanet
			petClass = 0;
			break;
		case 32://Metangajang
			petClass = 2;
			break;
		case 33://Planet
			petClass = 0;
			break;
		case 34://Baroro
			petClass = 1;
			break;
		case 35://Boom
			petClass = 0;
			break;
		case 36://Gashi
			petClass = 0;
			break;
		case 37://Noonipong
			petClass = 0;
			break;
		case 38://NewIce
			petClass = 0;
			break;
		case 39://Sunflower
			petClass = 5;
			break;
		case 40://Hawang
			petClass = 0;
			break;
		case 41://Chimilalle
			petClass = 3;
			break;
		case 42://Pengpengari
			petClass = 4;
			break;
		case 43://Larunbalrang
			petClass = 5;
			break;
		case 44://Dokebi
			petClass = 0;
			break;
		case 45://Chiriri
			petClass = 0;
			break;
		case 46://Paw
			petClass = 0;
			break;
		case 47://llmjamssi
			petClass = 2;
			break;
		case 48://penguin
			petClass = 1;
			break;
		case 49://TOMATOJAM
			petClass = 2;
			break;
		case 50://trumpet
			petClass = 7;
			break;
		case 51://TreeFinger
			petClass = 1;
			break;
		case 52://Fire
			petClass = 0;
			break;
		case 53://GasLamp
			petClass = 3;
			break;
		case 54://Conipeuyi
			petClass = 0;
			break;
		case 55://Hasjisjisji
			petClass = 2;
			break;
		case 56://PenguinBaby
			petClass = 1;
			break;
		case 57://Budding
			petClass = 2;
			break;
		case 58://Fairly
			petClass = 0;
			break;
		case 59://Bulibuli
			petClass = 1;
			break;
		case 60://Stone
			petClass = 0;
			break;
		case 61://Weapon
			petClass = 2;
			break;
		case 62://Scissors
			petClass = 4;
			break;
		case 63://Dump
			petClass = 0;
			break;
		case 64://Witch
			petClass = 0;
			break;
		case 65://Jarari
			petClass = 1;
			break;
		case 66://Hobaggi
			petClass = 0;
			break;
		case 67://greenegg
			petClass = 5;
			break;
		case 68://Bakpakpak
			petClass = 3;
			break;
		case 69://Hanardway
			petClass = 2;
			break;
		case 70://Chojigae
			petClass = 7;
			break;
		case 71://SeminaL
			petClass = 4;
			break;
		case 72://Brukburlde
			petClass = 1;
			break;
		case 73://Balmango
			petClass = 2;
			break;
		case 74://Nerang
			petClass = 5;
			break;
		case 75://Ebellung
			petClass = 3;
			break;
		case 76://Crow
			petClass = 1;
			break;
		case 77://Wire
			petClass = 2;
			break;
		case 78://Marimo
			petClass = 4;
			break;
		case 79://Malmanchi
			petClass = 5;
			break;
		case 80://Dhami
			petClass = 1;
			break;
		case 81://Spirit
			petClass = 3;
			break;
		case 82://Glockygwangi
			petClass = 2;
			break;
		case 83://Ahahari
			petClass = 1;
			break;
		case 84://Crystal
			petClass = 4;
			break;
		case 85://Bartnd
			petClass = 2;
			break;
		case 86://Hadapari
			petClass = 5;
			break;
		case 87://BuriBuri
			petClass = 1;
			break;
		case 88://Soji
			petClass = 3;
			break;
		case 89://Chicken
			petClass = 4;
			break;
		case 90://Leaf
			petClass = 5;
			break;
		case 91://Ball
			petClass = 7;
			break;
		case 92://Figure
			petClass = 3;
			break;
		case 93://Leafy
			petClass = 4;
			break;
		case 94://Dehebi
			petClass = 5;
			break;
		case 95://Bris
			petClass = 2;
			break;
		case 96://Egg
			petClass = 3;
			break;
		case 97://Byungsung
			petClass = 4;
			break;
		case 98://Needle
			petClass = 5;
			break;
		case 99://Hattree
			petClass = 7;
			break;
		case 100://Peman
			petClass = 3;
			break;
		case 101://Horong
			petClass = 7;
			break;
		case 102://Arin
			petClass = 1;
			break;
		case 103://Spring
			petClass = 7;
			break;
		case 104://DarkStar
			petClass = 2;
			break;
		case 105://Ghost
			petClass = 1;
			break;
		case 106://Nope
			petClass = 2;
			break;
		case 107://Rotem
			petClass = 1;
			break;
		case 108://Leader
			petClass = 4;
			break;
		case 109://OilBomb
			petClass = 2;
			break;
		case 110://Catsbil
			petClass = 5;
			break;
		case 111://EBI
			petClass = 3;
			break;
		case 112://SodRock
			petClass = 4;
			break;
		case 113://Pumpkin
			petClass = 5;
			break;
		case 114://BoltBus
			petClass = 7;
			break;
		case 115://GodasRok
			petClass = 1;
			break;
		case 116://KungGoori
			petClass = 2;
			break;
		case 117://Concrete
			petClass = 1;
			break;
		case 118://BalloonFish
			petClass = 7;
			break;
		case 119://TheSilverhel
			petClass = 2;
			break;
		case 120://Askahgash
			petClass = 3;
			break;
		case 121://Hanibal
			petClass = 4;
			break;
		case 122://KTingKTing
			petClass = 1;
			break;
		case 123://Siwalgo
			petClass = 5;
			break;
		case 124://CutieTail
			petClass = 3;
			break;
		case 125://Ggameo
			petClass = 4;
			break;
		case 126://JelyBabo
			petClass = 2;
			break;
		case 127://Deoksoo
			petClass = 5;
			break;
		case 128://Mongmongi
			petClass = 3;
			break;
		case 129://Ttong
			petClass = 4;
			break;
		case 130://FireAlien
			petClass = 7;
			break;
		case 131://IceAlien
			petClass = 1;
			break;
		case 132://Shaky
			petClass = 5;
			break;
		case 133://Jimotsgae
			petClass = 2;
			break;
		case 134://Dolfrione
			petClass = 7;
			break;
		case 135://Zahahari
			petClass = 1;
			break;
		case 136://Gemini
			petClass = 2;
			break;
		case 137://TheYellowhel
			petClass = 1;
			break;
		case 138://Monster
			petClass = 3;
			break;
		case 139://BabySimdari
			petClass = 7;
			break;
		case 140://Builday
			petClass = 2;
			break;
		case 141://EBIFire
			petClass = 4;
			break;
		case 142://HaJir
			petClass = 7;
			break;
		case 143://Kedi
			petClass = 7;
			break;
		case 144://Badakggi
			petClass = 5;
			break;
		case 145://Kind
			petClass = 3;
			break;
		case 146://TheBomb
			petClass = 7;
			break;
		case 147://TheWhitehel
			petClass = 4;
			break;
		case 148://SodBomb
			petClass = 5;
			break;
		case 149://TheGreenhel
			petClass = 1;
			break;
		case 150://MayaAni
			petClass = 2;
			break;
		case 151://Gomagtzoi
			petClass = 5;
			break;
		case 152://Egi
			petClass = 6;
			break;
		case 153://Siggori
			petClass = 6;
			break;
		case 154://Mangongi
			petClass = 6;
			break;
		case 155://Pullster
			petClass = 6;
			break;
		case 156://Rata
			petClass = 6;
			break;
		case 157://Ogoro
			petClass = 6;
			break;
		case 158://GGumTal
			petClass = 6;
			break;
		case 159://Tankgugu
			petClass = 6;
			break;
		case 160://Congah
			petClass = 6;
			break;
		case 161://Barbarossa
			petClass = 6;
			break;
		case 162://Capsul
			petClass = 8;
			break;
		case 163://Wisp
			petClass = 8;
			break;
		case 164://DragonNine
			petClass = 8;
			break;
		}
		
		return petClass;
	}
	
	public static float GetPetDefaultGrowthRate(int petClass)
	{
		// Class c in 0-8 maps to 4 + c; any other class keeps the fallback 4.0.
		float	growthRate = 4.0f;
		
		switch(petClass)
		{
		case 0:
			growthRate = 4.0f;
			break;
		case 1:
			growthRate = 5.0f;
			break;
		case 2:
			growthRate = 6.0f;
			break;
		case 3:
			growthRate = 7.0f;
			break;
		case 4:
			growthRate = 8.0f;
			break;
		case 5:
			growthRate = 9.0f;
			break;
		case 6:
			growthRate = 10.0f;
			break;
		case 7:
			growthRate = 11.0f;
			break;
		case 8:
			growthRate = 12.0f;
			break;
		}
		
		return growthRate; 
	}
	
	public static void GetPetDefaultAbilities(int petType, int petLevel, int LegType, float petGrowthRate, float RateDamage, float RateAttackSpeed, float RateCriticalRate, ref int Damage, ref int AttackSpeed, ref int CriticalRate)
	{
		// Each share is rounded up separately, so the three results can sum to more than the
		// total. Example total 47 with rates 0.5, 0.3, 0.2: 24 + 15 + 10 = 49. The rates are used
		// as given.
		int TotalAbilities = GetTotalAbilities(petType, petLevel, LegType, petGrowthRate);
		
		Damage = Mathf.CeilToInt(TotalAbilities * RateDamage);
		AttackSpeed = Mathf.CeilToInt(TotalAbilities * RateAttackSpeed);
		CriticalRate = Mathf.CeilToInt(TotalAbilities * RateCriticalRate);
	}
	
	public static int GetTotalAbilities(int petType, int petLevel, int LegType, float petGrowthRate)
	{
		
		// Total = level * (class growth + pet's own growth + 0.3 per leg type), truncated toward
		// zero by the int cast. Example petType 1 (class 3, growth 7), level 5, petGrowthRate 0.5,
		// LegType 0: 5 * 7.5 = 37.5, returned as 37.
		int TotalAbilities = (int)( (float)petLevel * ( GetPetDefaultGrowthRate(GetPetClass(petType)) + petGrowthRate + (float)LegType * 0.3f) );
		
		return TotalAbilities;
	}
	
	//동물류의 추가 능력치 계산 
	public static void GetPetBonusAbilities(Uniform uniform, Wrist wrist, int Default_Damage, int Default_AttackSpeed, int Default_CriticalRate, ref int BonusDamage, ref int BonusAttackSpeed, ref int BonusCriticalRate)
	{
		float	Uni_Damage=0.0f;
		float	Uni_AttackSpeed=0.0f;
		float	Uni_CriticalRate=0.0f;
		
		// A null uniform or wrist leaves its fractions at zero, as in the weapon bonus.
		if(uniform != null)
			GetUniformAbilities(uniform.Type, ref Uni_Damage, ref Uni_AttackSpeed, ref Uni_CriticalRate);
		
		float	Wri_Damage=0.0f;
		float	Wri_AttackSpeed=0.0f;
		float	Wri_CriticalRate=0.0f;

		if(wrist != null)
			GetWristAbilities(wrist.Type, (int)wrist.Level, ref Wri_Damage,ref Wri_AttackSpeed,ref Wri_CriticalRate);
		
		// Rounded up, so any positive default with a positive fraction yields at least 1, e.g.
		// Damage 24 with uniform Type 1 gives 0.72, rounded to 1. Unlike the weapon path, attack
		// speed is not negated here.
		BonusDamage = Mathf.CeilToInt(Default_Damage * (Uni_Damage + Wri_Damage));
		BonusAttackSpeed = Mathf.CeilToInt(Default_AttackSpeed * (Uni_AttackSpeed + Wri_AttackSpeed));
		BonusCriticalRate = Mathf.CeilToInt(Default_CriticalRate * (Uni_CriticalRate + Wri_CriticalRate));
	}
	
	public static void GetPetRealAbilities(int pDamage, int pAttackSpeed, int pCriticalRate, ref float Damage, ref float AttackSpeed, ref float CriticalRate)
	{
		float tDamage = pDamage;
		float tAttackSpeed = pAttackSpeed;
		float tCriticalRate = pCriticalRate;
		
		//능력치 계산 공식
		Damage = (30.0f + 12.0f * tDamage);
		// Each attack-speed point lowers the value by 0.013, so 381 or more points would drop it
		// below 0.05 and hit the floor set just below; Damage and CriticalRate have no bound.
		AttackSpeed = (5.0f + (-0.013f * tAttackSpeed));
		CriticalRate = (0.01f + 0.003f * tCriticalRate);

			//공격속도가 0.05 미만이면 0.05로 고정
		if(AttackSpeed < 0.05f)
			AttackSpeed = 0.05f;
	}
	
	public static int GetCharacterLegType(int TopPoint)
	{
		// Integer division steps the leg type once per 150 points starting at 2: 0-149 give 2,
		// 150-299 give 3. Negative TopPoint values are caught by the lower clamp.
		int legType = (TopPoint/150)+2;
		
		if(legType < 2)
			legType = 2;
		// Upper bound comes from VC_Function.GetMaxPetLegType(), which is called once for the test
		// and again for the assignment.
		if(legType > VC_Function.GetMaxPetLegType())
			legType = VC_Function.GetMaxPetLegType();
			
		return legType;
	}
	
	public static int GetRuneAbilities(int Type, int Class, int Level)
	{
		// Each class step is worth 5 and each level 1. Example Class 2, Level 4: 15 + 4 = 19.
		int	BaseAbilityValue = (Class + 1) * 5;
		//Level 변수는 0 ~ 4 사이의 값을 가짐
		int RealValue = (BaseAbilityValue + Level);

		return RealValue;
	}
	
	public static int GetMaxTotalRuneAbility()
	{
		// Sums three runes at the highest class and level 4, so the total is 3 * ((Class + 1) * 5
		// + 4); a max class of 9 gives 162. A negative class returns 0.
		int Class = VC_Function.GetMaxClassOfRunes();
		int total = 0;
		
		if(Class >= 0)
		{
			for(int i=0; i<3; i++)
			{
				total += GetRuneAbilities(0, Class, 4);
			}
		}
		
		return total;
	}
	
	public static float GetSuccessRateComposePet(Pet selectedPet, Pet targetPet)
	{
		float	Rate = 0.0f;
		
		// Only the selected pet's head type decides the base rate; the target pet adds through its
		// leg type below. Both arguments are dereferenced, so a null pet throws.
		int	selectedClass = GetPetClass((int)selectedPet.TypeOfHead);
		
		// The table is chosen by the current maximum pet class: 8, 7, 6 and 5 each have their own,
		// any other value uses a four-class table. A class missing from the chosen table gets a
		// base rate of 0.
		switch(VC_Function.GetMaxClassOfPets())
		{
		case 8:
			switch(selectedClass)
			{
				case 0:
					Rate = 0.8f;
					break;
				case 1:
					Rate = 0.7f;
					break;
				case 2:
					Rate = 0.6f;
					break;
				case 3:
					Rate = 0.5f;
					break;
				case 4:
					Rate = 0.4f;
					break;
				case 5:
					Rate = 0.3f;
					break;
				case 6:
					Rate = 0.2f;
					break;
				case 7:
					Rate = 0.1f;
					break;
			}
			break;
		case 7:
			switch(selectedClass)
			{
				case 0:
					Rate = 0.8f;
					break;
				case 1:
					Rate = 0.6f;
					break;
				case 2:
					Rate = 0.5f;
					break;
				case 3:
					Rate = 0.4f;
					break;
				case 4:
					Rate = 0.3f;
					break;
				case 5:
					Rate = 0.2f;
					break;
				case 6:
					Rate = 0.1f;
					break;
			}
			break;
		case 6:
			switch(selectedClass)
			{
				case 0:
					Rate = 0.8f;
					break;
				case 1:
					Rate = 0.6f;
					break;
				case 2:
					Rate = 0.4f;
					break;
				case 3:
					Rate = 0.3f;
					break;
				case 4:
					Rate = 0.2f;
					break;
				case 5:
					Rate = 0.1f;
					break;
			}
			break;
		case 5:
			switch(selectedClass)
			{
				case 0:
					Rate = 0.8f;
					break;
				case 1:
					Rate = 0.6f;
					break;
				case 2:
					Rate = 0.4f;
					break;
				case 3:
					Rate = 0.2f;
					break;
				case 4:
					Rate = 0.1f;
					break;
			}
			break;
		default:
			switch(selectedClass)
			{
				case 0:
					Rate = 0.8f;
					break;
				case 1:
					Rate = 0.5f;
					break;
				case 2:
					Rate = 0.15f;
					break;
				case 3:
					Rate = 0.1f;
					break;
			}
			break;
		}
		
		float	RatePerLeg = 0.01f;
		
		// Each leg type of the target adds 0.01, capped at 1.0. Example max class 8, selected
		// class 3 (0.5), target TypeOfLeg 4: 0.54.
		Rate = Rate + (float)targetPet.TypeOfLeg * RatePerLeg;
		
		if(Rate > 1.0f)
			Rate = 1.0f;
			
		return Rate;
	}
	
	public static float GetSuccessRateComposeRune(int Class)
	{
		float	Rate = 0.0f;
		
		// Tables exist for a maximum rune class of 9 and 7, with any other value using a
		// four-class table; a class beyond the table returns 0. Example max 7, Class 2: 0.6.
		switch(VC_Function.GetMaxClassOfRunes())
		{
		case 9:
			switch(Class)
			{
				case 0:
					Rate = 1.0f;
					break;
				case 1:
					Rate = 0.9f;
					break;
				case 2:
					Rate = 0.8f;
					break;
				case 3:
					Rate = 0.7f;
					break;
				case 4:
					Rate = 0.6f;
					break;
				case 5:
					Rate = 0.5f;
					break;
				case 6:
					Rate = 0.4f;
					break;
				case 7:
					Rate = 0.3f;
					break;
				case 8:
					Rate = 0.2f;
					break;
				default:
					Rate = 0.0f;
					break;
			}
			break;
		case 7:
			switch(Class)
			{
				case 0:
					Rate = 1.0f;
					break;
				case 1:
					Rate = 0.8f;
					break;
				case 2:
					Rate = 0.6f;
					break;
				case 3:
					Rate = 0.5f;
					break;
				case 4:
					Rate = 0.4f;
					break;
				case 5:
					Rate = 0.3f;
					break;
				case 6:
					Rate = 0.2f;
					break;
				default:
					Rate = 0.0f;
					break;
			}
			break;
		default:
			switch(Class)
			{
				case 0:
					Rate = 1.0f;
					break;
				case 1:
					Rate = 0.7f;
					break;
				case 2:
					Rate = 0.4f;
					break;
				case 3:
					Rate = 0.2f;
					break;
				default:
					Rate = 0.0f;
					break;
			}
			break;
		}
		
		
		if(Rate > 1.0f)
			Rate = 1.0f;
			
		return Rate;
	}
	
	public static float GetEatRuneDamageRate(int RuneClass, int RuneLevel)
	{
		// Class adds 0.01 per step, level 0.001 per step, plus a 0.005 base. Example Class 3,
		// Level 2: 0.03 + 0.002 + 0.005 = 0.037.
		return (float)RuneClass * 0.01f + (float)RuneLevel * 0.001f + 0.005f;
	}
	
}
