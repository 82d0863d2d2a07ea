/*
 * Owns the round clock, the score and the strike count, and starts every other system in a fixed
 * order. Start calls each Init, then LateStart, then shows the menu. Update drives the spawner,
 * the player and the clock each frame and runs the timer only in the GAME state. Round ends and
 * game over are announced through EventManager names that other components listen to.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	private ItemSpawner itemSpawner;
	private Checkout checkout;
	private Clock clock;
	private PlayerController playerController;

	public float roundTimer;
	/// <summary>
	/// 28800 game seconds, which is eight hours of shop time.
	/// </summary>
	public float maxRoundTimer = (60.0f * 60.0f) * 8.0f; 
	public float realTimeSeconds;
	float timeScale;

	public bool gameover;

	public int points;
	public int strikes;

	public List<GameObject> scannedItems;
	public int currentRound;
	void Start () 
	{
		if (!instance) {
			instance = this;
		}
		itemSpawner = FindObjectOfType<ItemSpawner> ();
		checkout = FindObjectOfType<Checkout> ();
		playerController = FindObjectOfType<PlayerController> ();
		clock = FindObjectOfType<Clock> ();
		scannedItems = new List<GameObject> ();
		roundTimer = maxRoundTimer;
		// Game seconds per real second. With realTimeSeconds set to 120, the timer falls by 240
		// game seconds each real second.
		timeScale = maxRoundTimer / realTimeSeconds;
		points = 0;
		strikes = 0;
		currentRound = 0;
		StoreManager.createRandomSeed ();
		UIManager.instance.Init ();
		clock.Init ();
		ObjectPooler.current.Init ();

		itemSpawner.Init ();
		checkout.Init ();
		playerController.Init ();
		// Registered after the other Inits, so newRound runs whenever "newRound" is triggered.
		EventManager.startListening("newRound", newRound);
		LateStart ();
	}
	void LateStart () 
	{
		itemSpawner.LateStart ();
		checkout.LateStart ();
		playerController.LateStart (itemSpawner, checkout);
		readyToStart ();
	}
	void readyToStart ()
	{
		UIManager.instance.menuState ();
		EventManager.triggerEvent ("GameStateMenu");
	}
	void Update () 
	{
		itemSpawner.update ();
		playerController.update ();
		clock.update ();
		if(UIManager.instance.currentGameState == Global.gameState.GAME)
		{
			roundTimer -= Time.deltaTime * timeScale;
			// Both events fire on every frame in which the timer is at or below zero while the
			// state is still GAME.
			if (roundTimer <= 0.0) 
			{
				EventManager.triggerEvent ("RoundOver");
				EventManager.triggerEvent ("GameStateStats");
			}
		}
	}
	public void AddPoints()
	{
		points += StoreManager.pointsPerItem;
	}
	public void AddStrike()
	{
		strikes++;
		// With maxStrikes at 5, the fifth wrong scan ends the game.
		if (strikes >= StoreManager.maxStrikes) 
		{
			GameOver ();
		}
	}
	public void newRound()
	{
		Checkout.instance.deleteScannedItems ();
		// Incremented before SetRoundPrefabs, so the new round gets two more item types: round 1
		// uses 8.
		currentRound++;
		roundTimer = maxRoundTimer;
		itemSpawner.SetRoundPrefabs ();
		gameover = false;
		EventManager.triggerEvent ("StartSpawnerTimer");
		EventManager.triggerEvent ("GameStateGame");
	}
	public void GameOver()
	{
		gameover = true;
		EventManager.triggerEvent ("StopSpawnerTimer");
		EventManager.triggerEvent ("RoundOver");
		EventManager.triggerEvent ("GameStateStats");
		Debug.LogError ("GAMEOVER");
	}
}
