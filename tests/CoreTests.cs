/*
 * Checks single game services after the common GameTest start: the save encryption's round trip
 * and its refusal of foreign or altered input, the fall back to a new game's wallet when the saved
 * game cannot be decoded, localized text lookup with formatting and key fall back, and daily
 * mission counting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
	[Fact]
	public void EncryptionRoundTripsAndRejectsGarbage()
	{
		// The payload holds JSON quotes and the characters & and =, so the round trip shows these
		// come back unchanged, while the plain number must not show in the hash.
		string hash = Mng_Encryption.Instance.GetHash(new PostDataSet[] { new PostDataSet("firstkey", "wb"), new PostDataSet("data", "{\"Gold\":5000}&a=b"), new PostDataSet("lastkey", "sb") });
		Assert.DoesNotContain("5000", hash);
		Assert.Equal("{\"Gold\":5000}&a=b", Mng_Encryption.Instance.GetDecodeData(hash));
		Assert.Equal("error", Mng_Encryption.Instance.GetDecodeData("not a saved game"));
		// Replacing the last 8 characters of a good hash must also give "error", so damage at the
		// end is caught, not just text that never was a hash.
		Assert.Equal("error", Mng_Encryption.Instance.GetDecodeData(hash.Substring(0, hash.Length - 8) + "AAAAAAAA"));
	}

	[Fact]
	public void CorruptSaveStartsNewGame()
	{
		// A value under GameData that does not decode to a saved game; the boot must report
		// ErrorDecode and start over.
		PlayerPrefs.SetString("GameData", "R2FyYmFnZQ==");
		BootNewPlayer();
		Assert.Contains(Localization.instance.Get("ErrorDecode"), Run("show"));
		// The new player's starting wallet is 5000 gold, 10 cash and 6 coin, with the tutorial at
		// step 0.
		Assert.Equal(new[] { 5000, 10, 6 }, new[] { GameData.user.Gold.get(), GameData.user.Cash.get(), GameData.user.Coin.get() });
		Assert.Equal(0, GameData.user.Tutorial);
	}

	[Fact]
	public void LocalizationFindsFillsAndFallsBack()
	{
		Assert.Equal("Ver. 1.0", string.Format(Localization.instance.Get("Version"), "1.0"));
		// The key for mission type 3 is combined from "DailyMission" and "3", and its placeholder
		// is filled with that type's max value, expected to be 30.
		string mission = string.Format(Localization.instance.Get(Mng_Text.CombineString("DailyMission", "3")), Mng_DailyMission.instance.GetMaxValue(3));
		Assert.Equal("Finish off 30 targets with your gun in rank games.", mission);
		// An unknown key comes back as the key itself.
		Assert.Equal("NoSuchKey42", Localization.instance.Get("NoSuchKey42"));
	}

	[Fact]
	public void DailyMissionCountsItsTypeAndKeepsClaimedLocked()
	{
		GameData.dailyMissions = new DailyMission[3];
		int[] types = { 3, 7, 3 };
		// Worked trace: types {3,7,3} with values {0,0,-1}; two counts of type 3 raise the first
		// to 2, leave the type 7 mission at 0, and leave the third at -1, the claimed state the
		// test name refers to, which is not counted.
		int[] values = { 0, 0, -1 };
		for(int i = 0; i < 3; i++)
			GameData.dailyMissions[i] = new DailyMission { Mission_Type = types[i], Mission_Value = values[i] };
		Mng_DailyMission.instance.CountDailyMission(3);
		Mng_DailyMission.instance.CountDailyMission(3);
		Assert.Equal(new[] { 2, 0, -1 }, GameData.dailyMissions.Select(m => m.Mission_Value));
	}
}
