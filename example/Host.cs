/*
 * Builds everything the game scripts expect to find: item prefabs and sound clips registered with
 * Resources, and the two levels built from code. The static constructor runs before Boot or Do is
 * first used, so assets and levels are registered before Boot queues the loading level. Do turns
 * one typed line into frames, a click or a button press, and returns the screen text that results.
 * Main feeds it console lines until "quit" or the end of input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: the assets, the scenes that the editor would hold, and the player's clicks,
/// typed one command a line: wait S, click X Y, press NAME, quit.
/// </summary>
public static class Host
{
	/// <summary>
	/// Resources.LoadAll also returns clips from subfolders, so loading "SoundFX/Callouts/End"
	/// gives the "Callouts/End/Errors" clip as well.
	/// </summary>
	static readonly string[] soundFolders = { "Callouts/Bad", "Callouts/Good", "Callouts/Generic", "Callouts/End/Errors",
		"Callouts/End", "Callouts/Beginning", "FX/Click", "FX/Boop", "FX/Wrong" };

	static Host()
	{
		foreach (Global.itemName name in Enum.GetValues(typeof(Global.itemName)))
		{
			GameObject prefab = Engine.Prefab(new GameObject(name.ToString()));
			Item item = prefab.AddComponent<Item>();
			item.name = name;
			// Prices rise with the enum position: Apple (0) gets 99 to 349, and Cereal (9) gets
			// 504 to 754.
			item.priceMin = 99 + 45 * (int)name;
			item.priceMax = item.priceMin + 250;
			// The sprite carries the item's name, which is what screen listings and the tests show
			// for the item.
			prefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name.ToString() };
			// Prefab has already detached the object, so these prefabs are never updated and never
			// take clicks.
			Resources.Add("Items", prefab);
		}
		foreach (string folder in soundFolders)
			Resources.Add("SoundFX/" + folder, new AudioClip { name = folder });
		Engine.RegisterLevel("loading", () =>
		{
			new GameObject("LoadGame").AddComponent<LoadGame>();
			new GameObject("Loading").AddComponent<Text>().text = "Loading";
		});
		// BuildMainGame runs only when a queued LoadLevel("mainGame") is handled at the end of a
		// frame, after the old scene is destroyed.
		Engine.RegisterLevel("mainGame", BuildMainGame);
	}

	static void BuildMainGame()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("EventManager").AddComponent<EventManager>();
		GameObject manager = new GameObject("GameManager");
		// The tests expect a round to end after 120 seconds of waiting.
		manager.AddComponent<GameManager>().realTimeSeconds = 120;
		manager.AddComponent<PlayerController>();

		UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
		// Both panels' buttons call NewRoundPressed, so Play and Next start a round the same way.
		ui.menuPanel = Child(ui.gameObject, "Menu");
		Button(ui.menuPanel, "Play", ui.NewRoundPressed);
		ui.statsPanel = Child(ui.gameObject, "Stats");
		ui.statsText = Child(ui.statsPanel, "StatsText").AddComponent<Text>();
		Button(ui.statsPanel, "Next", ui.NewRoundPressed);

		GameObject sound = new GameObject("SoundManager");
		sound.AddComponent<SoundManager>();
		AudioSource music = Child(sound, "Music").AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "music" };
		music.loop = true;
		music.Play();

		// The collider lets copies be hit by clicks through Physics2D.OverlapPoint and touch the
		// scanner trigger; the pool's copies show up as "Item(Clone)".
		GameObject item = Engine.Prefab(new GameObject("Item") { tag = "Item" });
		item.AddComponent<Item>();
		item.AddComponent<SpriteRenderer>();
		item.AddComponent<BoxCollider2D>();
		new GameObject("ObjectPooler").AddComponent<ObjectPooler>().pooledObject = item;

		ItemSpawner spawner = new GameObject("ItemSpawner").AddComponent<ItemSpawner>();
		GameObject holder = Child(spawner.gameObject, "ItemHolder");
		// The only holder sits at x = 4, right of the scanner at the origin; the tests' "click 1
		// 0" lands on the item stopped near the scanner.
		holder.transform.position = new Vector3(4, 0, 0);
		spawner.itemHolders = new[] { holder.AddComponent<itemHolder>() };
		ItemPricePanel pricePanel = Panel("PricePanel").AddComponent<ItemPricePanel>();
		pricePanel.Image = pricePanel.GetComponent<Image>();
		// GetChild(0) is the "Price" Text that Panel adds, so Panel must keep that child first.
		pricePanel.text = pricePanel.transform.GetChild(0).GetComponent<Text>();
		spawner.pricePanel = pricePanel.gameObject;
		GameObject guide = Child(null, "PriceGuide");
		spawner.priceGuideTransform = Child(guide, "Content").transform;
		spawner.currentPricePanel = guide;
		// The guide stays hidden until the Guide button shows it.
		guide.SetActive(false);

		Clock clock = new GameObject("Clock").AddComponent<Clock>();
		clock.minuteHand = Hand(clock.gameObject, "MinuteHand");
		clock.hourHand = Hand(clock.gameObject, "HourHand");

		GameObject till = new GameObject("Checkout");
		Checkout checkout = till.AddComponent<Checkout>();
		KeyPadInput keypad = till.AddComponent<KeyPadInput>();
		checkout.display = Child(till, "Display");
		checkout.currentItemImage = checkout.display.AddComponent<Image>();
		checkout.currentItemName = Child(checkout.display, "ItemName").AddComponent<Text>();
		checkout.currentItemPrice = Child(checkout.display, "ItemPrice").AddComponent<Text>();
		assignScannedItemPanel scanned = Panel("ScannedPanel").AddComponent<assignScannedItemPanel>();
		scanned.itemImage = scanned.GetComponent<Image>();
		scanned.itemPrice = scanned.transform.GetChild(0).GetComponent<Text>();
		checkout.prevScannedItem = scanned.gameObject;
		GameObject list = Child(till, "ScannedList");
		list.AddComponent<ScrollRect>();
		checkout.prevScannedItemTransform = Child(list, "Content").transform;
		checkout.scannedItems = new List<GameObject>();
		GameObject pad = Child(till, "KeyPad");
		// Checkout and the keypad share one panel object, so either one showing or hiding it
		// affects the other.
		checkout.inputPanel = keypad.inputDisplayPanel = pad;
		keypad.inputDisplay = Child(pad, "Typed").AddComponent<Text>();
		// Index i holds the handler for digit i, and each button is named by its digit, so "press
		// 7" reaches Button7Pressed.
		UnityAction[] digits = { keypad.Button0Pressed, keypad.Button1Pressed, keypad.Button2Pressed, keypad.Button3Pressed,
			keypad.Button4Pressed, keypad.Button5Pressed, keypad.Button6Pressed, keypad.Button7Pressed, keypad.Button8Pressed,
			keypad.Button9Pressed };
		for (int i = 0; i < 10; i++)
			Button(pad, i.ToString(), digits[i]);
		Button(pad, "Cancel", keypad.ButtonCancelPressed);
		Button(pad, "Enter", keypad.ButtonEnterPressed);
		// Engine.Press only finds buttons on active objects, so digit presses answer "no button"
		// until the Keypad button opens the pad.
		pad.SetActive(false);

		GameObject scanner = new GameObject("Scanner");
		scanner.AddComponent<ScannerTrigger>();
		// The scanner sits at the origin with a 1 by 1 trigger box; an item collider that comes to
		// overlap it raises OnTriggerEnter2D on both objects in that frame.
		scanner.AddComponent<BoxCollider2D>().isTrigger = true;

		Button(null, "Keypad", () => checkout.activateinputPanel(pad));
		Button(null, "Guide", () => spawner.showPriceGuide(guide));
		// Makes a Music button and then an Effects button, each with a hidden "Line" child that
		// AudioButton can show.
		foreach (bool forMusic in new[] { true, false })
		{
			GameObject button = Child(null, forMusic ? "Music" : "Effects");
			AudioButton audio = button.AddComponent<AudioButton>();
			audio.forMusic = forMusic;
			audio.line = Child(button, "Line");
			audio.line.AddComponent<Image>().sprite = new Sprite { name = "line" };
			audio.line.SetActive(false);
			button.AddComponent<Button>().onClick.AddListener(audio.Click);
		}
	}

	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		// The implicit bool treats a destroyed parent as null, so the child then stays at the
		// root.
		if (parent)
			child.transform.SetParent(parent.transform);
		return child;
	}

	static void Button(GameObject parent, string name, UnityAction click)
	{
		Child(parent, name).AddComponent<Button>().onClick.AddListener(click);
	}

	/// <summary>A prefab panel: an Image with a child Text for the price.</summary>
	static GameObject Panel(string name)
	{
		// Prefab detaches the panel, so only copies of it appear on screen; the child added
		// afterwards stays attached to it.
		GameObject panel = Engine.Prefab(new GameObject(name));
		panel.AddComponent<Image>();
		Child(panel, "Price").AddComponent<Text>();
		return panel;
	}

	static GameObject Hand(GameObject clock, string name)
	{
		GameObject hand = Child(clock, name);
		// Screen lists sprites only within 10 units of the origin in x and y, so the hands at (-8,
		// 8) stay listed.
		hand.transform.position = new Vector3(-8, 8, 0);
		hand.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		return hand;
	}

	/// <summary>Starts the game as the player does: the loading level first.</summary>
	public static void Boot()
	{
		// LoadLevel only queues the level; this zero-length frame then clears the scene and builds
		// the loading level at its end, without advancing time.
		Application.LoadLevel("loading");
		Engine.Frame(0);
	}

	/// <summary>Runs one typed command and returns what it said and the screen.</summary>
	public static string Do(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string said = "";
		// A wait runs round(seconds × 60) frames of 1/60 s: "wait 0.5" runs 30 frames, while "wait
		// 0" or a negative wait runs none and just returns the screen.
		if (words.Length == 2 && words[0] == "wait" && Number(words[1], out float seconds))
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
				Engine.Frame(1 / 60f);
		else if (words.Length == 3 && words[0] == "click" && Number(words[1], out float x) && Number(words[2], out float y))
			Engine.Click(x, y);
		else if (words.Length == 2 && words[0] == "press")
			said = Engine.Press(words[1]) ? "" : "no button " + words[1] + " to press\n";
		else
			said = "commands: wait S, click X Y, press NAME, quit\n";
		// The screen is appended after any message, so every command returns the current screen.
		return said + Engine.Screen() + "\n";
	}

	static bool Number(string word, out float value)
	{
		// Invariant culture makes "0.5" parse the same whatever the machine's locale.
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	public static void Main()
	{
		Boot();
		string line;
		// Stops at the end of input or at a line that reads "quit" once trimmed; every other line
		// goes to Do, which answers unknown commands with the usage text.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.WriteLine(Do(line));
	}
}
