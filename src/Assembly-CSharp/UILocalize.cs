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
		this.lastLanguage = AManager.instance.currentLanguage;
		Localization instance = Localization.instance;
		string text = string.IsNullOrEmpty(this.key) ? string.Empty : instance.Get(this.key);
		SpriteText component = base.gameObject.GetComponent<SpriteText>();
		if (component != null)
		{
			component.Text = text;
			return;
		}
	}
}
