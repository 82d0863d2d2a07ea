/*
 * Turns the minute and hour hands from the share of the round time that is left. A full timer
 * gives the start angles and an empty one gives the end angles.
 */
using UnityEngine;

public class Clock : MonoBehaviour {

	GameManager manager;

	public float minuteStart;
	public float minuteEnd;
	public float hourStart;
	public float hourEnd;

	public GameObject minuteHand;
	public GameObject hourHand;

	public void Init()
	{
		manager = GameManager.instance;
		hourStart = 90f;
		hourEnd = -150f;
		minuteStart = 0f;
		// -2880 degrees is eight full minute-hand turns. The hour hand sweeps 240 degrees, from 90
		// to -150.
		minuteEnd = -2880f;

		minuteHand.transform.rotation = Quaternion.Euler(new Vector3(0f,0f, minuteStart));
		hourHand.transform.rotation = Quaternion.Euler(new Vector3(0f,0f, hourStart));
	}

	public void update ()
	{
		if (!manager) {
			manager = GameManager.instance;
		}
		// Lerp clamps the ratio to 0..1. At half the timer, the minute hand sits at -1440 and the
		// hour hand at -30.
		minuteHand.transform.rotation = Quaternion.Euler(new Vector3(0f,0f, Mathf.Lerp(minuteEnd, minuteStart, (manager.roundTimer/manager.maxRoundTimer) )));
		hourHand.transform.rotation = Quaternion.Euler(new Vector3(0f,0f, Mathf.Lerp(hourEnd, hourStart, (manager.roundTimer/manager.maxRoundTimer) )));
	}
}
