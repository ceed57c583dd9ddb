/*
 * Shows a community popup. On Start it downloads the image at GameData.URLImage into PS_Image, or
 * hides the sprite. Its buttons log a Flurry event, open an external page and close the popup.
 */
using System;
using System.Collections;
using UnityEngine;

public class MessageBox_Community : UnityEngine.MonoBehaviour
{
	public PackedSprite PS_Image;
	public GameObject Btn_EveryPlay;
	private void Start()
	{
		string urlImage = GameData.URLImage;
		// An empty value and the marker "none" both mean there is no image.
		if (!string.IsNullOrEmpty(urlImage) && !string.Equals(urlImage, "none"))
		{
			base.StartCoroutine(this.DownLoadImageInCoroutine(this.PS_Image, urlImage));
		}
		else
		{
			this.PS_Image.gameObject.SetActive(false);
		}
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		// The Every Play button is hidden each time the popup opens.
		this.Btn_EveryPlay.SetActive(false);
	}
	private void Click_BtnLink()
	{
		string urlLink = GameData.URLLink;
		if (!string.IsNullOrEmpty(urlLink) && !string.Equals(urlLink, "none"))
		{
			EtcPlugInManager.instance.OpenUrl(urlLink);
		}
		this.Close();
	}
	private IEnumerator DownLoadImageInCoroutine(PackedSprite PS, string url)
	{
		WWW www = new WWW(url);
		yield return www;
		// The popup may be destroyed while the download runs, so the sprite is checked again
		// before the texture is applied across its full 0 to 1 UV range.
		if (www.error == null && null != PS)
		{
			Texture2D Txt2D = www.texture;
			Txt2D.EncodeToPNG();
			PS.SetUVs(new Rect(0f, 0f, 1f, 1f));
			PS.SetTexture(Txt2D);
		}
		yield break;
	}
	private void Click_BtnFacebook()
	{
		Manager_Flurry.Instance.LogEvent("Click_Community_Facebook");
		EtcPlugInManager.instance.OpenUrl(Manager_PlugIn.GetFacebookURL());
		this.Close();
	}
	private void Click_BtnNaver()
	{
		Manager_Flurry.Instance.LogEvent("Click_Community_Blog");
		EtcPlugInManager.instance.OpenUrl(Manager_PlugIn.GetBlogURL());
		this.Close();
	}
	private void Click_BtnEveryPlay()
	{
	}
	private void Close()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
