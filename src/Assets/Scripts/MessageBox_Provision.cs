/*
 * Terms-agreement dialog: it fills two labels from text assets and keeps OK hidden until both
 * toggles show animation index 1. OK then stores Provision = 1 in PlayerPrefs, starts the title
 * screen's login and destroys the dialog.
 */
using UnityEngine;

public class MessageBox_Provision : MonoBehaviour
{
	public TextAsset TA_Provision;
	public TextAsset TA_GetInformation;
	public UIButton Btn_OK;
	public UIStateToggleBtn TBtn_AgreeProvision;
	public UIStateToggleBtn TBtn_AgreeGetInformation;

	public SpriteText Lbl_Provision;
	public SpriteText Lbl_GetInformation;

	void Start()
	{
		Lbl_Provision.Text = TA_Provision.text;
		Lbl_GetInformation.Text = TA_GetInformation.text;

		Btn_OK.Hide(true);
	}

	void ClickToggleBtn()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		if(TBtn_AgreeProvision.CurAnimIndex == 1 && TBtn_AgreeGetInformation.CurAnimIndex == 1)
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/UpgradeSuccess");
			Btn_OK.Hide(false);
		}
		else
		{
			Btn_OK.Hide(true);
		}
	}

	void Click_BtnOK()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		// Both toggles are checked again here, so OK does nothing unless both still read index 1
		// at the moment of the press.
		if(TBtn_AgreeProvision.CurAnimIndex != 1 || TBtn_AgreeGetInformation.CurAnimIndex != 1)
		{
			return;
		}
		PlayerPrefs.SetInt("Provision", 1);
		
		Mng_Title Title = FindObjectOfType(typeof(Mng_Title)) as Mng_Title;
		if( Title != null)
		{
			Title.StartLogin();
		}

		Destroy(gameObject);
	}

}
