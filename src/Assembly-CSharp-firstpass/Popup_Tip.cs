/*
 * Shows one tip object from GO_Tip at a time, with left and right clicks stepping through them
 * (clamped at both ends, with a click sound) and close destroying this object.
 */
using UnityEngine;

public class Popup_Tip : MonoBehaviour
{
	public GameObject[] GO_Tip;


	private int Index;


	void Start()
	{
		Renew();
	}

	private void Renew()
	{
		for( int i = 0; i < GO_Tip.Length; ++i ) {
			GO_Tip[ i ].SetActive( false );
		}

		// Index starts at 0, so the first tip shows on Start; GO_Tip needs at least one entry.
		GO_Tip[ Index ].SetActive( true );
	}

	void Click_BtnLeft()
	{
		FrequentFunction.PlayOneShotAudio( "Audio/Etc/ClickOn" );
		Index--;
		if( Index <= 0 ) {
			Index = 0;
		}
		Renew();
	}

	void Click_BtnRight()
	{
		FrequentFunction.PlayOneShotAudio( "Audio/Etc/ClickOn" );
		Index++;
		if( Index >= GO_Tip.Length ) {
			Index = GO_Tip.Length - 1;
		}
		Renew();
	}

	void Click_BtnClose()
	{
		Destroy( gameObject );
	}
}
