using UnityEngine;
using Xunit;
public class TutorialTests : GameTest
{
	[Fact]
	public void Debug1()
	{
		BootToMainMenu(() => { });
		string s = GameData.pets.Count + ":";
		foreach(Pet p in GameData.pets) s += p.Code + "/" + p.TypeOfHead + " ";
		Assert.True(false, s + Output.ToString());
	}
}
