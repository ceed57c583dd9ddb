/*
 * Runs a breakable box popup. Each hit raises GameData.eventData.RandomBoxHP toward 1000, and the
 * remaining HP drives a label, a progress bar and an egg animation. Start refuses to open within
 * three hours of the last break, measured on server time; it shows the wait and closes. Once HP
 * reaches 1000, the next hit resets HP, stamps the break time, saves, and mails a random gold gift
 * before closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_RandomBox : MonoBehaviour {
	public SpriteText Lbl_HP;
	public UIProgressBar Prg_HP;

	public Transform Tf_Egg;
	public PackedSprite PS_Egg;

	/// <summary>
	/// Hits since the last save. Every 50th hit saves, so at most 49 hits go unsaved between saves.
	/// </summary>
	int HitCount = 0;

	void Start() {
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		System.TimeSpan TmpTimeSpan = GameServerManager.Instance.GetCurrentServerTime() - GameData.eventData.RandomBoxTime;
		// The box opens when 3 hours (10800 s) have passed, or when the stored time is later than
		// server time (a negative span).
		if(TmpTimeSpan.TotalSeconds >= 3600.0*3 || TmpTimeSpan.TotalSeconds < 0) {
			RenewUI();
		}
		else {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			// The wait is shown as 2 minus hours, 59 minus minutes and 59 minus seconds of the
			// elapsed span: after 1 h 20 m 10 s it shows 1, 39, 49.
			double RemainHours = (2 - (TmpTimeSpan.Hours%24));
			double RemainMinutes = (59 - (TmpTimeSpan.Minutes%60));
			double RemainSeconds = (59 - (TmpTimeSpan.Seconds%60));
			Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("FullRandomBox"),RemainHours.ToString("N0"),RemainMinutes.ToString("N0"),RemainSeconds.ToString("N0")));
			Click_BtnClose();
		}
	}

	void RenewUI() {
		// RandomBoxHP counts damage taken, so remaining HP is 1000 minus it. At 300 damage, 700
		// remains and the rate is 0.7. That is not above 0.7, so the label turns yellow; it is
		// above 0.5, so animation 0 plays.
		int RemainHP = 1000-GameData.eventData.RandomBoxHP.get();
		float RateOfHP = (float)RemainHP/(float)1000;

		Lbl_HP.Text = RemainHP.ToString("N0");
		Prg_HP.Value = RateOfHP;

		if(RateOfHP > 0.7f){
			Lbl_HP.SetColor(Color.green);
		}else if(RateOfHP > 0.3f){
			Lbl_HP.SetColor(Color.yellow);
		}else{
			Lbl_HP.SetColor(Color.red);
		}

		if(RateOfHP > 0.5f){
			PS_Egg.PlayAnim(0);
		}else{
			PS_Egg.PlayAnim(1);
		}

	}

	void BreakRandomBox() {
		// Below 1000 a hit adds one point. At 999 the hit brings it to 1000 and shows 0, and the
		// next call breaks the box.
		if(GameData.eventData.RandomBoxHP.get() < 1000) {
			FrequentFunction.PlayOneShotAudio("Audio/Hit" + Random.Range(0,2).ToString(),0.35f);
			GameData.eventData.RandomBoxHP.Add(1);
			RenewUI();
			StartCoroutine(ShakeInCoroutine());
			HitCount += 1;
			if(HitCount % 50 == 0) {
				HitCount = 0;
				GameData.SaveGameData();
			}
		}
		else {
			GameData.eventData.RandomBoxHP.set(0);
			GameData.eventData.RandomBoxTime = GameServerManager.Instance.GetCurrentServerTime();
			GameData.SaveGameData();

			int Type = 0;
			float TmpRandomNumber = Random.Range(0.0f,1.0f);
			// The cumulative thresholds give 2500 gold at 55%, 5000 at 25%, 7500 at 15% and 10000
			// at 5%.
			if(TmpRandomNumber <= 0.55f) {
				Type = 0;
			}
			else if(TmpRandomNumber <= 0.80f) {
				Type = 1;
			}
			else if(TmpRandomNumber <= 0.95f) {
				Type = 2;
			}
			else {
				Type = 3;
			}

			int TmpGold = 0;
			switch(Type) {
			case 0:
				TmpGold = 2500;
				break;
			case 1:
				TmpGold = 5000;
				break;
			case 2:
				TmpGold = 7500;
				break;
			case 3:
				TmpGold = 10000;
				break;
			}

			if(TmpGold > 0) {
				string TmpTitle = Localization.instance.Get("Mailbox_Sender_RandomBox");
				string TmpExplanation = string.Format(Localization.instance.Get("Mailbox_Message_RandomBox"),TmpGold.ToString());
				// The reward arrives as a gift through AddGift; it is not added to the wallet
				// here.
				GameData.AddGift((int)GiftType.Gold,TmpGold,TmpTitle,TmpExplanation,90,string.Empty,string.Format(Localization.instance.Get("RewardRandomBox"),Localization.instance.Get("Luck"+Type.ToString())));

				FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
				Dictionary <string,string> TmpData = new Dictionary <string,string>();
				TmpData.Add("Type",Type.ToString());
				Manager_Flurry.Instance.LogEvent("Func_RandomBox",TmpData);
			}

			Click_BtnClose();
		}
	}

	/// <summary>
	/// Grows the HP label and the egg at 5 per second of frame time, from 1 to just past 1.25, then
	/// shrinks them back, stepping once per fixed update. Several quick hits run several copies on
	/// the same transforms.
	/// </summary>
	IEnumerator ShakeInCoroutine() {
		float TmpSize = 1.0f;

		while(true) {
			TmpSize += Time.deltaTime*5.0f;
			Lbl_HP.transform.localScale = Vector3.one*TmpSize;
			Tf_Egg.localScale = Vector3.one*TmpSize;
			if(TmpSize > 1.25f) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		while(true) {
			TmpSize -= Time.deltaTime*5.0f;
			Lbl_HP.transform.localScale = Vector3.one*TmpSize;
			Tf_Egg.localScale = Vector3.one*TmpSize;
			if(TmpSize <= 1.0f) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		// Snaps both to exactly 1, because the shrink loop can stop below 1.
		Lbl_HP.transform.localScale = Vector3.one;
		Tf_Egg.localScale = Vector3.one;
	}

	/// <summary>
	/// Saves before destroying, so hit progress made since the last 50-hit save is kept.
	/// </summary>
	void Click_BtnClose() {
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOff");
		GameData.SaveGameData();
		GameObject.Destroy(this.gameObject);
	}
}
