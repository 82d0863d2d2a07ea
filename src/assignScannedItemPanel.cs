/*
 * Holds the image and price text of one scanned-item row.
 */
using UnityEngine;
using UnityEngine.UI;
public class assignScannedItemPanel : MonoBehaviour
{
	public Image itemImage;
	public Text itemPrice;
}
