/*
 * Dialog that takes a recommender ID. Empty input, or input containing any listed word, shows a
 * localized error and keeps the dialog open. Otherwise the text is saved under RecommendID, and
 * closing starts the title login.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class MessageBox_Recommend : MonoBehaviour
{
	public UITextField Txt_Input;

	void  Click_BtnOK()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

		if( string.IsNullOrEmpty(Txt_Input.Text))
		{
			Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("EmptyString"));
			return;
		}

		if( CheckCorrectString(Txt_Input.Text.ToString() ) == false)
		{
			return;
		}

		PlayerPrefs.SetString("RecommendID", Txt_Input.Text);
		Click_BtnClose();
	}

	bool  CheckCorrectString(string msg)
	{
		bool RightInput = true;

		// Each word is a regex pattern tested against the lowercased input, so it matches anywhere
		// as a substring; for example "Reselected" becomes "reselected" and matches "select".
		string[] DangerousWord = new string[]{ "delete", "drop", "update", "insert", "change", "alter", "select"};
		string lowerMsg = msg.ToLower();
		
		for(int i = 0; i < DangerousWord.Length; i++)
		{
			if(Regex.IsMatch(lowerMsg, DangerousWord[i]))
			{
				if( Mng_MessageBox.instance != null)
				{
					Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("XString"));
				}
				RightInput = false;
				
				break;
			}
		}

		 return RightInput;
	}

	void  Click_BtnClose()
	{
		Mng_Title Title = FindObjectOfType(typeof(Mng_Title)) as Mng_Title;
		if( Title != null)
		{
			Title.StartLogin();
		}

		Destroy( gameObject);
	}

}
