/*
 * Collects typed digits, up to maxLength, and reads them as a price in cents. Each change redraws
 * the display, and Enter sends the value to Checkout.UpdateValue and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class KeyPadInput : MonoBehaviour
{
	public Text inputDisplay;
	public GameObject inputDisplayPanel;

	public int maxLength = 5;
	List<int> stringInput;

	public void Init()
	{
		stringInput = new List<int> ();
	}
	public void ClearDisplay()
	{
		// Guards calls made before Init has created the list.
		if (stringInput != null) 
		{
			stringInput.Clear ();
			BuildString ();
		}
	}
	public void Button1Pressed()
	{
		CheckString (1);
		SoundManager.instance.Click ();
	}
	public void Button2Pressed()
	{
		CheckString (2);
		SoundManager.instance.Click ();
	}
	public void Button3Pressed()
	{
		CheckString (3);
		SoundManager.instance.Click ();
	}
	public void Button4Pressed()
	{
		CheckString (4);
		SoundManager.instance.Click ();
	}
	public void Button5Pressed()
	{
		CheckString (5);
		SoundManager.instance.Click ();
	}
	public void Button6Pressed()
	{
		CheckString (6);
		SoundManager.instance.Click ();
	}
	public void Button7Pressed()
	{
		CheckString (7);
		SoundManager.instance.Click ();
	}
	public void Button8Pressed()
	{
		CheckString (8);
		SoundManager.instance.Click ();
	}
	public void Button9Pressed()
	{
		CheckString (9);
		SoundManager.instance.Click ();
	}
	public void Button0Pressed()
	{
		// A zero is ignored while nothing has been typed, so no leading zeros are stored.
		if (stringInput.Count != 0) 
		{
			CheckString (0);
		}
		SoundManager.instance.Click ();
	}

	public void ButtonCancelPressed()
	{
		SoundManager.instance.Click ();
		removeItem ();
	}
	public void ButtonEnterPressed()
	{
		SoundManager.instance.Click ();
		int buildInt = 0;
		if (stringInput.Count != 0) 
		{
			for (int i = 0; i < stringInput.Count; i++) {
				// Digits [1, 2, 5] give 100 + 20 + 5 = 125, which Checkout shows as 1.25.
				int placeValue = (int)Mathf.Pow (10, stringInput.Count - i - 1);
				buildInt = buildInt + (stringInput [i] * placeValue);
			}
		}
		// Enter with no digits sends 0.
		Checkout.instance.UpdateValue (buildInt);
		ClearDisplay ();
		inputDisplayPanel.SetActive (false);
	}
	//Display
	void CheckString(int input)
	{
		// Digits past the fifth are dropped, so the largest entry is 99999, or 999.99.
		if (stringInput.Count < maxLength) 
		{
			stringInput.Add (input);
		}
		BuildString ();
	}
	void removeItem()
	{
		// Cancel on an empty entry closes the panel instead of deleting a digit.
		if (stringInput.Count == 0) 
		{
			inputDisplayPanel.SetActive (false);
		} 
		else 
		{
			stringInput.RemoveAt (stringInput.Count - 1);
			BuildString ();
		}
	}
	void BuildString()
	{
		int buildInt = 0;
		for (int i = 0; i < stringInput.Count; i++) {
			int placeValue = (int)Mathf.Pow (10, stringInput.Count - i - 1);
			buildInt = buildInt + (stringInput[i]*placeValue);
		}
		inputDisplay.text = (buildInt/100.0).ToString ("#0.00");
	}
}
