using UnityEngine;
using Xunit;
public class TutorialTests : GameTest
{
	[Fact]
	public void Debug1()
	{
		string s = "";
		BootToMainMenu(() => { Pet pet = new Pet(); pet.Code = GameData.GetSpecialCode("P", 0, 0); GameData.PurchasePet(pet, 0, 0); pet.Level.set(1); GameData.SetSelectedPetCode(0, pet.Code); GameData.user.Stage.set(16 * 6); });
		Run("click Mng_MainUI ShowAdventure");
		Run("click Btn_Missions0");
		Run("click Popup_MissionInfo Click_BtnGameStart");
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && GameManager.gameState == GameState.Play, 30), Output.ToString());
		Mng_Control c = Find<Mng_Control>();
		Player p = c.MyPlayer;
		s += "level " + GameData.user.GetLevel() + " gren " + p.CountGrenade + " boost " + p.CountBooster + " btnG " + c.Btn_Grenade.gameObject.activeInHierarchy + " btnB " + c.Btn_Booster.gameObject.activeInHierarchy + " auto " + c.Btn_AutoFire.gameObject.activeInHierarchy + " fov " + Camera.main.fieldOfView + " self " + c.Btn_AutoFire.gameObject.activeSelf + " stage " + PlayerPrefs.GetInt("StageIndex", -5) + "\n";
		s += Run("click Btn_Zoom");
		s += Run("click Mng_Control Btn_SniperMode");
		StandIn.RunSeconds(1);
		s += "aim " + c.OnAim + " fov " + Camera.main.fieldOfView + " slider " + c.SD_Zoom.gameObject.activeInHierarchy + "\n";
		c.SD_Zoom.Value = 1f;
		s += Run("click SD_Zoom");
		s += "fov " + Camera.main.fieldOfView + "\n";
		AIEnemy enemy = Find<AIEnemy>();
		p.transform.LookAt(enemy.transform.position + Vector3.up);
		float d = Mng_PlayData.instance.playerDatas[0].DamagePlayer;
		s += Run("click Mng_Control Btn_ThrowGrenade");
		StandIn.RunSeconds(4);
		s += "gren " + p.CountGrenade + " dmg " + (Mng_PlayData.instance.playerDatas[0].DamagePlayer - d) + " btn " + c.Btn_Grenade.Text + "\n";
		s += Run("click Mng_Control Btn_StartBooster");
		s += "booster " + p.OnBooster + " " + p.CountBooster + " ps " + c.PS_Booster.gameObject.activeInHierarchy + "\n";
		StandIn.RunSeconds(11);
		s += "booster " + p.OnBooster + " ps " + c.PS_Booster.gameObject.activeInHierarchy + "\n";
		d = Mng_PlayData.instance.playerDatas[0].DamagePlayer;
		s += Run("click Mng_Control ClickBtn_Auto");
		int shots = Mng_PlayData.instance.playerDatas[0].TotalFireCount;
		StandIn.RunSeconds(10);
		s += "bot " + p.IsBot + " shots " + (Mng_PlayData.instance.playerDatas[0].TotalFireCount - shots) + " dmg " + (Mng_PlayData.instance.playerDatas[0].DamagePlayer - d) + "\n";
		Assert.True(false, s);
	}
}
