/*
 * A short banner effect. It fades its sprites in while shrinking from 3 times to 1 times the
 * screen rate over 0.125 s, holds until 1.25 s, then fades out, slides toward y = Screen.height
 * and is destroyed 0.125 s later.
 */
using UnityEngine;

public class Text_SpecialShot : MonoBehaviour
{
    public PackedSprite[] PS_Image;

    void Start()
    {
        for (int i = 0; i < PS_Image.Length; i++)
        {
            // Alpha 0 makes FadeIn start from invisible.
            PS_Image[i].Color = new Color(255f, 255f, 255f, 0);
            RenderingEffect.instance.FadeIn(PS_Image[i], 0.125f, 1f);
        }

        transform.localScale = Vector3.one * 3f * AManager.instance.ScreenRate;

        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * AManager.instance.ScreenRate, "time", 0.125f, "easeType", iTween.EaseType.linear));

        // Invoke looks methods up by name, so Hide and Die must keep these names.
        Invoke("Hide", 1.25f);
    }

    void Hide()
    {
        for (int i = 0; i < PS_Image.Length; i++)
        {
            RenderingEffect.instance.FadeOut(PS_Image[i], 0.125f);
        }

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, Screen.height, transform.position.z), "time", 0.125f, "easeType", iTween.EaseType.linear));

        Invoke("Die", 0.125f);
    }

    void Die()
    {
        Destroy(gameObject);
    }
}
