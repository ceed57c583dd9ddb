/*
 * Tutorial manager component whose Start and Update hooks are empty.
 */
using UnityEngine;

public class Mng_PlayTutorial : MonoBehaviour
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
