/*
 * Sets the SpriteText on its object to the localized text for key, and refreshes on enable when
 * the current language differs from the one last applied.
 */
using UnityEngine;

public class UILocalize : UnityEngine.MonoBehaviour
{
	public string key;
	private Language lastLanguage;
	private void Start()
	{
		if (Localization.instance != null)
		{
			this.Localize();
		}
	}
	private void OnEnable()
	{
		if (this.lastLanguage != AManager.instance.currentLanguage)
		{
			this.Localize();
		}
	}
	public void Localize()
	{
		if (string.IsNullOrEmpty(this.key))
		{
			return;
		}
		// Recorded before the lookup so that OnEnable can skip the work when the language has not
		// changed.
		this.lastLanguage = AManager.instance.currentLanguage;
		string localized = string.IsNullOrEmpty(this.key) ? string.Empty : Localization.instance.Get(this.key);
		SpriteText label = base.gameObject.GetComponent<SpriteText>();
		if (label != null)
		{
			label.Text = localized;
			return;
		}
	}
}
