/*
 * At scene start, shows the primary and secondary weapon objects that match the weapon IDs stored
 * in GameSaveManager, hiding the rest of that group.
 */
using UnityEngine;

public class GunSpriteManager : MonoBehaviour {
	
	[Header("Primary")] public GameObject basicCannon;				// PRIMARY WEAPONS
	public GameObject vulcanRepeater;
	public GameObject triShot;
	public GameObject boomer;

	[Header("Secondary")] public GameObject dumbfire;				// Secondary Weapons
	public GameObject parrotLauncher;
	public GameObject heavyCannon;
	public GameObject steamLazer;

	// Use this for initialization
	void Start () {

		// An ID matching no case leaves every gun in this group as it was set in the scene.
		switch (GameSaveManager.Instance.CurrentPrimaryWeaponID) {
		case "Basic Cannon":
			TurnOffAllPrimaryGuns ();
			basicCannon.SetActive (true);
			break;
		case "Vulcan Repeater":
			TurnOffAllPrimaryGuns ();
			vulcanRepeater.SetActive (true);
			break;
		case "Tri Shot":
			TurnOffAllPrimaryGuns ();
			triShot.SetActive (true);
			break;
		case "Boomerang":
			TurnOffAllPrimaryGuns ();
			boomer.SetActive (true);
			break;
		}

		// The default secondary ID "none" matches no case, so the secondary guns keep their scene
		// state.
		switch (GameSaveManager.Instance.CurrentSecondaryWeaponID) {
		case "Dumbfire Rockets":
			TurnOffAllSecondaryGuns ();
			dumbfire.SetActive (true);
			break;
		case "Parrot Launcher":
			TurnOffAllSecondaryGuns ();
			parrotLauncher.SetActive (true);
			break;

		case "Heavy Cannon":
			TurnOffAllSecondaryGuns ();
			heavyCannon.SetActive (true);
			break;

		// Bubble Shield has no gun object here, so all secondary guns are hidden and none is
		// shown.
		case "Bubble Shield":
			TurnOffAllSecondaryGuns ();
			break;

		case "Steam Lazer":
			TurnOffAllSecondaryGuns ();
			steamLazer.SetActive (true);
			break;
		}
	}

	public void TurnOffAllPrimaryGuns()
	{
		basicCannon.SetActive (false);
		vulcanRepeater.SetActive (false);
		triShot.SetActive (false);
		boomer.SetActive (false);
	}

	public void TurnOffAllSecondaryGuns()
	{
		dumbfire.SetActive (false);
		parrotLauncher.SetActive (false);
		heavyCannon.SetActive (false);
		steamLazer.SetActive (false);
	}

	void Update () {
       
	}
}
