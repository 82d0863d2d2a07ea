/*
 * Waits two seconds, then loads the "mainGame" scene.
 */
using UnityEngine;

public class LoadGame : MonoBehaviour 
{

	float countdown = 2.0f;

	void Start () 
	{
		
	}
	void Update () 
	{
		countdown -= Time.deltaTime;
		if (countdown <= 0.0f)
		{
			Application.LoadLevel("mainGame");
		}
	}
}
