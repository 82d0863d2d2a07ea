/*
 * Shared tuning values and the game's price seed.
 */
using UnityEngine;
public static class StoreManager 
{
	public static int seed = 37969748;

	public static float speed = -10.0f;
	public static float spawnTime = 0.01f;
	public static int maxStrikes = 5;
	public static int pointsPerItem = 10;

	public static void createRandomSeed()
	{
		// exp of 2 to 20 floors to about 7 through 485 million, which fits in an int.
		seed = Mathf.FloorToInt((Mathf.Exp (Random.Range(2.0f, 20.0f))));
	}

}
