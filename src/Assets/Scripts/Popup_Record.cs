/*
 * Fills a profile popup once in Start from GameData: character portrait and text, rank game and
 * firing rates, kill-count nickname progress, the DAUCount value, pet book progress and invited
 * friends. It also offers a character change for 20 cash, which goes through a confirmation box. A
 * further button claims annuity gold while eventData.Annuity is 0, using the amount Start computes
 * into AnnuityPrice from DAUCount. The button handlers therefore rely on Start having run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_Record : MonoBehaviour {
	public PackedSprite PS_Character;
	public SpriteText Lbl_CharacterType;
	public SpriteText Lbl_CharacterTypeExplanation;
	
	public SpriteText Lbl_NickName;
	public SpriteText Lbl_KillCount;

	public UIProgressBar Prg_NickName;

	public SpriteText Lbl_DAUCount;
	public SpriteText Lbl_Annuity;

	public SpriteText Lbl_BestScore;
	public SpriteText Lbl_TotalPlay;
	public SpriteText Lbl_WinPlay;
	public SpriteText Lbl_WinRate;

	public SpriteText Lbl_TotalFire;
	public SpriteText Lbl_ValidRate;
	public SpriteText Lbl_CriticalRate;

	public SpriteText Lbl_TopPoint;

	public SpriteText Lbl_KillCount1;

	public SpriteText Lbl_Book;
	public UIProgressBar Prg_Book;

	public SpriteText Lbl_InviteFriend;

	/// <summary>
	/// Annuity amount set in Start and paid out by Click_BtnAnnuity.
	/// </summary>
	SInt AnnuityPrice = new SInt();

	void Start() {
		int TmpType = GameData.user.CharacterIndex;

		// Resets to full-texture UVs before swapping in the character texture, which is loaded
		// from the asset bundle by character index.
		PS_Character.SetUVs(new Rect(0,0,1,1));
		string TmpName = Mng_Text.CombineString("Txt_MyPlayer",TmpType.ToString());
		string TmpPath = Mng_Text.CombineString("AssetBundle/Textures/",TmpName);
		PS_Character.SetTexture(Manager_AssetBundle.instance.GetObject(TmpPath,"Prefabs",TmpName,typeof(Texture2D)) as Texture2D);
		
		string TmpCName = "[" + Localization.instance.Get(Mng_Text.CombineString("CharacterName",TmpType.ToString())) + "]";
		Lbl_CharacterType.Text = TmpCName;
		Lbl_CharacterTypeExplanation.Text = Localization.instance.Get(Mng_Text.CombineString("CharacterExplanation",TmpType.ToString()));
		
		Lbl_BestScore.Text = GameData.user.BestDamage.get().ToString("N0");
		
		// Each rate is computed only when its denominator is nonzero; otherwise a dash is shown.
		if(GameData.record.TotalRankGame.get() > 0) {
			Lbl_TotalPlay.Text = GameData.record.TotalRankGame.get().ToString("N0");
			Lbl_WinPlay.Text = GameData.record.WinRankGame.get().ToString("N0");
			
			float WinRate = (float)GameData.record.WinRankGame.get() / (float)GameData.record.TotalRankGame.get();
			Lbl_WinRate.Text = (WinRate*100.0f).ToString("N2") +"%";
			
			// Color bands: below 25% red, below 50% yellow, below 75% white, otherwise green.
			// Exactly 0.5 is white.
			if(WinRate < 0.25f) {
				Lbl_WinRate.SetColor(Color.red);
			}
			else if(WinRate < 0.50f) {
				Lbl_WinRate.SetColor(Color.yellow);
			}
			else if(WinRate < 0.75f) {
				Lbl_WinRate.SetColor(Color.white);
			}
			else {
				Lbl_WinRate.SetColor(Color.green);
			}
		}
		else {
			Lbl_TotalPlay.Text = "-";
			Lbl_WinPlay.Text = "-";
			Lbl_WinRate.Text = "-";
		}
		
		if(GameData.record.TotalFire.get() > 0) {
			Lbl_TotalFire.Text = GameData.record.TotalFire.get().ToString("N0");
			
			float ValidRate = (float)GameData.record.ValidFire.get() / (float)GameData.record.TotalFire.get();
			Lbl_ValidRate.Text = (ValidRate*100.0f).ToString("N2") +"%";
			
			if(ValidRate < 0.25f) {
				Lbl_ValidRate.SetColor(Color.red);
			}
			else if(ValidRate < 0.50f) {
				Lbl_ValidRate.SetColor(Color.yellow);
			}
			else if(ValidRate < 0.75f) {
				Lbl_ValidRate.SetColor(Color.white);
			}
			else {
				Lbl_ValidRate.SetColor(Color.green);
			}
			
			// The critical rate is relative to valid fire, not total fire, so it needs its own
			// zero check.
			if(GameData.record.ValidFire.get() > 0) {
				float CriticalRate = (float)GameData.record.CriticalFire.get() / (float)GameData.record.ValidFire.get();
				Lbl_CriticalRate.Text = (CriticalRate*100.0f).ToString("N2") +"%";
				
				if(CriticalRate < 0.25f) {
					Lbl_CriticalRate.SetColor(Color.red);
				}
				else if(CriticalRate < 0.50f) {
					Lbl_CriticalRate.SetColor(Color.yellow);
				}
				else if(CriticalRate < 0.75f) {
					Lbl_CriticalRate.SetColor(Color.white);
				}
				else {
					Lbl_CriticalRate.SetColor(Color.green);
				}
			}
			else {
				Lbl_CriticalRate.Text = "-";
			}
		}
		else {
			Lbl_TotalFire.Text = "-";
			Lbl_ValidRate.Text = "-";
			Lbl_CriticalRate.Text = "-";
		}
		
		double TmpKillCount = GameData.record.KillCount;
		int TmpIndex = 0;
		float TmpPrg = 0;
		// GetNickNameIndex turns the kill count into a nickname index and a progress fraction,
		// shown below as a whole percent.
		GameData.GetNickNameIndex(TmpKillCount,ref TmpIndex,ref TmpPrg);
		Lbl_NickName.Text = Localization.instance.Get(Mng_Text.CombineString("NickName",TmpIndex.ToString()));
		Lbl_KillCount.Text = string.Format(Localization.instance.Get("KillCount"),TmpKillCount.ToString("N0"));
		Prg_NickName.Value = TmpPrg;
		Prg_NickName.Text = Mng_Text.CombineString((TmpPrg*100.0f).ToString("N0"),"%");

		int TmpDAU = GameData.record.DAUCount.get();
		Lbl_DAUCount.Text = string.Format(Localization.instance.Get("DAUCount"),TmpDAU.ToString("N0"));

		// Annuity = 1000*(1+0.01*D) + 0.8*D², truncated to int and capped at 10000, where D is
		// DAUCount. D=10 gives 1100 + 80 = 1180, and D=100 reaches exactly 10000. From D=101 the
		// cap applies.
		AnnuityPrice.set(((int)(1000*(1+0.01f*TmpDAU)+TmpDAU*TmpDAU*0.8f)));
		if(AnnuityPrice.get() > 10000) {
			AnnuityPrice.set(10000);
		}
		Lbl_Annuity.Text = AnnuityPrice.get().ToString("N0");

		Lbl_TopPoint.Text = string.Format(Localization.instance.Get("TopPointFormat"),GameData.user.TopPoint.get().ToString("N0"));

		Lbl_KillCount1.Text = string.Format(Localization.instance.Get("KillCount"),TmpKillCount.ToString("N0"));

		int TmpPurchasePet = GameData.GetCountOfPurchasePet();
		// The book label and bar may be unset, so each is null-checked.
		if(Lbl_Book != null) {
			Lbl_Book.Text = string.Format(Localization.instance.Get("IllustratedBookPetCount1"),TmpPurchasePet.ToString("N0"));
		}

		if(Prg_Book != null) {
			// Fraction of all pet types that have been purchased.
			float TmpBookPrg = (float)TmpPurchasePet/(float)VC_Function.GetTotalCountOfPets();
			Prg_Book.Value = TmpBookPrg;
			Prg_Book.Text = string.Format(Localization.instance.Get("IllustratedBookPrgValue"),(TmpBookPrg*100).ToString("N0"));
		}

		Lbl_InviteFriend.Text = string.Format(Localization.instance.Get("InviteFriendFormat"),GameData.user.InviteFriend.ToString("N0"));

		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
	}

	void Click_BtnChangeCharacter() {
		int TmpPrice = 20;
		if(Mng_MainUI.instance.IsEnoughCash(TmpPrice)) {
			// Opens a money confirmation box with this gameObject and the name ChangeCharacter.
			// Without enough cash, the popup just closes.
			Mng_MessageBox.instance.CreateMessageBox_ConsumeMoney(0,TmpPrice,Localization.instance.Get("QChangeCharacter"),gameObject,"ChangeCharacter",0);
		}
		else {
			ClosePopup();
		}
	}

	void ChangeCharacter() {
		int TmpType = 0;
		// Redraws from 0..9 until the index differs from the current one, so a change always picks
		// a different character.
		while(true) {
			TmpType = Random.Range(0,10);
			if(TmpType != GameData.user.CharacterIndex) {
				break;
			}
		}

		GameData.user.CharacterIndex = TmpType;
		// Calls PurchaseCash with -20, the same amount checked before confirmation.
		GameData.PurchaseCash(-20);
		GameData.SaveGameData();
		Mng_MainUI.instance.Renew_Wallet(false);
		Mng_MainUI.instance.Renew_User();
		Mng_MainUI.instance.MngMainMenu.RenewCharacter();

		FrequentFunction.PlayOneShotAudio("Audio/Voice/Player/" + TmpType.ToString() + "/" + Random.Range(0,2).ToString() );
		FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");

		Manager_Flurry.Instance.LogEvent("Func_ChangeCharacter");

		ClosePopup();
	}

	void Click_BtnAnnuity() {
		// Claimable only while Annuity is 0. Claiming adds 1 and saves, so later taps get the
		// refusal message.
		if(GameData.eventData.Annuity.get() == 0) {
			GameData.PurchaseGold(AnnuityPrice.get(), 0);
			Mng_MainUI.instance.Renew_Wallet(false);

			FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");
			GameData.eventData.Annuity.Add(1);
			GameData.SaveGameData();

			Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("GetAnnuity"),AnnuityPrice.get().ToString("N0")));

			Dictionary <string,string> TmpData = new Dictionary <string,string>();

			TmpData.Add("Day",GameData.record.DAUCount.get().ToString());
			Manager_Flurry.Instance.LogEvent("Func_Annuity",TmpData);
		}
		else {
			FrequentFunction.PlayOneShotAudio("Audio/Etc/CanNot");
			Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(Localization.instance.Get("CanNotGetAnnuity")));
		}
	}

	void ClosePopup() {
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOff");
		GameObject.Destroy(gameObject);
	}
}
