/*
 * Spawns items on the belt from a pool and lets the player open a price guide. Each round,
 * SetRoundPrefabs picks a random subset of the item prefabs in Resources. update advances the
 * holders and items and, while spawning is enabled, spawns on a timer. Each spawned pooled object
 * takes a random round template and a price from generatePrice, and both the guide and the spawned
 * item use that same seed-based price. EventManager names start and stop spawning and movement,
 * and clear the belt when a round ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class ItemSpawner : MonoBehaviour
{
	GameManager gameManager;
	public static ItemSpawner instance;

	public GameObject[] itemPrefab;
	public List<GameObject> roundItemPrefabs;

	public itemHolder[] itemHolders;
	public List<Item> items;
	public GameObject spawnPosition;

	public bool canSpawn;

	float spawnTimer;

	public GameObject pricePanel;
	public Transform priceGuideTransform;
	List <GameObject> cheatSheet;

	public GameObject currentPricePanel;
	public void Init()
	{
		if (!instance) {
			instance = this;
		}
		items = new List<Item> ();
		cheatSheet = new List<GameObject> ();
		gameManager = GameManager.instance;
		for (int i = 0; i < itemHolders.Length; i++) 
		{
			itemHolders[i].Init (i, this);
		}

		EventManager.startListening("StartSpawnerTimer", startSpawning);
		EventManager.startListening("StopSpawnerTimer", stopSpawning);
		EventManager.startListening ("SpawnItem", spawnItem);
		EventManager.startListening ("RoundOver", recycleConveyor);

		// Loads every GameObject under a Resources folder named Items.
		itemPrefab = Resources.LoadAll<GameObject> ("Items");
		roundItemPrefabs = new List<GameObject> ();

		SetRoundPrefabs ();
		startSpawning ();

	}

	public void LateStart()
	{
		foreach(itemHolder holder in itemHolders)
		{
			holder.LateStart ();
		}
	}

	public void update()
	{
		foreach(itemHolder holder in itemHolders)
		{
			holder.update ();
		}
		foreach (Item item in items) 
		{
			item.update ();
		}
		if (canSpawn) 
		{
			spawnTimer += Time.deltaTime;
		}

		// spawnTimer only grows while canSpawn is true. With spawnTime at 0.01, an item spawns
		// almost every frame until spawning stops.
		if (spawnTimer >= StoreManager.spawnTime) 
		{
			spawnItem ();
			spawnTimer = 0;
		}
	}
	void startSpawning()
	{
		canSpawn = true;
	}
	void stopSpawning()
	{
		canSpawn = false;
	}

	void recycleConveyor()
	{
		foreach (Item item in items) 
		{
			item.gameObject.SetActive (false);
		}
	}
	public void spawnItem()
	{

		GameObject go = ObjectPooler.current.getPooledObject ();
		if (go != null) 
		{
			// A new item goes beside the last listed item while that one is active, and otherwise
			// at the first holder.
			if (items.Count != 0 && items [items.Count - 1].gameObject.activeSelf) 
			{
				Vector2 lastItemLocation = items [items.Count - 1].gameObject.transform.position;
				// Each new item is placed 2 units past the last one in the list while that one is
				// still on the belt, so they do not overlap.
				lastItemLocation.x = lastItemLocation.x + 2;
				go.transform.position = lastItemLocation;
			} 
			else 
			{
				go.transform.position = itemHolders [0].transform.position;
			}
			// The upper bound is exclusive, so any round template can be picked. An empty list
			// gives index 0 and the lookup throws.
			int randomItemValue = Random.Range (0, roundItemPrefabs.Count);

			Item item = go.GetComponent<Item> ();
			item.setAllStats (roundItemPrefabs [randomItemValue].GetComponent<Item> ());
			item.Init (generatePrice(item));
			item.LateStart ();

			// A reused pooled item moves to the end of the list, so it is listed once and the next
			// item is placed past it.
			items.Remove (item);
			items.Add (item);

			// A reused pooled item's listeners are taken off first, so they are added once.
			EventManager.stopListening ("StopItemMovement", item.stopMovement);
			EventManager.stopListening ("StartItemMovement", item.startMovement);
			EventManager.startListening ("StopItemMovement", item.stopMovement);
			EventManager.startListening ("StartItemMovement", item.startMovement);

			go.SetActive (true);
		}
	}
		
	public int generatePrice (Item item)
	{
		// The result lies in priceMin to priceMax - 1. With seed 1000, min 100 and max 300, 1000 %
		// 200 is 0, which gives 100. Equal min and max divide by zero. The seed is fixed per game,
		// so a template always gets the same price.
		return StoreManager.seed % (item.priceMax - item.priceMin) + item.priceMin;

	}

	public void SetRoundPrefabs()
	{
		roundItemPrefabs.Clear ();
		List <GameObject> tempPrefabList = new List<GameObject>();
		foreach (GameObject itemPrefab in itemPrefab) 
		{
			tempPrefabList.Add (itemPrefab);
		}
		// Round 0 uses 6 types, and each round adds 2.
		int prefabCount = (gameManager.currentRound * 2) + 6;
		Debug.Log (prefabCount);
		if (prefabCount > tempPrefabList.Count) 
		{
			// When fewer prefabs exist than asked for, the round uses all of them.
			roundItemPrefabs = tempPrefabList;
		} else 
		{
			for (int i = 0; i < prefabCount; i++)
			{
				// Each pick is removed, so no type is chosen twice.
				int prefabIndex = Random.Range (0, tempPrefabList.Count);
				roundItemPrefabs.Add (tempPrefabList[prefabIndex]);
				tempPrefabList.RemoveAt (prefabIndex);
			}
		}
	}

	public void showPriceGuide(GameObject priceGuide)
	{
		// Closes the keypad first, so the two panels are never open together.
		if (Checkout.instance.inputPanel.activeSelf) 
		{
			Checkout.instance.gameObject.GetComponent<KeyPadInput> ().ClearDisplay ();
			Checkout.instance.inputPanel.SetActive (false);
		}
		priceGuide.SetActive (!priceGuide.activeSelf);
		// The guide's rows are rebuilt on every toggle from the current round's templates.
		foreach (GameObject value in cheatSheet) 
		{
			Destroy (value);
		}
		cheatSheet.Clear ();
		foreach (GameObject item in roundItemPrefabs) 
		{
			GameObject panel = Instantiate (pricePanel);
			panel.transform.SetParent (priceGuideTransform);
			panel.GetComponent<ItemPricePanel> ().Image.sprite = item.GetComponent<SpriteRenderer> ().sprite;
			panel.GetComponent<ItemPricePanel> ().text.text = (generatePrice (item.GetComponent<Item>()) / 100.0).ToString ("#0.00");
			cheatSheet.Add (panel);
		}

		// Player input is stopped while the guide is visible and restarted when it closes.
		if (priceGuide.activeSelf) 
		{
			EventManager.triggerEvent ("StopInput");
		} 
		else 
		{
			EventManager.triggerEvent ("StartInput");				
		}
	}
}
