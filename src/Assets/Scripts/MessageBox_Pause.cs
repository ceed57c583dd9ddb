/*
 * Pause dialog: continue asks the scene's GameManager to resume and closes the dialog, while the
 * other two actions restore time scale, save game data, then load the main menu scene or quit.
 */
using UnityEngine;

public class MessageBox_Pause : MonoBehaviour
{
	public UIButton Btn_Block;

	bool  Quit;

	void  Start()
	{
		if( Btn_Block != null)
		{
			Btn_Block.Color = new Color( 0, 0, 0, 0.9f);
		}
	}

	void  Click_BtnContinue()
	{
		GameManager GM = FindObjectOfType(typeof(GameManager)) as GameManager;
		if( GM != null)
		{
			GM.ContinueGame();
		}
		Destroy( gameObject);
	}

	void  Click_BtnGoToMain()
	{
		if(Quit)	return;
		Quit = true;

		// Resetting to 1 matters for quitting too, because Invoke counts scaled time, so at time
		// scale 0 the delayed QuitGame would never run.
		Time.timeScale = 1;
		GameData.SaveGameData();

		Application.LoadLevel("2_MainMenu");
	}

	void  Click_BtnQuit()
	{
		if(Quit)	return;
		Quit = true;

		Time.timeScale = 1;
		GameData.SaveGameData();

		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		FrequentFunction.PlayOneShotAudio("Audio/Voice/Quit");
		Invoke("QuitGame", 0.5f);
	}

	void  QuitGame()
	{
		Application.Quit();
	}
}
