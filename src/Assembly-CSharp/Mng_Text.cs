/*
 * Builds localization keys for game items, characters and pets and turns them into display text
 * through Localization.instance. Most getters join a fixed prefix with an integer index via
 * CombineKey, so the resulting key must match an entry in the localization data exactly. Two
 * weapon getters instead use an enum member's name after an underscore. Small string helpers join
 * two or three pieces or put a clan name in brackets, and other classes use them too, such as the
 * daily gift popup.
 */
using System;
using System.Text;

public class Mng_Text : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Passes the key through unchanged, unlike the integer overload of the same name, which puts
	/// PetName in front of the number.
	/// </summary>
	public static string GetPetName(string key)
	{
		return Localization.instance.Get(key);
	}
	public static string GetWeaponName(int Type)
	{
		// Each lookup reads Localization.instance at call time, so that instance must be set
		// before any of these getters runs.
		return Localization.instance.Get(CombineKey("WeaponName", Type));
	}
	public static string GetWristName(int Type)
	{
		return Localization.instance.Get(CombineKey("WristName", Type));
	}
	public static string GetFingerName(int Type)
	{
		return Localization.instance.Get(CombineKey("FingerName", Type));
	}
	public static string GetUniformName(int Type)
	{
		return Localization.instance.Get(CombineKey("UniformName", Type));
	}
	public static string GetAnimalName(int Type)
	{
		return Localization.instance.Get(CombineKey("AnimalName", Type));
	}
	public static string GetBirdName(int Type)
	{
		return Localization.instance.Get(CombineKey("BirdName", Type));
	}
	public static string GetCharacterName(int Type)
	{
		return Localization.instance.Get(CombineKey("CharacterName", Type));
	}
	public static string GetCharacterExplanation(int Type)
	{
		return Localization.instance.Get(CombineKey("CharacterExplanation", Type));
	}
	public static string GetCharacterProperties(int Type)
	{
		return Localization.instance.Get(CombineKey("CharacterProperties", Type));
	}
	public static string GetCharacterAbilityName(int Type)
	{
		return Localization.instance.Get(CombineKey("CharacterAbilityName", Type));
	}
	public static string GetCharacterAbilityProperties(int Type)
	{
		return Localization.instance.Get(CombineKey("CharacterAbilityProperties", Type));
	}
	public static string GetRuneName(int Class)
	{
		return Localization.instance.Get(CombineKey("RuneName", Class));
	}
	public static string GetVehicleName(int Type)
	{
		return Localization.instance.Get(CombineKey("VehicleName", Type));
	}
	public static string GetVehicleExplanation(int Type)
	{
		return Localization.instance.Get(CombineKey("VehicleExplanation", Type));
	}
	public static string GetVehicleProperties(int Type)
	{
		return Localization.instance.Get(CombineKey("VehicleProperties", Type));
	}
	public static string GetPetName(int Type)
	{
		return Localization.instance.Get(CombineKey("PetName", Type));
	}
	public static string GetPetClass(int Class)
	{
		return Localization.instance.Get(CombineKey("PetClass", Class));
	}
	public static string GetPetLegType(int LegType)
	{
		return Localization.instance.Get(CombineKey("PetLegType", LegType));
	}
	/// <summary>
	/// Uses the prefix "PE_" rather than a longer name like the other getters, so type 3 looks up
	/// "PE_3".
	/// </summary>
	public static string GetPetExplanation(int Type)
	{
		return Localization.instance.Get(CombineKey("PE_", Type));
	}
	/// <summary>
	/// Builds the key from the enum member's name after an underscore, e.g. a member named X gives
	/// "WeaponName_X", while the int overload gives "WeaponName" followed directly by the number.
	/// </summary>
	public static string GetWeaponName(WeaponType Type)
	{
		return Localization.instance.Get(CombineString("WeaponName_", Type.ToString()));
	}
	public static string GetWeaponClass(int Class)
	{
		return Localization.instance.Get(CombineKey("WeaponClass", Class));
	}
	public static string GetWeaponSummary(WeaponType Type)
	{
		return Localization.instance.Get(CombineString("WeaponSummary_", Type.ToString()));
	}
	public static string GetWeaponExplanation(int Type)
	{
		return Localization.instance.Get(CombineKey("WeaponExplanation", Type));
	}
	public static string GetWeaponProperties(int Type)
	{
		return Localization.instance.Get(CombineKey("WeaponProperties", Type));
	}
	public static string GetCharmName(int Type)
	{
		return Localization.instance.Get(CombineKey("CharmName", Type));
	}
	public static string GetCharmClass(int Class)
	{
		return Localization.instance.Get(CombineKey("CharmClass", Class));
	}
	public static string GetCharmProperties(int Type)
	{
		return Localization.instance.Get(CombineKey("CharmProperties", Type));
	}
	public static string GetCharmExplanation(int Type)
	{
		return Localization.instance.Get(CombineKey("CharmExplanation", Type));
	}
	public static string GetItemName(int Type)
	{
		return Localization.instance.Get(CombineKey("ItemName", Type));
	}
	public static string GetItemExplanation(int Type)
	{
		return Localization.instance.Get(CombineKey("ItemExplanation", Type));
	}
	/// <summary>
	/// Joins the prefix and the index's decimal text with no separator, e.g. ("RuneName", 12) gives
	/// "RuneName12", and a negative index keeps its sign, as in "RuneName-1".
	/// </summary>
	private static string CombineKey(string key, int Index)
	{
		StringBuilder stringBuilder = new StringBuilder();
		return stringBuilder.AppendFormat("{0}{1}", key, Index.ToString()).ToString();
	}
	/// <summary>
	/// Joins the two strings in order; AppendFormat writes a null argument as empty text, so ("x",
	/// null) gives "x".
	/// </summary>
	public static string CombineString(string A, string B)
	{
		StringBuilder stringBuilder = new StringBuilder();
		return stringBuilder.AppendFormat("{0}{1}", A, B).ToString();
	}
	/// <summary>
	/// Joins three pieces in order, the same way as the two-argument form.
	/// </summary>
	public static string CombineString(string A, string B, string C)
	{
		StringBuilder stringBuilder = new StringBuilder();
		return stringBuilder.AppendFormat("{0}{1}{2}", A, B, C).ToString();
	}
	/// <summary>
	/// Wraps the name in square brackets, e.g. "Wolves" becomes "[Wolves]".
	/// </summary>
	public static string GetClanNameInFormat(string ClanName)
	{
		StringBuilder stringBuilder = new StringBuilder();
		return stringBuilder.AppendFormat("[{0}]", ClanName).ToString();
	}
}
