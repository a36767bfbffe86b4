/*
 * Sets a level button's sprite and whether it can be clicked, based on a saved unlock flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelSelectButton : MonoBehaviour {

	// Use this for initialization
	public bool UnlockForTesting;
	public string myLevel;
	public Sprite locked;
	public Sprite unlocked;
	void Start () 
	{
			// A PlayerPrefs int keyed by myLevel; any nonzero value unlocks the button, and a
			// missing key reads as 0, so the level stays locked.
			if (PlayerPrefs.GetInt (myLevel) != 0) 
			{
				GetComponent<Image> ().sprite = unlocked;
				GetComponent<Button> ().enabled = true;
			} 
			else 
			{
				GetComponent<Image> ().sprite = locked;
				GetComponent<Button> ().enabled = false;
			}

		// This level and the testing flag override the saved value and are always unlocked.
		if (myLevel == "Section1Level1") {
			GetComponent<Image> ().sprite = unlocked;
			GetComponent<Button> ().enabled = true;
		}
		if (UnlockForTesting == true) {
			GetComponent<Image> ().sprite = unlocked;
			GetComponent<Button> ().enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
