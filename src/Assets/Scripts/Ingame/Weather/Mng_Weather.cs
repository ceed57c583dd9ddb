/*
 * Randomly turns on rain or snow for a match and destroys itself otherwise. It needs a screen
 * wider than 1000 pixels, GraphicQuality 0 and at least three plays, then passes a 15% roll, so
 * each weather type appears 7.5% of the time under those conditions.
 */
using UnityEngine;

public class Mng_Weather : MonoBehaviour
{
	public GameObject Pf_Rain;
	public GameObject Pf_Snow;

	public AudioSource AS_BGM;


	void Start()
	{
		if (Screen.width <= 1000)
		{
			Destroy(gameObject);
			return;
		}

		if (Setting.GraphicQuality == 0)
		{
			if (GameData.eventData.PlayCount >= 3)
			{	// 최소 3번 플레이 한 경우
				if (Random.Range(0.0f, 1.0f) < 0.15f)
				{	// 15% 확률로 발생한다.
					if (Random.Range(0.0f, 1.0f) < 0.5f)
					{	// 50% 비, 50% 눈
						// Destroying the rain object leaves snow. The other branch leaves rain and
						// adds its looping audio.
						Destroy(Pf_Rain);
					}
					else
					{
						Destroy(Pf_Snow);

						if (Setting.OnEffectAudio)
						{
							// A freshly added AudioSource has no clip, so the rain BGM is always
							// loaded here and played in 2D at volume 0.4.
							AS_BGM = gameObject.AddComponent("AudioSource") as AudioSource;
							if (this.AS_BGM.clip == null)
							{
								string FileName = "BGM_Rain";
								string path = Mng_Text.CombineString("AssetBundle/BGM/", FileName);
								this.AS_BGM.clip = Manager_AssetBundle.instance.GetObject(path, "Prefabs", FileName, typeof(AudioClip)) as AudioClip;
							}
							this.AS_BGM.panLevel = 0.0f;
							this.AS_BGM.loop = true;
							this.AS_BGM.volume = 0.4f;
							this.AS_BGM.playOnAwake = false;
							this.AS_BGM.Play();
						}
					}
				}
				else
				{
					Destroy(gameObject);
				}
			}
			else
			{	// 아니라면 날씨 효과를 없앤다.
				Destroy(gameObject);
			}
		}
		else
		{	// 날씨 효과를 끄도록 셋팅된 상태라면..
			Destroy(gameObject);
		}
	}
}
