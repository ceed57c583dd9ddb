/*
 * Drives one row of the clan ranking list. SetRank or SetTodayUI picks the rank icon, background
 * and win marker. A click asks for confirmation before opening the clan's page, and FixedUpdate
 * blinks the rank-change arrow.
 */
using UnityEngine;

public class RankClanInfo : MonoBehaviour{
	public PackedSprite		PS_RankIcon;	// 순위 아이콘
	public SpriteText		Lbl_Rank;		// 순위 텍스트
	
	public PackedSprite		PS_Image;		// 트로피이미지
	public SpriteText		Lbl_ClanName;	// 클랜명
	public SpriteText		Lbl_DuelPoint;		// 이차대전점수
	public PackedSprite     PS_Arrow;		// 기존순위대비 추가표시 화살표
	public SpriteText		Lbl_RankInterval;		// 기존순위대비 추가표시 순위
    public PackedSprite     PS_BG;

	private float			NextAnimTime;
	
    public GameObject GO_Choco;
    public SpriteText Lbl_Choco;

    // Win
    public GameObject PS_Win;
	
	public string ClanID;
	
	public void SetRank(int RankIndex){

        // Ranks that have their own icon frame clear the text label, and ranks past the icon count
        // hide the icon instead.
        if (RankIndex < PS_RankIcon.animations.Length)
        {
            PS_RankIcon.PlayAnim(RankIndex);
            Lbl_Rank.Text = string.Empty;
        }
        else
        {
            PS_RankIcon.gameObject.SetActive(false);
        }

        // The marker is cleared first so that a reused row shows it only at index 0. Indexes 0 to
        // 2 get their own background, and all others share frame 3.
        PS_Win.SetActive(false);
        if(RankIndex == 0)
        {
            PS_Win.SetActive(true);
            PS_BG.PlayAnim(0);
        }
        else if(RankIndex == 1)
        {
            PS_BG.PlayAnim(1);
        }
        else if(RankIndex == 2)
        {
            PS_BG.PlayAnim(2);
        }
        else
        {
            PS_BG.PlayAnim(3);
        }
	}
    public void SetTodayUI()
    {
        PS_BG.PlayAnim(3);
        PS_RankIcon.gameObject.SetActive(false);

        PS_Win.SetActive(false);
    }
	
	#region callback
	private void Click_Btn(){
        if (string.IsNullOrEmpty(ClanID))
        {
            Mng_MessageBox.instance.CreateMessageBox_Error();
            return;
        }
        // GoToClanPage is named here as a string, so its name must stay in step with this
        // argument.
        Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QGoToClanPage"), gameObject, "GoToClanPage");
	}

    private void GoToClanPage()
    {
        EtcPlugInManager.instance.OpenUrl(Mng_Text.CombineString("http://afreeca.com/", ClanID));
    }
	#endregion
	
	public void Hide(){
		gameObject.SetActive(false);
	}
	
	void FixedUpdate(){
		if(PS_Arrow.gameObject.activeInHierarchy){		
			// Only frames 3 and up blink, and every 0.2 seconds frame 3 becomes 4 while any higher
			// frame becomes 3.
			if(PS_Arrow.CurAnimIndex >= 3){
				if(Time.time > NextAnimTime){
					NextAnimTime = Time.time + 0.2f;
					if(PS_Arrow.CurAnimIndex == 3){
						PS_Arrow.PlayAnim(4);
					}else{
						PS_Arrow.PlayAnim(3);
					}
				}
			}
		}
	}
}
