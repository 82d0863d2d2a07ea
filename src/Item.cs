/*
 * A belt item that holds its template's price range, name and sprite plus a price fixed at spawn,
 * and slides along x while ableToMove is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Item : MonoBehaviour 
{
	[Header("Item Information")]
	public Global.itemName name;
	public int priceMin;
	public int priceMax;	

	int currentPrice;
	public bool ableToMove;

	itemHolder current;

	public void Init(int price)
	{
		currentPrice = price;
		ableToMove = true;	
	}
	public void LateStart()
	{

	}
	public void update()
	{
		if (ableToMove) 
		{
			Vector2 pos = transform.position;
			// With speed at -10, the item moves 10 units left per second.
			pos.x += StoreManager.speed * Time.deltaTime;
			transform.position = pos;
		}
	}

	public void startMovement()
	{
		ableToMove = true;
	}
	public void stopMovement()
	{
		ableToMove = false;
	}

	public int getCurrentPrice ()
	{
		return currentPrice;
	}
	/// <summary>
	/// Copies the template's stats but not its price, so Init must follow with a new price.
	/// </summary>
	public void setAllStats (Item newItem)
	{
		priceMin = newItem.priceMin;
		priceMax = newItem.priceMax;
		name = newItem.name;
		this.GetComponent<SpriteRenderer> ().sprite = newItem.GetComponent<SpriteRenderer> ().sprite;
	}
}
