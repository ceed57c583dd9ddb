/*
 * Displays the player's league, tier and rank-point bar, and can animate the bar from a previous
 * state to the one stored in GameData.user. ShowCurrentState draws the given state at once, then
 * either allows closing or starts RefreshUIInCoroutine. That coroutine moves the bar, wraps it
 * when the league or tier changed, shows the up or down banner and may mail a promotion reward.
 * FixedUpdate meanwhile refreshes the duel bonus label, spins two light sprites and plays tick
 * sounds chosen by EffectType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_LeagueInfo : MonoBehaviour
{
	#region Top
	public SpriteText		Lbl_DuelBonusRate;
	public SpriteText   	Lbl_Title;
	public GameObject		GO_UP;
	public GameObject		GO_Down;
	#endregion
	
	public Transform		Tf_LightFront;
	public Transform		Tf_LightBack;
	public SpriteText		Lbl_SeasonName;
	public PackedSprite		PS_CurrentLeague;
	public SpriteText		Lbl_CurrentLeague;
	public PackedSprite[]	PS_Tiers;
	public SpriteText		Lbl_CurrentTier;
	#region RankPoint
	public UIProgressBar	Prg_RankPoint;
	#endregion
	
	/// <summary>
	/// Set only when no animation runs or after it ends, so ClosePopup ignores clicks during the
	/// bar animation.
	/// </summary>
	private bool	CanClosePopup = false;
	private int		EffectType		= 0;	// 0: Nothing, 1: RankPointUp 2:RankPointDown
	/// <summary>
	/// Earliest Time.time for the next tick sound, spacing ticks at least 0.075 seconds apart.
	/// </summary>
	private float	NextAudioTime	= 0.0f;
	
	private void	FixedUpdate()
	{
		float duelBonusRate = 0f;
		if(GameData.SelectedAnimalType >= 0)
		{
			float movingSpeed = 0f;
			float goldBonusRate = 0f;
			
			AbilityData.GetAnimalAbilities(GameData.SelectedAnimalType, ref movingSpeed, ref duelBonusRate, ref goldBonusRate);
		}
		
		float duelBonusRate_bird = 0f;
		if(GameData.SelectedBirdType >= 0)
		{
			AbilityData.GetBirdAbilities(GameData.SelectedBirdType, ref duelBonusRate_bird);
		}
		
		// Bonus is 5% per league plus 1% per tier plus pet bonuses, e.g. league 2, tier 3 and no
		// pets give 0.13, shown as 13.
		float duelBonusRateNow = 	GameData.user.League.get() * 0.05f +
									GameData.user.Tier.get() * 0.01f + 
									duelBonusRate + duelBonusRate_bird;
		
		Lbl_DuelBonusRate.Text = string.Format(Localization.instance.Get("DuelBonusRate"), (duelBonusRateNow*100f).ToString("N0"));
		
		// The two lights turn in opposite directions at different speeds.
		Tf_LightFront.Rotate(Vector3.forward*Time.deltaTime*-8.0f);
		Tf_LightBack.Rotate(Vector3.forward*Time.deltaTime*4.0f);
		
		switch(EffectType)
		{
		case 1:
			if( Time.time > NextAudioTime)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/RankPointUp");
				NextAudioTime = Time.time+0.075f;
			}
			break;
			
		case 2:
			if( Time.time > NextAudioTime)
			{
				FrequentFunction.PlayOneShotAudio("Audio/Etc/RankPointDown");
				NextAudioTime = Time.time+0.075f;
			}
			break;
		}
	}
	
	public void	ShowCurrentState( int league, int tier, int rankpoint, bool showChanging, int changingResult)
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/PopupLeague");
		
		HideTopUI();

		// Rank points become the offset above the league and tier's down cut line, clamped to
		// 0..100 for the bar, e.g. 1230 against a 1200 cut line gives 30.
		rankpoint = rankpoint - GameData.GetLeagueDownCutLine(league, tier);
		if(rankpoint < 0)
		{
			rankpoint = 0;
		}
		else if(rankpoint > 100)
		{
			rankpoint = 100;
		}

		SetUIImmediately(league, tier, rankpoint);		
		if(!showChanging)
			CanClosePopup = true;
		else
		{
			// The target is the stored user state, run through the same clamp as the starting
			// value.
			int currentRankPoint = GameData.user.RankPoint.get();
			currentRankPoint = currentRankPoint - GameData.GetLeagueDownCutLine(GameData.user.League.get(), GameData.user.Tier.get());
			if(currentRankPoint < 0)
			{
				currentRankPoint = 0;
			}
			else if(currentRankPoint > 100)
			{
				currentRankPoint = 100;
			}

			StartCoroutine(RefreshUIInCoroutine(rankpoint / 100.0f, currentRankPoint / 100.0f, changingResult));
		}
	}
	
	/// <summary>
	/// Fractions are bar positions in 0..1; changingResult is positive for a promotion, negative
	/// for a demotion and zero for no change.
	/// </summary>
	private IEnumerator RefreshUIInCoroutine(float start, float finish, int changingResult)
	{
		// Short pause so the popup is visible before the bar moves.
		yield return new WaitForSeconds(0.5f);
		
		float progress = start;
		Prg_RankPoint.Value = progress;
		
		// The bar moves 0.35 of its length per second of deltaTime.
		float Speed = 0.35f;
		if(changingResult == 0) // Not Changed
		{
			if(start < finish)
			{
				EffectType = 1;
			}
			else
			{
				EffectType = 2;
			}
		}
		else if(changingResult > 0) // Up League
		{
			EffectType = 1;
		}
		else // Down League
		{
			EffectType = 2;
		}

		while(true)
		{
			if(changingResult == 0) // Not Changed
			{
				if(start < finish)
				{
					progress += Time.deltaTime*Speed;
					if(progress >= finish)
						progress = finish;
				}
				else
				{
					progress -= Time.deltaTime*Speed;
					if(progress <= finish)
						progress = finish;
				}
			}
			else if(changingResult > 0) // Up League
			{
				// On a promotion with the bar above its target, it first runs up to full, wraps to
				// empty and shows the new state; after the wrap progress sits below finish, so the
				// plain climb below takes over. If the bar already starts at or below its target,
				// it just climbs, with no banner and no reward.
				if(progress > finish)
				{
					progress += Time.deltaTime*Speed;
					if(progress >= 1.0f)
					{
						progress = 0.0f;
						
						SetCurrentState();
						
						GO_UP.SetActive(true);
						Lbl_Title.gameObject.SetActive(true);
						
						Lbl_Title.Text = Localization.instance.Get("UpLeague");
						
						FrequentFunction.PlayOneShotAudio("Audio/Etc/RankUp");

						int CurrentCutLine = GameData.GetLeagueDownCutLine(GameData.user.League.get(), GameData.user.Tier.get());
						// BestRankPoint records the highest cut line already rewarded, so reaching
						// the same league and tier again pays nothing.
						if(GameData.user.BestRankPoint.get() < CurrentCutLine)
						{
							GameData.user.BestRankPoint.set(CurrentCutLine);

							int Gold = 0;
							int Cash = 0;
							// Tier 0 of a league pays cash equal to league plus one for leagues 0
							// to 9; other leagues give no cash.
							if(GameData.user.Tier.get() == 0)	// First
							{
								switch(GameData.user.League.get())
								{
								case 0:
									Cash = 1;
									break;
								case 1:
									Cash = 2;
									break;
								case 2:
									Cash = 3;
									break;
								case 3:
									Cash = 4;
									break;
								case 4:
									Cash = 5;
									break;
								case 5:
									Cash = 6;
									break;
								case 6:
									Cash = 7;
									break;
								case 7:
									Cash = 8;
									break;
								case 8:
									Cash = 9;
									break;
								case 9:
									Cash = 10;
									break;
								}

								if(Cash > 0)
								{
									string Sender = Localization.instance.Get("Mailbox_Sender_Center");
									string Message = string.Format(Localization.instance.Get("Mailbox_Message_UpLeague"), Cash.ToString());
									GameData.AddGift((int)GiftType.Cash, Cash, Sender, Message, 90, string.Empty, Localization.instance.Get("RewardUpLeague"));

									FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
								}
							}
							else
							{
								// Other tiers pay gold: (league+1)*1000 + (tier-1)*500, e.g.
								// league 2, tier 3 gives 3000 + 1000 = 4000.
								Gold = (GameData.user.League.get()+1)*1000;
								Gold += (GameData.user.Tier.get()-1)*500;

								if(Gold > 0)
								{
									string Sender = Localization.instance.Get("Mailbox_Sender_Center");
									string Message = string.Format(Localization.instance.Get("Mailbox_Message_UpTier"), Gold.ToString());
									
									
									GameData.AddGift((int)GiftType.Gold, Gold, Sender, Message, 90, string.Empty, Localization.instance.Get("RewardUpTier"));
									FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
								}
							}

							GameData.SaveGameData();
						}
					}
				}
				else
				{
					progress += Time.deltaTime*Speed;
					if(progress >= finish)
						progress = finish;
				}
			}
			else
			{
				// Demotion mirrors the promotion: the bar drains to empty, wraps to full, shows
				// the lower state and banner, then falls to its target.
				if(progress < finish)
				{
					progress -= Time.deltaTime*Speed;
					if(progress <= 0.0f)
					{
						progress = 1.0f;
						
						SetCurrentState();
						
						GO_Down.SetActive(true);
						Lbl_Title.gameObject.SetActive(true);
						
						Lbl_Title.Text = Localization.instance.Get("DownLeague");
						
						FrequentFunction.PlayOneShotAudio("Audio/Etc/RankDown");
					}
				}
				else
				{
					progress -= Time.deltaTime*Speed;
					if(progress <= finish)
						progress = finish;
				}
			}
			
			Prg_RankPoint.Value = progress;
			Prg_RankPoint.Text = string.Format(Localization.instance.Get("RankPoint"), (progress*100.0f).ToString("N0"));
			
			// Every branch clamps progress to finish exactly, so this equality ends the loop.
			if(progress == finish)
				break;
			
			yield return new WaitForFixedUpdate();
		}
		
		// The final frame is redrawn from the stored user state, overwriting whatever
		// SetCurrentState left.
		int League		= GameData.user.League.get();
		int Tier		= GameData.user.Tier.get();
		int RankPoint	= GameData.user.RankPoint.get();

		RankPoint = RankPoint - GameData.GetLeagueDownCutLine(League, Tier);
		if(RankPoint < 0)
		{
			RankPoint = 0;
		}
		else if(RankPoint > 100)
		{
			RankPoint = 100;
		}

		SetUIImmediately(League, Tier, RankPoint);
		
		// Stops the tick sounds in FixedUpdate.
		EffectType = 0;
		
		yield return new WaitForSeconds(1.0f);
		
		CanClosePopup = true;
	}

	private void	SetUIImmediately( int League, int Tier, int RankPoint )
	{
		Lbl_SeasonName.Text		= Mng_Text.CombineString(Localization.instance.Get("Season"), GameData.game.SeasonName);
		PS_CurrentLeague.PlayAnim(League);
		Lbl_CurrentLeague.Text	= Localization.instance.Get(Mng_Text.CombineString("LeagueName", League.ToString()));
		for(int i=0; i<PS_Tiers.Length; ++i)
		{
			PS_Tiers[i].PlayAnim(0);
		}
		// Tier is zero-based: the first Tier+1 pips are lit, so PS_Tiers needs at least Tier+1
		// entries.
		for(int i=0; i<Tier+1; ++i)
		{
			PS_Tiers[i].PlayAnim(1);
		}
		
		Lbl_CurrentTier.Text	= Mng_Text.CombineString(Localization.instance.Get("Tier"), (Tier+1).ToString());
		
		Prg_RankPoint.Value	= RankPoint/100.0f;
		Prg_RankPoint.Text	= string.Format(Localization.instance.Get("RankPoint"), (RankPoint));
	}
	
	/// <summary>
	/// Redraws league and tier from GameData.user without touching the bar or season label; used at
	/// the wrap point of the animation.
	/// </summary>
	private void	SetCurrentState( )
	{
		int League = GameData.user.League.get();
		int Tier = GameData.user.Tier.get();

		PS_CurrentLeague.PlayAnim(League);
		Lbl_CurrentLeague.Text	= Localization.instance.Get(Mng_Text.CombineString("LeagueName", League.ToString()));
		for(int i=0; i<PS_Tiers.Length; ++i)
		{
			PS_Tiers[i].PlayAnim(0);
		}
		for(int i=0; i<Tier+1; ++i)
		{
			PS_Tiers[i].PlayAnim(1);
		}
		
		Lbl_CurrentTier.Text	= Mng_Text.CombineString(Localization.instance.Get("Tier"), (Tier+1).ToString());
	}
	
	public void	ShowNextState( )
	{
		HideTopUI();
	}
	
	private void	HideTopUI( )
	{
		Lbl_Title.gameObject.SetActive(false);
		GO_UP.SetActive(false);
		GO_Down.SetActive(false);
	}

	private void	ClosePopup( )
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOff");
		
		// The click sound always plays, but the popup only closes once CanClosePopup is set.
		if(CanClosePopup)
			Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Hides the same title and banners as HideTopUI.
	/// </summary>
	private void CloseMessagePopup( )
	{
		Lbl_Title.gameObject.SetActive(false);
		GO_UP.SetActive(false);
		GO_Down.SetActive(false);
	}
}
