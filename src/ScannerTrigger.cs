/*
 * When a collider tagged "Item" enters, stops belt movement and item spawning.
 */
using UnityEngine;

public class ScannerTrigger : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "Item")
		{
			EventManager.triggerEvent("StopItemMovement");
			EventManager.triggerEvent("StopSpawnerTimer");
		}
	}
}
