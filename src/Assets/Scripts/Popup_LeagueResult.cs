/*
 * Fills a league-change popup. Init picks the up or down banner and title from the sign of UpDown,
 * then shows the given previous league and tier beside the user's current ones read from GameData.
 * ClosePopup destroys the popup.
 */
using UnityEngine;

public class Popup_LeagueResult : MonoBehaviour 
{
	public SpriteText Lbl_Title = null;
	
	public GameObject GO_UP = null;
	public GameObject GO_Down = null;
	
	public PackedSprite PS_BeforeLeague = null;
	public SpriteText Lbl_BeforeTier = null;
	
	public PackedSprite PS_CurrentLeague = null;
	public SpriteText Lbl_CurrentTier = null;
	
	public void Init(int UpDown, int beforeLeague, int beforeTier)
	{
		// Only a positive UpDown counts as promotion; zero takes the down branch.
		if(UpDown > 0) {
			GO_UP.SetActive(true);
			GO_Down.SetActive(false);
			Lbl_Title.Text = Localization.instance.Get("UpLeague");
		}
		else {
			GO_Down.SetActive(true);
			GO_UP.SetActive(false);
			Lbl_Title.Text = Localization.instance.Get("DownLeague");
		}
		
		PS_BeforeLeague.PlayAnim(beforeLeague);
		// Tiers are zero-based, so a beforeTier of 0 is shown as 1.
		Lbl_BeforeTier.Text = Mng_Text.CombineString(Localization.instance.Get("Tier"), (beforeTier+1).ToString());

        PS_CurrentLeague.PlayAnim(GameData.user.League.get());
        Lbl_CurrentTier.Text = Mng_Text.CombineString(Localization.instance.Get("Tier"), (GameData.user.Tier.get()+1).ToString());
	}
	
	void ClosePopup()
	{
		Destroy(gameObject);
	}
}
