/*
 * Animates a duel-result popup. It counts total damage up, then adds the league bonus on top,
 * while a running duel-point total rises with both. For a best score it plays a shrinking,
 * fading-in badge with sounds. Clicks are ignored until the animation ends, and closing can open
 * the league info popup with the standing given to Init.
 */
using UnityEngine;
using System.Collections;

public class Popup_DuelPoint : MonoBehaviour
{
    public SpriteText Lbl_DuelPoint;
    public SpriteText Lbl_TotalDamage;
    public SpriteText Lbl_BonusPoint;
    public SpriteText Lbl_BonusRate;
    /// <summary>
    /// League standing before the duel, used only by the league info popup. The shorter Init leaves
    /// these at 0.
    /// </summary>
    int league = 0;
    int tier = 0;
    int rankpoint = 0;
    int changeResult = 0;

	bool CanClick;

	public PackedSprite PS_BestScore;
	public SpriteText Lbl_BestScore;
	SpecialRankType SRankType;

    public void Init(bool IsBestScore, int DuelPoint, int TotalDamage, int LeagueBonus, float LeagueBonusRate, int leagueBefore, int tierBefore, int rankPointBefore, int changingResult)
    {
        league = leagueBefore;
        tier = tierBefore;
        rankpoint = rankPointBefore;
        changeResult = changingResult;
        StartCoroutine(RenewInCoroutine(IsBestScore, DuelPoint, TotalDamage, LeagueBonus, LeagueBonusRate));
    }

    public void Init(bool IsBestScore, int DuelPoint, int TotalDamage, int LeagueBonus, float LeagueBonusRate)
    {
        StartCoroutine(RenewInCoroutine(IsBestScore, DuelPoint, TotalDamage, LeagueBonus, LeagueBonusRate));
    }


	IEnumerator RenewInCoroutine(bool IsBestScore, int DuelPoint, int TotalDamage, int LeagueBonus, float LeagueBonusRate)
	{	
		// The rank type is read once here, and ClosePopup uses the same value later.
		SRankType = GameData.SRankType;

        PS_BestScore.gameObject.SetActive(false);
        // Both phases count at half of DuelPoint per second. With DuelPoint 1000 that is 500 per
        // second, so 800 damage takes about 1.6 s and a 200 bonus about 0.4 s. A non-positive
        // DuelPoint gets a tiny positive speed so each loop still moves toward its target.
        float Speed = DuelPoint * 0.5f;
		if( Speed <= 0.0f )
			Speed = 0.001f;
		float SumPoint = 0.0f;
		float countedPoint = 0;
		Lbl_DuelPoint.Text = "0";
        Lbl_TotalDamage.Text = "0";
		Lbl_BonusPoint.Text = "0";

        // The rate is shown as a percentage, so 0.15 becomes "15".
        Lbl_BonusRate.Text = string.Format(Localization.instance.Get("DuelBonusRate"), (LeagueBonusRate * 100).ToString("N0"));

		while( true )
		{
			countedPoint += Speed * Time.deltaTime;
			SumPoint += Speed * Time.deltaTime;

            Lbl_TotalDamage.Text = countedPoint.ToString( "N0" );
            Lbl_DuelPoint.Text = SumPoint.ToString("N0");
			
			if ( countedPoint > TotalDamage )
			{
				countedPoint = TotalDamage;
				// The total snaps to the exact damage so the bonus phase starts from there.
				SumPoint = TotalDamage;

				break;
			}
			
			yield return new WaitForFixedUpdate();
		}
		
		countedPoint = 0;

        Lbl_TotalDamage.Text = TotalDamage.ToString("N0");
        Lbl_DuelPoint.Text = TotalDamage.ToString("N0");
		
		while( true )
		{
			countedPoint += Speed* Time.deltaTime;
			SumPoint += Speed* Time.deltaTime;
			
            Lbl_BonusPoint.Text = countedPoint.ToString("N0");
            Lbl_DuelPoint.Text = SumPoint.ToString("N0");
			
			if ( countedPoint > LeagueBonus )
			{
				countedPoint = LeagueBonus;
				// The total ends at DuelPoint itself, not at the sum of damage and bonus.
				SumPoint = DuelPoint;
				
				break;
			}
			
			yield return new WaitForFixedUpdate();
		}

        Lbl_BonusPoint.Text = LeagueBonus.ToString("N0");
        Lbl_DuelPoint.Text = DuelPoint.ToString("N0");

        if (IsBestScore)
		{
			PS_BestScore.gameObject.SetActive(true);

			if( SRankType == SpecialRankType.Today )
			{
				PS_BestScore.PlayAnim( 0 );
				Lbl_BestScore.Text = Localization.instance.Get("TodayBestDuelPoint");
			}
			else
			{
				PS_BestScore.PlayAnim( 1 );
				Lbl_BestScore.Text = Localization.instance.Get ("BestDuelPoin");
			}

			float AnimTime = 0.5f;
			Vector3 OriginScale = PS_BestScore.transform.localScale;
			// The badge starts at 40 times its scale (times the screen rate) at local position (0,
			// 0, -10). It then tweens over 0.5 s back to its own scale and to its original spot
			// shifted 5 units along negative z.
			PS_BestScore.transform.localScale = OriginScale * 40.0f * AManager.instance.ScreenRate;
			iTween.ScaleTo(PS_BestScore.gameObject,iTween.Hash("scale",OriginScale,"time",AnimTime,"easeType",iTween.EaseType.linear));

			Vector3 OriginPos = PS_BestScore.transform.position - Vector3.forward * 5.0f;
			PS_BestScore.transform.localPosition = Vector3.zero + new Vector3( 0.0f, 0.0f, -10.0f );
			iTween.MoveTo(PS_BestScore.gameObject, iTween.Hash("position",OriginPos,"time",AnimTime,"easeType",iTween.EaseType.linear));
			
			// Alpha 0 hides the badge and its label until the fade-ins bring them to full opacity.
			PS_BestScore.Color = new Color(255,255,255,0);
			Lbl_BestScore.Color = new Color(255,255,255,0);
			RenderingEffect.instance.FadeIn(PS_BestScore,AnimTime,1.0f);
			RenderingEffect.instance.FadeIn(Lbl_BestScore,AnimTime,1.0f);

			FrequentFunction.PlayOneShotAudio("Audio/Etc/BestScore0");
			
			yield return new WaitForSeconds(AnimTime);
			
			FrequentFunction.PlayOneShotAudio("Audio/Etc/BestScore1");

			yield return new WaitForSeconds(0.5f);
			
			FrequentFunction.PlayOneShotAudio(Mng_Text.CombineString("Audio/Voice/Wonder/",FrequentFunction.GetRandomValue(0,3).ToString()));
		}

		// Only now does ClosePopup respond.
		CanClick = true;
	}

	void ClosePopup()
	{
		if( CanClick == false )
			return;

		// Only for today's ranking does closing open the league info popup, using the standing
		// stored by Init.
		if( SRankType == SpecialRankType.Today )
		{
            Popup_LeagueInfo Clone = (Popup_LeagueInfo)Instantiate(Resources.Load("Prefabs/Play/UI/Popup_LeagueInfo", typeof(Popup_LeagueInfo)), Vector3.zero, Quaternion.identity);
            if (Clone != null)
            {
                Clone.ShowCurrentState(league, tier, rankpoint, true, changeResult);
            }
            
		}

        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
        Destroy(gameObject);
	}
}
