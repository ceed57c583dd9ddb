/*
 * Top-100 dialog whose only action closes it by destroying its object.
 */
using UnityEngine;

public class MessageBox_Top100 : MonoBehaviour
{
	void  Click_BtnClose()
	{
		Destroy( gameObject);
	}
}
