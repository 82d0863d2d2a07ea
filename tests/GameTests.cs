/*
 * Drives the game through Host.Boot and Host.Do, checking the returned screen text, captured
 * console output and the scripts' static instances. Each test boots afresh, and the queued loading
 * level destroys the previous scene; destroyed singletons count as null, so the new scene's
 * scripts can take their place. Parallel runs are turned off because Host, Engine and the
 * singletons are static and shared. Start waits for the menu, Type turns a price into key presses,
 * and Heard catches the "♪" lines that AudioSource.Play writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's levels and typed commands, as a player does.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Only the last command's screen is returned; the earlier commands still run their frames.
	/// </summary>
	static string Run(params string[] commands)
	{
		string screen = "";
		foreach (string command in commands)
			screen = Host.Do(command);
		return screen;
	}

	/// <summary>Boots, waits for the menu over a stopped belt, then runs the commands.</summary>
	static string Start(params string[] commands)
	{
		// "wait 3" goes first so the loading level, which lasts about two seconds, has passed and
		// the menu is up before the test's own commands.
		Host.Boot();
		return Run(commands.Prepend("wait 3").ToArray());
	}

	static string[] Type(int cents)
	{
		// 255 cents becomes press Keypad, press 2, press 5, press 5, press Enter.
		return cents.ToString().Select(d => "press " + d).Prepend("press Keypad").Append("press Enter").ToArray();
	}

	/// <summary>
	/// 255 gives "2.55" and 5 gives "0.05", matching how the game prints prices.
	/// </summary>
	static string Money(int cents) { return (cents / 100.0).ToString("#0.00"); }

	/// <summary>
	/// Splitting on the text leaves one more piece than there are matches: "a-b-a" split on "a"
	/// gives three pieces, so the count is two.
	/// </summary>
	static int Count(string screen, string text) { return screen.Split(text).Length - 1; }

	static string Heard(Action play)
	{
		TextWriter screen = Console.Out;
		var heard = new StringWriter();
		Console.SetOut(heard);
		// Console.Out is restored even when play throws, so later tests still write to the real
		// console.
		try { play(); }
		finally { Console.SetOut(screen); }
		return heard.ToString();
	}

	[Fact]
	public void LoadingWaitsAboutTwoSecondsThenTheMenuShowsOverAStoppedBelt()
	{
		Host.Boot();
		// At 1.9 s the loading text is still up; 1.1 s more, 3 s in all, reaches the menu.
		Assert.Contains("Loading: \"Loading\"", Run("wait 1.9"));
		Assert.Contains("Play: button", Run("wait 1.1"));
		Assert.Equal(Global.gameState.MENU, UIManager.instance.currentGameState);
		Assert.NotEmpty(ItemSpawner.instance.items);
		Assert.All(ItemSpawner.instance.items, i => Assert.False(i.ableToMove));
	}

	[Fact]
	public void PlayStartsRoundOneAndTheSpawner()
	{
		string screen = Start("press Play");
		Assert.DoesNotContain("Play: button", screen);
		Assert.Equal(Global.gameState.GAME, UIManager.instance.currentGameState);
		Assert.Equal(1, GameManager.instance.currentRound);
		Assert.True(ItemSpawner.instance.canSpawn);
	}

	[Fact]
	public void PooledItemsRideTheBeltUntilOneReachesTheScanner()
	{
		Host.Boot();
		// After 2.1 s the belt has started, and the first item has left the holder at x = 4 but
		// not yet passed x = 1.
		Run("wait 2.1");
		Item first = ItemSpawner.instance.items[0];
		Assert.True(first.ableToMove);
		Assert.InRange(first.transform.position.x, 1f, 4f);
		Run("wait 1");
		// One more second brings it past the scanner, and the whole belt stops.
		Assert.True(first.transform.position.x < 1);
		Assert.False(ItemSpawner.instance.canSpawn);
		Assert.All(ItemSpawner.instance.items, i => Assert.False(i.ableToMove));
		Assert.All(ItemSpawner.instance.items, i => Assert.Contains(i.gameObject, ObjectPooler.current.pooledObjects));
	}

	[Fact]
	public void BaggedItemsComeBackFromThePoolOnceWithoutOverlapOrStragglers()
	{
		Start("press Play");
		for (int i = 0; i < 3; i++)
			Run("click 1 0", "click 1 0", "wait 0.5");
		List<Item> items = ItemSpawner.instance.items;
		Assert.Equal(items.Count, items.Distinct().Count());
		List<GameObject> belt = ObjectPooler.current.pooledObjects.Where(o => o.activeSelf).ToList();
		Assert.All(belt, o => Assert.Contains(o.GetComponent<Item>(), items));
		List<float> xs = belt.Select(o => o.transform.position.x).OrderBy(x => x).ToList();
		// Neighbouring items on the belt stay at least one unit apart, the width of an item's
		// collider.
		Assert.All(xs.Zip(xs.Skip(1)), pair => Assert.True(pair.Second - pair.First >= 1));
	}

	[Fact]
	public void TappingTheStoppedItemShowsItWithAPriceInsideItsRange()
	{
		string screen = Start("press Play", "click 1 0");
		Item item = Checkout.instance.activeItem;
		int shown = Checkout.instance.displayPrice;
		Assert.Same(ItemSpawner.instance.items[0], item);
		// The upper bound is priceMax - 1 because the shown price stays below priceMax.
		Assert.InRange(shown, item.priceMin, item.priceMax - 1);
		Assert.Contains("Display: image " + item.name + "\nItemName: \"" + item.name + "\"\nItemPrice: \"" + Money(shown) + "\"", screen);
	}

	[Fact]
	public void KeypadTakesNoLeadingZeroFiveDigitsAtMostAndCancelDeletesOrCloses()
	{
		Start("press Play", "click 1 0", "press Keypad");
		// The leading 0 is dropped, so 0, 2, 5, 0 gives 250 cents, shown as "2.50"; Cancel then
		// removes the last digit, leaving 25, shown as "0.25".
		Assert.Contains("Typed: \"2.50\"", Run("press 0", "press 2", "press 5", "press 0"));
		Assert.Contains("Typed: \"0.25\"", Run("press Cancel"));
		string screen = Run("press 5", "press Enter");
		Assert.DoesNotContain("Typed:", screen);
		Assert.Contains("ItemPrice: \"2.55\"", screen);
		Assert.Equal(255, Checkout.instance.displayPrice);
		// Six nines keep only five digits, 99999 cents.
		Assert.Contains("Typed: \"999.99\"", Run("press Keypad", "press 9", "press 9", "press 9", "press 9", "press 9", "press 9"));
		// Five Cancels empty it to "0.00", and one more closes the pad.
		Assert.Contains("Typed: \"0.00\"", Run("press Cancel", "press Cancel", "press Cancel", "press Cancel", "press Cancel"));
		Assert.DoesNotContain("Typed:", Run("press Cancel"));
	}

	[Fact]
	public void TheGuideListsTheRoundBlocksTapsAndTakesTurnsWithTheKeypad()
	{
		string screen = Start("press Play", "press Guide");
		// Round one lists eight items in the guide.
		Assert.Equal(8, Count(screen, "PricePanel(Clone)"));
		foreach (GameObject prefab in ItemSpawner.instance.roundItemPrefabs)
		{
			Item item = prefab.GetComponent<Item>();
			Assert.Contains("image " + item.name + "\nPrice: \"" + Money(ItemSpawner.instance.generatePrice(item)) + "\"", screen);
		}
		Run("click 1 0");
		// While the guide is open, a click scans nothing.
		Assert.Null(Checkout.instance.activeItem);
		screen = Run("press Keypad");
		Assert.DoesNotContain("PricePanel", screen);
		Assert.Contains("Typed:", screen);
		screen = Run("press Guide");
		Assert.DoesNotContain("Typed:", screen);
		Assert.Contains("PricePanel", screen);
		// Guide toggles, so pressing it again closes the guide, and a click then scans again.
		Assert.DoesNotContain("PricePanel", Run("press Guide", "click 1 0"));
		Assert.NotNull(Checkout.instance.activeItem);
	}

	[Fact]
	public void RoundsTakeSixThenEightThenAllItemsAndTheGuideShowsTheScannedPrice()
	{
		Start();
		List<GameObject> round = ItemSpawner.instance.roundItemPrefabs;
		// Six items on the menu, eight in round one, and all ten after two more rounds.
		Assert.Equal(6, round.Distinct().Count());
		Run("press Play");
		Assert.Equal(8, ItemSpawner.instance.roundItemPrefabs.Distinct().Count());
		GameManager.instance.newRound();
		GameManager.instance.newRound();
		Assert.Equal(10, ItemSpawner.instance.roundItemPrefabs.Distinct().Count());
		Assert.Equal(10, ItemSpawner.instance.roundItemPrefabs.Count);
		Run("click 1 0");
		Item item = Checkout.instance.activeItem;
		Assert.Contains("image " + item.name + "\nPrice: \"" + Money(item.getCurrentPrice()) + "\"", Run("press Guide"));
	}

	[Fact]
	public void BaggingJudgesTheShownPriceListsItAndRestartsTheBelt()
	{
		Start("press Play", "click 1 0");
		Item first = Checkout.instance.activeItem;
		Item next = ItemSpawner.instance.items[1];
		// Typing the exact price before bagging scores 10 points and adds one receipt line.
		Run(Type(first.getCurrentPrice()));
		string screen = Run("click 1 0");
		Assert.False(first.gameObject.activeSelf);
		Assert.Equal(10, GameManager.instance.points);
		Assert.Single(Checkout.instance.reciept);
		Assert.Contains("ScannedPanel(Clone): image " + first.name + "\nPrice: \"" + Money(first.getCurrentPrice()) + "\"\n", screen);
		Assert.True(next.ableToMove);
		Run("wait 0.5");
		Assert.False(next.ableToMove);
		Assert.True(next.transform.position.x < 1);
		// A price one cent off gives a strike, and the bagged line is shown in red.
		screen = Run("click 1 0", "press Keypad", "press 1", "press Enter", "click 1 0");
		Assert.Equal(10, GameManager.instance.points);
		Assert.Equal(1, GameManager.instance.strikes);
		Assert.Contains("ScannedPanel(Clone): image " + next.name + "\nPrice: \"" + Money(next.getCurrentPrice()) + "\" red", screen);
	}

	[Fact]
	public void TheHandsTurnThroughTheShiftWhoseEndClearsTheBeltAndShowsTheStats()
	{
		Start("press Play", "wait 60");
		Clock clock = UnityEngine.Object.FindObjectOfType<Clock>();
		// The hour hand starts at 90 degrees, as the Next test shows, and turns back 120 degrees a
		// minute: 90 - 120 wraps to 330, and 330 - 120 = 210 when the shift ends.
		Assert.InRange(clock.hourHand.transform.rotation.eulerAngles.z, 329f, 331f);
		string screen = Run("wait 60");
		Assert.Equal(210f, clock.hourHand.transform.rotation.eulerAngles.z, 1);
		Assert.Equal(Global.gameState.STATS, UIManager.instance.currentGameState);
		Assert.Contains("StatsText: \"Round 1  Points 0  Strikes 0\"", screen);
		Assert.DoesNotContain("Item(Clone)", screen);
	}

	[Fact]
	public void TheFifthStrikeEndsTheGameAndStopsTheSpawner()
	{
		string screen = Start("press Play");
		for (int i = 0; i < 5; i++)
			screen = Run("click 1 0", "press Keypad", "press 1", "press Enter", "click 1 0", "wait 0.5");
		Assert.True(GameManager.instance.gameover);
		Assert.Contains("StatsText: \"Round 1  Points 0  Strikes 5  GAME OVER\"", screen);
		Assert.False(ItemSpawner.instance.canSpawn);
		Assert.DoesNotContain("Item(Clone)", screen);
	}

	[Fact]
	public void NextClearsTheScannedListResetsTheClockAndPicksTenItems()
	{
		Start("press Play", "click 1 0", "click 1 0", "wait 120");
		// "wait 0" runs no frames, so this only reads the stats screen, where the scanned list
		// still shows.
		Assert.Contains("ScannedPanel(Clone)", Run("wait 0"));
		string screen = Run("press Next");
		Assert.Equal(2, GameManager.instance.currentRound);
		Assert.Equal(Global.gameState.GAME, UIManager.instance.currentGameState);
		Assert.DoesNotContain("ScannedPanel(Clone)", screen);
		Assert.Empty(Checkout.instance.scannedItems);
		// Next turns the hour hand back to 90 degrees, and round two's guide lists all ten items.
		Assert.Contains("HourHand: sprite HourHand at (-8, 8) z 90", screen);
		Assert.Equal(10, Count(Run("press Guide"), "PricePanel(Clone)"));
	}

	[Fact]
	public void PoolReusesAnIdleObjectGrowsWhenAllAreBusyAndGivesNoneWhenItMayNotGrow()
	{
		Start();
		ObjectPooler pool = ObjectPooler.current;
		// With every pooled object active, deactivating the fourth makes it the only idle one, so
		// it must come back.
		pool.pooledObjects.ForEach(o => o.SetActive(true));
		GameObject idle = pool.pooledObjects[3];
		idle.SetActive(false);
		Assert.Same(idle, pool.getPooledObject());
		idle.SetActive(true);
		int count = pool.pooledObjects.Count;
		// Now none is idle, so the pool grows by one and returns the new object.
		GameObject grown = pool.getPooledObject();
		Assert.Equal(count + 1, pool.pooledObjects.Count);
		Assert.Same(grown, pool.pooledObjects[count]);
		pool.willGrow = false;
		// With willGrow off and none idle, the pool gives null.
		Assert.Null(pool.getPooledObject());
	}

	[Fact]
	public void EventsReachTheirListenersUntilTheyStopListening()
	{
		Start();
		int heard = 0;
		UnityAction listener = () => heard++;
		EventManager.startListening("test", listener);
		EventManager.triggerEvent("test");
		EventManager.stopListening("test", listener);
		EventManager.triggerEvent("test");
		// Triggering an event nobody listens to must neither throw nor reach other listeners.
		EventManager.triggerEvent("nobody listens");
		Assert.Equal(1, heard);
	}

	[Fact]
	public void MusicAndEffectsButtonsMuteAndUnmuteAndShowTheirLineWhileMuted()
	{
		string screen = Start("press Music");
		Assert.Contains("Music: muted", screen);
		Assert.Contains("Music: button\nLine: image line", screen);
		screen = Run("press Music");
		Assert.Contains("Music: playing", screen);
		Assert.DoesNotContain("Line:", screen);
		// With effects muted, the scan and the digit press make no sound; once unmuted, one digit
		// press plays one click.
		string heard = Heard(() => screen = Run("press Effects", "press Play", "click 1 0", "press Keypad", "press 1"));
		Assert.Contains("Effects: button\nLine: image line", screen);
		Assert.Equal("", heard);
		Assert.Equal("♪ FX/Click\n", Heard(() => Run("press Effects", "press 2")));
	}

	[Fact]
	public void TheRoundStartScanKeysWrongBagAndRoundEndAreHeard()
	{
		Host.Boot();
		Assert.Contains("♪ music", Heard(() => Run("wait 3")));
		string heard = Heard(() => Run("press Play", "click 1 0", "press Keypad", "press 1", "press Enter", "click 1 0", "wait 120"));
		// Play gives the beginning callout, the scan a boop, the digit and Enter a click each,
		// bagging at the wrong price the wrong sound, and the shift's end the end callout; opening
		// the keypad plays nothing.
		Assert.Matches("^♪ Callouts/Beginning\n♪ FX/Boop\n♪ FX/Click\n♪ FX/Click\n♪ FX/Wrong\n♪ Callouts/End", heard);
	}
}
