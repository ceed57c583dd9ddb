/*
 * Shows a downloaded banner from GameData.URLImage and opens GameData.URLLink when its button is
 * pressed. On every close it asks any Mng_Title in the scene to SetGameData before destroying
 * itself.
 */
using UnityEngine;
using System.Collections;

public class MessageBox_Link : MonoBehaviour 
{
    public PackedSprite PS_Image;

    void Start()
    {
        // An empty URL or the literal "none" means there is no banner, so the box closes at once
        // without showing.
        if (string.IsNullOrEmpty(GameData.URLImage) == false && string.Equals(GameData.URLImage, "none") == false)
        {
            StartCoroutine(DownLoadImageInCoroutine(PS_Image, GameData.URLImage));
        }
        else
        {
            Close();
        }
    }

    void Click_BtnLink()
    {
        if (string.IsNullOrEmpty(GameData.URLLink) == false && string.Equals(GameData.URLLink, "none") == false)
        {
            EtcPlugInManager.instance.OpenUrl(GameData.URLLink);
        }

        Close();
    }

    IEnumerator DownLoadImageInCoroutine(PackedSprite PS, string url)
    {
        WWW www = new WWW(url);
        yield return www;

        // If the download fails, the image stays unset and the box stays open until the link
        // button closes it.
        if (www.error == null && PS != null)
        {
            Texture2D Txt2D = www.texture;
            Txt2D.EncodeToPNG();
            // Full 0..1 UVs show the whole downloaded texture.
            PS.SetUVs(new Rect(0, 0, 1, 1));
            PS.SetTexture(Txt2D);
        }
        www.Dispose();
    }

    void Close()
    {
        Mng_Title title = (Mng_Title)FindObjectOfType(typeof(Mng_Title));
        if (title != null)
        {
            title.SetGameData();
        }

        Destroy(gameObject);
    }
}
