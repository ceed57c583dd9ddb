using UnityEngine;
using Xunit;
public class TutorialTests : GameTest
{
	[Theory]
	[InlineData(29, 0)]
	[InlineData(29, 14)]
	[InlineData(20, 14)]
	public void Debug1(int level, int skill)
	{
		string s = "";
		BootToMainMenu(() => { Pet pet = new Pet(); pet.Code = GameData.GetSpecialCode("P", 0, 0); GameData.PurchasePet(pet, 0, 0); pet.Level.set(level); pet.Skill.set(skill); GameData.SetSelectedPetCode(0, pet.Code); });
		Run("click Mng_MainUI ShowAdventure");
		Run("click Btn_Missions0");
		Run("click Popup_MissionInfo Click_BtnGameStart");
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && GameManager.gameState == GameState.Play, 30), Output.ToString());
		AIPet pet0 = null;
		foreach(AIPet p in Object.FindObjectsOfType(typeof(AIPet))) if(p.playerIndex == 0) pet0 = p;
		var fl = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
		for(int k = 0; k < 12; k++)
		{
			StandIn.RunSeconds(5);
			s += Mng_Timer.PlayTime + " " + pet0.transform.position + " st=" + typeof(AIPet).GetField("petState", fl).GetValue(pet0) + " dmg=" + typeof(AIPet).GetField("Damage", fl).GetValue(pet0) + " as=" + typeof(AIPet).GetField("AttackSpeed", fl).GetValue(pet0) + " d0=" + Mng_PlayData.instance.playerDatas[0].DamagePet0 + "\n";
		}
		Assert.True(false, s);
	}
}
