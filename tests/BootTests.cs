using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void ReturningPlayerReachesMainMenuWithWallet()
	{
		BootToMainMenu();
		Assert.Equal(5000, GameData.user.Gold.get());
		Assert.Contains("5,000", Run("show"));
	}
}
