/*
 * Fills one row of the user ranking list. SetUITop100 or SetTodayUI picks the rank icon and
 * background band. A click logs a Flurry event and opens the friend info popup for UserID, and
 * FixedUpdate blinks the rank-change arrow.
 */
using UnityEngine;

public class RankUserInfo : MonoBehaviour{
	
	public PackedSprite		PS_RankIcon;	// 순위 아이콘
	public SpriteText		Lbl_Rank;		// 순위 텍스트
	
	public PackedSprite		PS_Image;		// 트로피이미지
	public SpriteText		Lbl_NickName;	// 유저명
	public SpriteText		Lbl_DuelPoint;		// 이차대전점수
	public PackedSprite     PS_Arrow;		// 기존순위대비 추가표시 화살표
	public SpriteText		Lbl_RankInterval;		// 기존순위대비 추가표시 순위	
    public PackedSprite     PS_BG;
	
	public string	UserID;
	
	private float	NextAnimTime;
	
	public void SetUITop100(int RankIndex){
		if(RankIndex < PS_RankIcon.animations.Length){
			PS_RankIcon.PlayAnim(RankIndex);
			Lbl_Rank.Text = string.Empty;
        }
        else
        {
            PS_RankIcon.gameObject.SetActive(false);
        }
        // Bands by zero-based index are 0–9 for frame 0, 10–29 for frame 1, 30–59 for frame 2 and
        // later indexes for frame 3. For example, index 45 uses frame 2.
        if (RankIndex < 10)
        {
            PS_BG.PlayAnim(0);
        }
        else if (RankIndex < 30)
        {
            PS_BG.PlayAnim(1);
        }
        else if (RankIndex < 60)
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
    }
	
	#region private method
	private void Click_Btn(){
        Manager_Flurry.Instance.LogEvent("Click_LeaderBoard_Ranker");
        // An empty ID shows an error box and skips the popup, but the click was already logged.
        if (string.IsNullOrEmpty(UserID))
        {
            Mng_MessageBox.instance.CreateMessageBox_Error();
            return;
        }
		Mng_MainUI.instance.SetTargetUser(UserID, string.Empty);		
		Mng_Popup.instance.Show_PopupFriendInfo();	
	}
	#endregion
	
	#region public interface
	public void Hide(){
		gameObject.SetActive(false);
	}
	
	void FixedUpdate(){
		if(PS_Arrow.gameObject.activeInHierarchy){		
			// Frames 3 and 4 alternate every 0.2 seconds, and frames below 3 stay still.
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
	#endregion
}
