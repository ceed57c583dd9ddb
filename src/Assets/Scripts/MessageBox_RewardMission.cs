/*
 * Stage-reward popup: Init turns the stage number into a zero-based index, then shows that index's
 * icon frame and localized reward text, or closes at once.
 */
using UnityEngine;

public class MessageBox_RewardMission : MonoBehaviour
{
	public PackedSprite PS_Icon;
	
	public SpriteText Lbl_Value;

	public void Init(int currentStageIndex)
	{
		currentStageIndex--;
		if( currentStageIndex >= 0)
		{
			bool NotExistReward = false;
			// Negative indexes and index 7 close at once; indexes 3 and 4 have a reward only if
			// CheckVersion(2) or CheckVersion(4) returns true. Example: stage 4 gives index 3.
			switch( currentStageIndex)
			{
				case 3:
					if( VC_Function.CheckVersion( 2) == false)
					{
						NotExistReward = true;
					}
					break;
				case 4:
					if( VC_Function.CheckVersion( 4) == false)
					{
						NotExistReward = true;
					}
					break;
				case 7:
					NotExistReward = true;
					break;
			}

			if( NotExistReward == false)
			{
				PS_Icon.PlayAnim(currentStageIndex);
				Lbl_Value.Text = Localization.instance.Get(Mng_Text.CombineString("StageReward", currentStageIndex.ToString()));
			}
			else
			{
				Click_BtnOK();
			}
		}
		else
		{
			Click_BtnOK();
		}
	}

	void  Click_BtnOK()
	{
		FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");
		Destroy(gameObject);
	}
}
