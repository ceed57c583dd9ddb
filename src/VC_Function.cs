/*
 * Gives content limits for the version in AManager.instance.Version. Each table holds one value
 * per version, 1 to 6. -1 means the content is not opened. Check* methods lower a stored value to
 * the current limit. The purchase helpers derive a class range from the purchase level and the
 * opened class, then draw a class in it.
 */
using UnityEngine;

// Content opened by the version the server sets (AManager.instance.Version); a later version holds all of the former.
// 2: runes, fingers, tower / 3: pet compose, eating runes / 4: animals / 5: birds / 6: rune compose. -1: none yet.
public static class VC_Function
{
	//										  version:	  1,  2,  3,  4,  5,  6
	static readonly int[] MaxStage			= new int[] {  5,  6,  7,  8,  8,  8 };	// count of stages (16 missions each)
	static readonly int[] MaxTypeWeapon		= new int[] {  4,  6,  8, 10, 12, 12 };
	static readonly int[] MaxTypeWrist		= new int[] {  5,  8,  8,  8, 11, 11 };
	/// <summary>
	/// -1 means not opened, so CheckMaxTypeFinger lowers any finger type to -1 at version 1.
	/// </summary>
	static readonly int[] MaxTypeFinger		= new int[] { -1,  8,  8,  8, 11, 11 };
	static readonly int[] MaxTypeAnimal		= new int[] { -1, -1, -1,  6,  9,  9 };
	static readonly int[] MaxTypeBird		= new int[] { -1, -1, -1, -1,  7,  7 };
	static readonly int[] MaxClassOfPets	= new int[] {  3,  4,  5,  6,  7,  8 };
	static readonly int[] MaxClassOfRunes	= new int[] { -1,  3,  3,  7,  7,  9 };
	static readonly int[] MaxPetLegType		= new int[] {  3,  3,  4,  4,  5,  5 };
	static readonly int[] MaxTypeOfSkill	= new int[] {  8,  8, 12, 16, 20, 20 };

	// class range bought [purchase level] (0: gold, 1: cash)
	static readonly int[] PurchaseMinClass	= new int[] { 0, 1 };
	/// <summary>
	/// This is the upper bound for each purchase level. SetPurchaseMinMaxClass further limits it to
	/// the opened class.
	/// </summary>
	static readonly int[] PurchaseMaxClass	= new int[] { 1, 3 };

	public static bool CheckVersion(int version)
	{
		// Unlike Get, the version is compared without clamping.
		return AManager.instance.Version.get() >= version;
	}

	static int Get(int[] table)
	{
		// The version is clamped to 1..6. Version 3 reads index 2, a version of 0 or -1 reads the
		// first column, and version 9 reads the last.
		return table[Mathf.Clamp(AManager.instance.Version.get(), 1, table.Length) - 1];
	}

	public static int GetMaxStage()			{ return Get(MaxStage); }
	public static int GetMaxTypeWeapon()	{ return Get(MaxTypeWeapon); }
	public static int GetMaxTypeWrist()		{ return Get(MaxTypeWrist); }
	public static int GetMaxTypeFinger()	{ return Get(MaxTypeFinger); }
	public static int GetMaxTypeAnimal()	{ return Get(MaxTypeAnimal); }
	public static int GetMaxTypeBird()		{ return Get(MaxTypeBird); }
	public static int GetMaxClassOfPets()	{ return Get(MaxClassOfPets); }
	public static int GetMaxClassOfRunes()	{ return Get(MaxClassOfRunes); }
	public static int GetMaxPetLegType()	{ return Get(MaxPetLegType); }
	public static int GetMaxTypeOfSkill()	{ return Get(MaxTypeOfSkill); }

	// pets of the book (classes opened)
	public static int GetTotalCountOfPets()
	{
		int maxClass = GetMaxClassOfPets();
		int count = 0;
		// Counts the 165 pet heads whose class is not above the opened maximum.
		for(int i = 0; i < 165; i++)
		{
			if(AbilityData.GetPetClass(i) <= maxClass)
				count++;
		}
		return count;
	}

	public static float GetSuccessRateEvolvePet(int legType)
	{
		// legType 0 gives 0.9 and 2 gives 0.5. From 4 up the floor of 0.1 holds: 5 would give -0.1
		// and becomes 0.1.
		return Mathf.Max(0.1f, 0.9f - 0.2f * legType);
	}

	public static void SetPurchasePetMinMaxClass(int purchaseLevel, ref int minClass, ref int maxClass)
	{
		SetPurchaseMinMaxClass(purchaseLevel, GetMaxClassOfPets(), ref minClass, ref maxClass);
	}

	public static void SetPurchaseRuneMinMaxClass(int purchaseLevel, ref int minClass, ref int maxClass)
	{
		SetPurchaseMinMaxClass(purchaseLevel, GetMaxClassOfRunes(), ref minClass, ref maxClass);
	}

	static void SetPurchaseMinMaxClass(int purchaseLevel, int openClass, ref int minClass, ref int maxClass)
	{
		// A purchase level outside 0..1 is clamped to the nearest one.
		purchaseLevel = Mathf.Clamp(purchaseLevel, 0, PurchaseMinClass.Length - 1);
		// A negative opened class counts as 0. For a rune at level 1 in version 1, the opened
		// class -1 becomes 0, so max is 0 and min is Min(1, 0) = 0.
		maxClass = Mathf.Clamp(PurchaseMaxClass[purchaseLevel], 0, Mathf.Max(openClass, 0));
		// Keeping min at or below max keeps the range below valid.
		minClass = Mathf.Min(PurchaseMinClass[purchaseLevel], maxClass);
	}

	public static int GetClassPurchasePet(int purchaseLevel)
	{
		int minClass = 0;
		int maxClass = 0;
		SetPurchasePetMinMaxClass(purchaseLevel, ref minClass, ref maxClass);
		// Random.Range with ints excludes the upper bound, hence + 1. A pet at level 0 in version
		// 1 gets class 0 or 1.
		return Random.Range(minClass, maxClass + 1);
	}

	public static int GetClassPurchaseRune(int purchaseLevel)
	{
		int minClass = 0;
		int maxClass = 0;
		SetPurchaseRuneMinMaxClass(purchaseLevel, ref minClass, ref maxClass);
		return Random.Range(minClass, maxClass + 1);
	}

	// a head of a class not opened becomes the first head of the highest class opened
	public static void CheckMaxClassPet(ref int typeOfHead)
	{
		int maxClass = GetMaxClassOfPets();
		// A head whose class is already opened is left as it is.
		if(AbilityData.GetPetClass(typeOfHead) <= maxClass)
			return;

		// Takes the first head whose class equals the opened maximum. If there is none, the head
		// is unchanged.
		for(int i = 0; i < 165; i++)
		{
			if(AbilityData.GetPetClass(i) == maxClass)
			{
				typeOfHead = i;
				return;
			}
		}
	}

	public static void CheckMaxDamageOfRune(ref int runeDamage)	{ Clamp(ref runeDamage, AbilityData.GetMaxTotalRuneAbility()); }
	public static void CheckMaxTypeWeapon(ref int type)			{ Clamp(ref type, GetMaxTypeWeapon()); }
	public static void CheckMaxTypeWrist(ref int type)			{ Clamp(ref type, GetMaxTypeWrist()); }
	public static void CheckMaxTypeFinger(ref int type)			{ Clamp(ref type, GetMaxTypeFinger()); }
	public static void CheckMaxTypeAnimal(ref int type)			{ Clamp(ref type, GetMaxTypeAnimal()); }
	public static void CheckMaxTypeBird(ref int type)			{ Clamp(ref type, GetMaxTypeBird()); }

	static void Clamp(ref int value, int max)
	{
		// Only the upper bound is applied, so low and negative values stay.
		if(value > max)
			value = max;
	}
}
