/*
 * Shows the FAQ text one page at a time. Start counts the TextAssets in a folder that depends on
 * the server type. Renew then loads page Index from that folder into the label, and the arrow
 * handlers keep Index between 0 and MaxPage-1. Any exception during Start destroys the popup.
 */
using UnityEngine;

public class Popup_FAQ : MonoBehaviour
{
	public SpriteText Lbl_FAQ;
	int Index;
	int MaxPage;
	void Start()
	{
		try
		{
			string path = GetPathOfFAQ();
			object[] textAssets = Resources.LoadAll(path, typeof(TextAsset));
			// MaxPage counts every TextAsset in the folder, so Renew finds a page only if the
			// files are named FAQ0 up to FAQ(MaxPage-1).
			MaxPage = textAssets.Length;
			Renew();
		}
		catch
		{
			Click_BtnClose();
		}
	}

	void Renew()
	{
		string path = GetPathOfFAQ();
		path = Mng_Text.CombineString(path, "/FAQ", Index.ToString());
		TextAsset textAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		Lbl_FAQ.Text = textAsset.text;
	}

	void Click_BtnLeft()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Index--;
		if(Index <= 0)
			Index = 0;
		Renew();
	}

	void Click_BtnRight()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Index++;
		if(Index >= MaxPage)
			Index = MaxPage-1;
		Renew();
	}
	
	void Click_BtnClose()
	{
		Destroy(gameObject);
	}
	
	public string GetPathOfFAQ()
	{
		// Only the Japan server type adds a subfolder; every other type reads from this base
		// folder.
		string rtnVal = "TextAsset/FAQ";
		ServerType serverType = AManager.instance.serverType;
		switch(serverType)
		{
		case ServerType.Japan:
			rtnVal = Mng_Text.CombineString(rtnVal, "/Japan");
			break;
		}
		return rtnVal;
	}
}
