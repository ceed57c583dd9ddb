/*
 * Scales the attached particle system's start size by the manager's ScreenRate, if present.
 */
using UnityEngine;

public class SetParticle : MonoBehaviour
{
	void Awake ()
	{
		ParticleSystem PS_Obj = gameObject.GetComponent<ParticleSystem>();
		
		if(PS_Obj != null)
			PS_Obj.startSize *= AManager.instance.ScreenRate;
	}
}
