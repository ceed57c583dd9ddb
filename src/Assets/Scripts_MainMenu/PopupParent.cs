/*
 * Base for popups. The object is activated before the Show and Renew hooks run, and Hide runs
 * before deactivation.
 */
using UnityEngine;

public class PopupParent : MonoBehaviour
{
	public void ShowPopup()			
	{		
		gameObject.SetActive(true);
		Show();
		RenewPopup();
	}	
	public void ShowPopup(int Value)	
	{	
		gameObject.SetActive(true);
		Show();
		RenewPopup(Value);
	}
	
	
	
	public void HidePopup()
	{
		Hide();
		gameObject.SetActive(false);
	}
		
	
	
	
	public void RenewPopup()
	{
		Renew();
	}
	
	public void RenewPopup(int Value)
	{
		Renew(Value);
	}
	
	
	
	protected virtual void Show()	{}
	protected virtual void Hide()	{}
	protected virtual void Renew()	{}
	protected virtual void Renew(int Value)	{}
	
	
	
	
	
	
	
}
