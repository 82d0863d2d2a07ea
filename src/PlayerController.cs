using UnityEngine;

/// <summary>
/// Turns taps on items into scans and bags while a round runs and input is on.
/// </summary>
public class PlayerController : MonoBehaviour
{
	ItemSpawner itemSpawner;
	Checkout checkout;
	bool canInput = true;

	public void Init()
	{
		EventManager.startListening ("StopInput", stopInput);
		EventManager.startListening ("StartInput", startInput);
	}
	public void LateStart(ItemSpawner spawner, Checkout checkout)
	{
		itemSpawner = spawner;
		this.checkout = checkout;
	}
	/// <summary>
	/// Tapping the scanned item bags it and starts the belt again, unless that ended the game;
	/// tapping another stopped item scans it.
	/// </summary>
	public void update()
	{
		if (UIManager.instance.currentGameState != Global.gameState.GAME || !canInput || !Input.GetMouseButtonDown (0)) 
		{
			return;
		}
		Collider2D hit = Physics2D.OverlapPoint (Camera.main.ScreenToWorldPoint (Input.mousePosition));
		Item item = hit ? hit.GetComponent<Item> () : null;
		if (item && item == checkout.activeItem) 
		{
			checkout.changeItem ();
			if (!GameManager.instance.gameover) 
			{
				EventManager.triggerEvent ("StartItemMovement");
				EventManager.triggerEvent ("StartSpawnerTimer");
			}
		} 
		else if (item && !item.ableToMove) 
		{
			checkout.setActiveItem (item);
		}
	}
	void stopInput()
	{
		canInput = false;
	}
	void startInput()
	{
		canInput = true;
	}
}
