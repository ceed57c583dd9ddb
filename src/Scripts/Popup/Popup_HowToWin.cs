/*
 * Closes the how-to-win popup by destroying its object when OK is clicked.
 */
using UnityEngine;

public class Popup_HowToWin : MonoBehaviour 
{
	void Click_BtnOK()
	{
		Destroy(gameObject);
	}
}
