/*
 * Runs the till for one item at a time. setActiveItem shows the item's sprite, its name and a
 * displayed price, which is either its true price or a random offset from it. The player can
 * replace that displayed price through the keypad via UpdateValue. changeItem then scores the
 * displayed price against the true one, adds a receipt entry and a row in the scrolling scanned
 * list, and hides the item. Init must run first, because it sets instance, the receipt and the
 * keypad.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class Checkout : MonoBehaviour
{
	private GameManager gameManager;
	public static Checkout instance;

	public Item activeItem;
	public List<Global.recieptInfo> reciept;

	public GameObject display;
	public Image currentItemImage;
	public Text currentItemName;
	public Text currentItemPrice;
	public int displayPrice;

	public GameObject prevScannedItem;
	public Transform prevScannedItemTransform;

	bool correct;

	public GameObject inputPanel;
	public List<GameObject> scannedItems;

	public void Init()
	{
		gameManager = GameManager.instance;
		if (!instance) {
			instance = this;
		}
		this.reciept = new List<Global.recieptInfo>();
		this.activeItem = null;
		GetComponent<KeyPadInput> ().Init ();
	
	}
	public void LateStart()
	{
		
	}
	public void setActiveItem(Item value)
	{
		activeItem = value;
		ScanItem();
	}
	/// <summary>
	/// Does nothing while the display is hidden, so displayPrice keeps its previous value.
	/// </summary>
	void ScanItem()
	{
		if (activeItem != null && display.activeSelf) 
		{
			currentItemImage.sprite = activeItem.gameObject.GetComponent<SpriteRenderer> ().sprite;
			currentItemName.text = activeItem.name.ToString();
			SoundManager.instance.Boop ();

			if (WrongCheck () == true)  //if it's an incorrect price
			{
				displayPrice = activeItem.getCurrentPrice () + WrongNumberDiff ();
				// Prices are whole cents, so a displayPrice of 1234 shows as 12.34.
				currentItemPrice.text = (displayPrice / 100.0).ToString ("#0.00");
				Debug.LogWarning ("I am wrong! I should be: " + activeItem.getCurrentPrice ());
			} 
			else 
			{
				currentItemPrice.text = (activeItem.getCurrentPrice () / 100.0).ToString ("#0.00");  //Actual Price
				displayPrice = activeItem.getCurrentPrice ();
			}
		}
	}
	public void changeItem()
	{
		Global.recieptInfo info;
		// Checks must run while activeItem is still set, because it compares displayPrice with the
		// item's true price. changeItem needs a non-null activeItem.
		Checks ();
		info.name = activeItem.name;
		info.itemPrice = activeItem.getCurrentPrice ();
		reciept.Add (info);
		GameObject scannedItem = Instantiate(prevScannedItem);
		scannedItem.transform.SetParent (prevScannedItemTransform);
		scannedItem.GetComponent<assignScannedItemPanel> ().itemImage.sprite = activeItem.gameObject.GetComponent<SpriteRenderer> ().sprite;
		scannedItem.GetComponent<assignScannedItemPanel> ().itemPrice.text = (info.itemPrice / 100.0).ToString ("#0.00");
		if (!correct) 
		{
			scannedItem.GetComponent<assignScannedItemPanel> ().itemPrice.color = Color.red;
		}
		// The layout is rebuilt first so that the new row's size is known. Setting the normalized
		// position to 0 then scrolls the list to its bottom.
		Canvas.ForceUpdateCanvases ();
		prevScannedItemTransform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0.0f;
		Canvas.ForceUpdateCanvases ();
		activeItem.gameObject.SetActive (false);
		activeItem = null;
		scannedItems.Add (scannedItem);
		GameManager.instance.scannedItems.Add (scannedItem);
	}

	public void UpdateValue(int value)
	{
		currentItemPrice.text = (value / 100.0).ToString ("#0.00");
		displayPrice = value;
	}
	public void activateinputPanel(GameObject panel)
	{
		// Closes the price guide if it is open, since showPriceGuide toggles its panel.
		if(ItemSpawner.instance.currentPricePanel.activeSelf)
		{
			ItemSpawner.instance.showPriceGuide (ItemSpawner.instance.currentPricePanel);
		}
		panel.SetActive (!panel.activeSelf);
		GetComponent<KeyPadInput> ().ClearDisplay ();
	}
	void Checks()
	{
		if (displayPrice == activeItem.getCurrentPrice ()) 
		{
			gameManager.AddPoints ();
			correct = true;
		} 
		else 
		{
			gameManager.AddStrike ();
			correct = false;
			SoundManager.instance.Wrong ();
		}
	}

	//Wrong check
	bool WrongCheck()
	{
		// Range(1, 100) yields 1 to 99. The 49 even values keep the true price, so a wrong price
		// is chosen in 50 of 99 cases.
		if (Random.Range (1, 100) % 2 == 0)  //50% chance of bad price 
		{
			return false;
		}
		return true;
	}
	int WrongNumberDiff() //Generates number difference above or below actual price
	{
		// With min 100, max 300 and price 250, higherValue is 50 and lowerValue is 150.
		// Range(-150, 50) gives -150 to 49, so the shown price falls between 100 and 299, and a
		// result of 0 shows the true price.
		int higherValue = activeItem.priceMax - activeItem.getCurrentPrice ();
		int lowerValue = activeItem.getCurrentPrice () - activeItem.priceMin;
		return UnityEngine.Random.Range (-lowerValue, higherValue);
	}
	public void deleteScannedItems()
	{
		foreach (GameObject value in scannedItems) 
		{
			Destroy (value);
		}
		scannedItems.Clear ();
	}

}
