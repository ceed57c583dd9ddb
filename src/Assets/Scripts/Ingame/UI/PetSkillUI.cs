/*
 * Presents a pet skill banner. SetData prepares the icon, localized name and blank damage text
 * while hidden, Show slides it in, RenewText updates the damage line, and Hide slides it out and
 * then deactivates it.
 */
using UnityEngine;

public class PetSkillUI : MonoBehaviour
{
	public GameObject GO_UI;

	public PackedSprite PS_Skill;
	public SpriteText Lbl_SkillName;
	public SpriteText Lbl_SkillDamage;

	public Transform Tf_ShowPos;
	public Transform Tf_HidePos;

	public void SetData(int skillType)
	{
		if (skillType >= 0)
		{
			// skillType is used both as the sprite animation index and as the suffix of the
			// SkillName localization key.
			PS_Skill.PlayAnim(skillType);

			Lbl_SkillName.Text = Localization.instance.Get(Mng_Text.CombineString("SkillName", skillType.ToString()));
			Lbl_SkillDamage.Text = string.Empty;

			GO_UI.transform.position = Tf_HidePos.position;
		}
		gameObject.SetActive(false);
	}

	public void RenewText(string text)
	{
		// A hidden banner is shown first, so the slide-in and sound replay before the text is set.
		if (!gameObject.activeInHierarchy)
			Show();

		Lbl_SkillDamage.Text = text;
	}

	public void Show()
	{
		if (!gameObject.activeInHierarchy)
			gameObject.SetActive(true);

		GO_UI.transform.position = Tf_HidePos.position;

		iTween.MoveTo(GO_UI, iTween.Hash("position", Tf_ShowPos.position, "time", 0.3f, "easeType", iTween.EaseType.easeInOutBack));

		FrequentFunction.PlayOneShotAudio("Audio/Play/PetLastShot");
	}

	public void Hide()
	{
		float moveTime = 0.3f;
		iTween.MoveTo(GO_UI, iTween.Hash("position", Tf_HidePos.position, "time", moveTime, "easeType", iTween.EaseType.easeOutBack));

		// Deactivation waits the same 0.3 s as the tween, so the slide-out finishes visibly.
		this.Invoke("HideGameObject", moveTime);
	}

	public void BlingText()
	{
		Lbl_SkillDamage.SetColor(Color.yellow);
		// Neither the yellow colour nor the 1.2 scale is reset here.
		iTween.ScaleTo(Lbl_SkillDamage.gameObject, iTween.Hash("scale", Vector3.one * 1.2f, "time", 0.4f, "easeType", iTween.EaseType.easeOutBack));
	}

	void HideGameObject()
	{
		gameObject.SetActive(false);
	}
}
