/*
 * Counts play time in a static PlayTime that AI and UI code compare against. It shows the seconds
 * left in a 60-second match and finishes the game at the limit.
 */
using UnityEngine;

public class Mng_Timer : MonoBehaviour
{
	// 텍스트 컴포넌트
	public SpriteText Lbl_Time;

	public static float PlayTime;					// 게임 플레이 시간

	private bool OnTimerAudio;

	// 초기화
	void Awake()
	{
		PlayTime = 0.0f;
		RefreshUI();
	}

	void FixedUpdate()
	{
		// 게임중이지 않으면, return
		if (GameManager.gameState != GameState.Play)
		{
			return;
		}

		// 타이머 증가
		PlayTime += Time.deltaTime;
		// 제한 시간이 있을 시 처리
		if (PlayTime > 60.0f)
		{
			// Clamped so the label never shows a negative time.
			PlayTime = 60.0f;

			GameManager gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
			if (gameManager != null)
			{
				gameManager.FinishGame();
			}

			Mng_Audio MyAudioMgr = FindObjectOfType(typeof(Mng_Audio)) as Mng_Audio;
			if (MyAudioMgr != null)
			{
				MyAudioMgr.Stop10SecondAudio();
			}
		}

		// Runs once per match: the flag stops the colour change and warning audio from repeating
		// after 10 seconds remain.
		if (!this.OnTimerAudio && PlayTime > 50.0f)
		{
			this.Lbl_Time.SetColor(Color.yellow);

			Mng_Audio MyAudioMgr = FindObjectOfType(typeof(Mng_Audio)) as Mng_Audio;
			if (MyAudioMgr != null)
			{
				MyAudioMgr.Play10SecondAudio();
			}
			this.OnTimerAudio = true;
		}

		RefreshUI();
	}

	private void RefreshUI()
	{
		// Shows the remaining seconds with two decimals. For example, PlayTime 12.5 gives 47.50.
		Lbl_Time.Text = (60.0f - PlayTime).ToString("N2");
	}
}
