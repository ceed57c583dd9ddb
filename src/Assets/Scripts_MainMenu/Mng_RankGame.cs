/*
 * Runs the rank-match lobby screen. Show resets the view and starts a coroutine that waits, picks
 * a league and tier, and asks the game server for a match. The server calls back into SetOpponent,
 * which starts the reveal and countdown sequence and then starts the game. The waiting-dots and
 * particle coroutines run alongside these steps. WaitingOpponent is true only between the start of
 * the search and the callback.
 */
using UnityEngine;
using System.Collections;

public class Mng_RankGame : MonoBehaviour
{
	public UserPreview		previewMy;
	public UserPreview		previewOpponent;
	
	public SpriteText		Lbl_WaitingMessage;
	public GameObject		Lbl_ReadyToFight;
	
	public GameObject		Btn_GoToMainMenu;
	
	public GameObject		PS_VS;
	public PackedSprite		PS_CountDown;
	public GameObject		GO_Particle;
	
	public bool				WaitingOpponent = false;
	
	public void Show()
	{
		gameObject.SetActive(true);
		
		Mng_MainUI.instance.SetBackGround("Txt_RankGame");
		
		PlayerData PD = GameData.GetMyPlayerData();
		// A missing nickname, or the literal "none", is replaced before the player's own preview
		// is drawn.
		if(string.IsNullOrEmpty(PD.NickName) || string.Equals(PD.NickName, "none")) PD.NickName = "No Name";

		previewMy.RenewUI(PD, false);
		
		PS_CountDown.Hide(true);
			
		// The VS sprite starts at zero scale so the tween grows it with a bounce each time the
		// screen opens.
		PS_VS.transform.localScale = Vector3.zero;
		iTween.ScaleTo(PS_VS.gameObject, iTween.Hash("scale", Vector3.one, "time", 1.0f, "easeType", iTween.EaseType.easeOutBack));
		
		Lbl_ReadyToFight.SetActive(false);
		
		GO_Particle.SetActive(false);
		
		
		StartCoroutine(GetOpponentInCoroutine());
	}
	
	public void Hide()
	{
		// Deactivating the object also stops every coroutine started here, so a pending search or
		// countdown ends with the screen.
		GameData.opponentInfo = null;
		GameData.OnRankGame = false;
		WaitingOpponent = false;
		
		previewMy.Hide();
		previewOpponent.Hide();
		
		gameObject.SetActive(false);
	}
	
	
	
	IEnumerator GetOpponentInCoroutine()
	{
		WaitingOpponent = true;
		Btn_GoToMainMenu.SetActive(true);
		
		StartCoroutine(ShowWaitingMessageInCoroutine());
		previewOpponent.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(3.0f);
		
		
		// 상대 불러오기;;;;
		int League = GameData.user.League.Get();
		int Tier = GameData.user.Tier.Get();
		
		// If the screen was hidden during the 3-second wait, no match is requested.
		if(gameObject.activeInHierarchy)
		{
			// About 30% of the time, a player not at League 0 Tier 0 is matched one tier up or
			// down. Each league has tiers 0 to 2. For example, League 2 Tier 2 promoted becomes
			// League 3 Tier 0, and League 1 Tier 0 demoted becomes League 0 Tier 2.
			if( (League != 0 || Tier != 0) && Random.Range(0.0f, 1.0f) > 0.7f)
			{
				if(Random.Range(0.0f, 1.0f) < 0.5f) //승급;;
				{
					Tier += 1;
					if(Tier >= 3)
					{
						Tier = 0;
						League += 1;
						if(League >= 10)
						{
							League = 9;
							Tier = 2;
						}
					}
				}
				else	//강등;;
				{	
					Tier -= 1;
					if(Tier < 0)
					{
						Tier = 2;
						League -= 1;
						if(League < 0)
						{
							League = 0;
							Tier = 0;
						}
					}
				}
			}
			
			// This caps the result at League 9 Tier 2, even when no shift happened.
			if(League >= 9 && Tier >= 2)
			{
				League = 9;
				Tier = 2;
			}
			
			// The callback is registered before Match so that the reply reaches SetOpponent on
			// this object.
			GameServerManager.Instance.SetCallback(gameObject, "SetOpponent");
			GameServerManager.Instance.Match(Manager_Facebook.instance.ID, League, Tier);
		}
	}
	
	public void SetOpponent(PlayerData playerData)
	{
		WaitingOpponent = false;
		
		GameData.opponentInfo = playerData;
		GameData.OnRankGame = true;
		StartCoroutine(SetOpponentInCoroutine());
		
	}
	
	IEnumerator SetOpponentInCoroutine()
	{
		yield return new WaitForSeconds(Random.Range(2.0f, 5.0f));
		
		
		StartCoroutine(ShowParticleInCoroutine());
		
		Btn_GoToMainMenu.SetActive(false);
		
		Lbl_WaitingMessage.gameObject.SetActive(false);
		previewOpponent.gameObject.SetActive(true);
		FrequentFunction.PlayOneShotAudio("Audio/Etc/Elec",0.5f);
		previewOpponent.RenewUI(GameData.opponentInfo, true);
		
		Lbl_ReadyToFight.SetActive(true);
		
		// The int overload gives a whole-second wait of 4 to 7 seconds.
		yield return new WaitForSeconds(Random.Range(4, 8));
		
		//준비완료;;**
		Lbl_ReadyToFight.SetActive(false);
		
		
		//카운트 다운;;
		PS_CountDown.Hide(false);
		// CountIndex is decremented before each play, so the first frame is Length-3 and the last
		// is 0. With 5 animations, it plays 2, 1, 0.
		int CountIndex = PS_CountDown.animations.Length-2;
		while(true)
		{
			CountIndex -= 1;
			
			PS_CountDown.PlayAnim(CountIndex);
			
			PS_CountDown.transform.localScale = Vector3.zero;
			iTween.ScaleTo(PS_CountDown.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
			
			yield return new WaitForSeconds(1.25f);
			
			if(CountIndex <= 0 ) 
			{
				PS_CountDown.Hide(true);
				break;
			}
		}
	
		StartCoroutine(ShowParticleInCoroutine());
		FrequentFunction.PlayOneShotAudio("Audio/Etc/Elec",0.5f);
		
		yield return new WaitForSeconds(1.0f);
		GameData.SRankType = SpecialRankType.Normal;
		Mng_MainUI.instance.GameStart();		
	}
	
	
	IEnumerator ShowWaitingMessageInCoroutine()
	{
		Lbl_WaitingMessage.gameObject.SetActive(true);
		
		int Cnt = 0;		
		while(true)
		{
			Cnt++;
			
			string strDot = string.Empty;
			switch(Cnt%5)
			{	
				case 0:	strDot = string.Empty;	break;
				case 1:	strDot = ".";	break;
				case 2:	strDot = "..";	break;
				case 3:	strDot = "...";	break;
				case 4:	strDot = "....";	break;
			}
			
			Lbl_WaitingMessage.Text = Mng_Text.CombineString(Localization.instance.Get("WaitingMessage"), strDot);
			
			// Hiding the label in SetOpponentInCoroutine ends this loop at its next check.
			if( gameObject.activeInHierarchy == false ||
				Lbl_WaitingMessage.gameObject.activeInHierarchy == false) break;
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	IEnumerator ShowParticleInCoroutine()
	{
		GO_Particle.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		GO_Particle.SetActive(false);
	}

	

}
