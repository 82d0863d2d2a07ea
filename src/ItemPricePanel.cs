/*
 * Holds the image and text slots of one row in the price guide.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPricePanel : MonoBehaviour
{
	public Image Image;
	public Text text;

}
