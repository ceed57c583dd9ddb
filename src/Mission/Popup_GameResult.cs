/*
 * Runs the end-of-game result popup. On start it records the game unless a cheat process is
 * detected, counts consecutive plays and shows ads. It blocks the OK button for one second, then
 * loads the main menu once. GetGold credits gold, plus any event bonus, and shows the amount.
 */
using UnityEngine;

public class Popup_GameResult : MonoBehaviour {
	public ResultInfo[] resultInfos = null;
    
	public SpriteText Lbl_Gold;

    bool OnLoadScene = false;

    public GameObject UI_RecordGame;
	// Use this for initialization
	void Start () {
		UI_RecordGame.SetActive(false);

        Mng_Audio mngAudio = FindObjectOfType(typeof(Mng_Audio)) as Mng_Audio;
        if (mngAudio != null) { mngAudio.SetVolume(0.05f); }

        // Result data, play counts and the cleared match state are saved only when no cheat
        // process is found.
        if (!AManager.instance.DetectCheatProcess()) {
            for (int i = 0; i < resultInfos.Length; i++) {
                resultInfos[i].SetData(i);
            }

            GameData.AddPlayCount();
            GameData.opponentInfo = null;
            GameData.OnRankGame = false;

            GameData.SRankType = SpecialRankType.Normal;
            GameData.ImmediatelyAfterPlay = true;

            GameData.SaveGameData();
        }
		// This counter goes up even when a cheat is detected. It reaches 3, 6, 9 and so on, and
		// each multiple of three shows an interstitial ad.
		GameData.ContinuousPlayCount++;
		
		
		if(AD_Admob.Instance != null) {
			Popup_HowToWin howtowin = FindObjectOfType(typeof(Popup_HowToWin)) as Popup_HowToWin;
			Popup_LeagueInfo leagueInfo = FindObjectOfType(typeof(Popup_LeagueInfo)) as Popup_LeagueInfo;
			// The banner is skipped while a how-to-win or league-info popup exists in the scene.
			if(howtowin == null && leagueInfo == null) {
				AD_Admob.Instance.ShowBanner();
			}
			if(GameData.ContinuousPlayCount > 0 && GameData.ContinuousPlayCount % 3 == 0) {
				AD_Admob.Instance.ShowInterstitial();
			}
		}
		StartCoroutine(WaitInCoroutine());
	}
	
	System.Collections.IEnumerator WaitInCoroutine()
	{
		// Reuses the load guard so that the OK button is ignored for the first second.
		OnLoadScene = true;
		yield return new WaitForSeconds(1f);
		OnLoadScene = false;
	}
	
	void Click_BtnOK()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
        if (OnLoadScene) { return; }
        // Setting the flag before loading keeps repeated clicks from starting a second scene load.
        OnLoadScene = true;
		
		if(AD_Admob.Instance != null) {
			AD_Admob.Instance.HideBanner();
		}
		
		Application.LoadLevel("2_MainMenu");
	}
	
	public void GetGold(float gold)
	{
		gold = Mathf.CeilToInt(gold);
		int additionalGold = 0;

		GameData.CheckEventFinishTime();
		if(GameData.game.eventType.get() == 1) {
			// For example, gold 10.2 rounds up to 11. With event type 1 and eventLevel 0.5, the
			// bonus is ceil(5.5) = 6, so 17 is credited and the label shows "+17".
			additionalGold = Mathf.CeilToInt(gold * GameData.game.eventLevel);
		}
		
		GameData.PurchaseGold( ((int)gold + additionalGold), 0);
		
		Lbl_Gold.Text = Mng_Text.CombineString("+", (gold + additionalGold).ToString("N0"));
		if(additionalGold > 0) {
			Lbl_Gold.SetColor(Color.yellow);
			Lbl_Gold.Text += string.Format(Localization.instance.Get("EventGold"), additionalGold.ToString("N0"));
		}
	}
	
	void Click_BtnPlayVideo()
	{
	}
	
	void Click_BtnUploadVideo()
	{
	}
}
