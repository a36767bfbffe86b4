/*
 * Keeps one in-memory record of the player's progress (currency, unlocks, upgrade levels, equipped
 * weapon and ability IDs, stats and language) and writes it as a binary file under
 * Application.persistentDataPath. The first instance to wake in play mode becomes the static
 * Instance and survives scene loads. Start then loads save.dat, falls back to save.backup or to
 * fresh data, and re-applies every upgrade through allUpgrade. Methods that change unlocks or
 * upgrade levels save at once, while the property setters only change memory and are written by
 * the save that runs when a scene unloads.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class GameSaveManager : MonoBehaviour
{
    public static GameSaveManager Instance { get; private set; }

	public AllUpgradesContainer allUpgrade;
	/// <summary>
	/// Inspector toggles read in Update; each is switched back off after acting once.
	/// </summary>
	public bool clearRecord = false;
	public bool addCurrency = false;
	/// <summary>
	/// Null until Start or ClearRecord assigns it, so the properties and lookups below throw a
	/// NullReferenceException if used before then.
	/// </summary>
	private SerializableGameData gameData;

	public string CurrentPrimaryWeaponID
	{
		get
		{
			return gameData.currentPrimaryWeaponID;
		}
		set
		{
			gameData.currentPrimaryWeaponID = value;
		}
	}

	public string CurrentSecondaryWeaponID
	{
		get
		{
			return gameData.currentSecondaryWeaponID;
		}
		set
		{
			gameData.currentSecondaryWeaponID = value;
		}
	}

	public string CurrentAbilityID
	{
		get
		{
			return gameData.currentAbilityID;
		}
		set
		{
			gameData.currentAbilityID = value;
		}
	}
	public int Currency
	{
		get
		{
			return gameData.currency;
		}
		set
		{
			gameData.currency = value;
		}
	}


	/// <summary>
	/// Read-only here, and nothing in this class writes these fields, so they hold what was
	/// deserialized or what ApplyUpgradeAll set on the object it receives.
	/// </summary>
	public float CurrentMaxHealth
	{
		get
		{
			return gameData.currentMaxHealth;
		}
	}
	public float CurrentArmor
	{
		get
		{
			return gameData.currentArmor;
		}
	}
	public float CurrentEnergyRegen
	{
		get
		{
			return gameData.currentEnergyRegen;
		}
	}
	public float CurrentTotalEnergy
	{
		get
		{
			return gameData.currentTotalEnergy;
		}
	}
	public float CurrentDamage
	{
		get
		{
			return gameData.currentDamage;
		}
	}

	void Awake()
	{
		// GetInt returns 0 for a missing key, so a first run wipes the record. This check comes
		// before the isPlaying guard, so it also runs in edit mode.
		if (PlayerPrefs.GetInt ("firstTimePlaying") == 0) {
			// clear out all records here
			print("CLEARING ALL RECORDS!!!");
			ClearRecord ();
			PlayerPrefs.SetInt ("firstTimePlaying", 1);		// set not first time playing
		}

		// DO NOT get this data in editor mode...
		if (!Application.isPlaying)
			return;

		Debug.Log (transform.gameObject.transform.name);

		// The first instance is kept across scene loads; any later copy, such as the one in a
		// reloaded scene, destroys its own GameObject.
		if (Instance == null) {
			Debug.Log ("Save Manager doesn't exist yet");
			DontDestroyOnLoad (gameObject);
			Instance = this;
		}
		else if (Instance != this) {
			Debug.Log ("There is more than one game control");
			Destroy(gameObject);
		}
	}

	void Start()
	{
		gameData = new SerializableGameData ();	

	
		Load ();	// loads the all the saved data including all the updates

		// The handler saves the whole record each time any scene unloads.
		SceneManager.sceneUnloaded += SceneUnloaded;	// save whenever a scene is unloaded
	}

	void Update()
	{
		if (clearRecord) {
			ClearRecord ();
			clearRecord = false;
		}
		if (addCurrency) {
			// The added currency stays in memory only until the next Save.
			Currency += 10000;
			addCurrency = false;
		}
	}

	public void SetUpgradeLevel(string name, int level)
	{
		// Adds the key or overwrites it, then recomputes every upgrade from the full record before
		// saving, so stats never mix old and new levels.
		gameData.upgradeLevels [name] = level;

		allUpgrade.ApplyUpgradeAll (gameData);	// apply all the upgrades again
		Save ();
	}

	// Return the level of the upgrade by name
	public int GetUpgradeLevel(string name)
	{
		// if not exist, create one
		if (!gameData.upgradeLevels.ContainsKey (name)) {
			// An unknown name is stored as 0 in memory only; it reaches disk with the next save.
			gameData.upgradeLevels [name] = 0;
		}

		return gameData.upgradeLevels [name];
	}

	public bool IsUpdateUnlocked(string updateID)
	{
		// Unknown IDs count as locked.
		if (gameData.updateUnlocked.ContainsKey (updateID)) {
			return gameData.updateUnlocked [updateID];
		}
		return false;
	}

	public bool IsLevelUnlocked(string levelID)
	{
		if (gameData.levelUnlocked.ContainsKey (levelID)) {
			return gameData.levelUnlocked [levelID];
		}
		return false;
	}

	public void SetUpdateUnlocked(string updateID, bool unlocked)
	{
		gameData.updateUnlocked [updateID] = unlocked;
		Save ();
	}

	public void SetLevelUnlocked(string levelID, bool unlocked)
	{
		gameData.levelUnlocked [levelID] = unlocked;
		Save ();
	}

	protected void Save(string name)
	{
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file;

		string path = Path.Combine(Application.persistentDataPath, name);

		// Truncating an existing file drops the old bytes, so a shorter record leaves no stale
		// data behind it.
		if (!File.Exists (path)) {
			file = File.Create (path);
		}
		else {
			file = File.Open (path, FileMode.Truncate, FileAccess.Write);
		}
		bf.Serialize (file, gameData);
		file.Close ();

		print("Save at:" + path);
	}

	public void Save()
	{
		Save ("save.dat");
	}

	void SaveBackupData()
	{
		Save ("save.backup");
	}

	public void Load()
	{
		// A missing save.dat returns null rather than throwing, so both a missing file and a
		// corrupt one lead to the backup attempt.
		try 
		{
			// load user data
			gameData = LoadGameDataFromFile("save.dat");
		}
		catch (Exception e)
		{
			Debug.LogError (e.Message);
			Debug.LogError ("Save Data corrupted. Tried to use backup data.");
			gameData = null;
		}

		if (gameData == null) 
		{
			// try to backup data, if that fails then just reset 
			try
			{
				gameData = LoadGameDataFromFile ("save.backup");
			}
			catch (Exception e)
			{
				Debug.LogError (e.Message);
			}
		} 
		else 
		{
			// this should be the most up to date backup, so save this as backup
			SaveBackupData ();
		}

		// If neither file gives data, ClearRecord starts fresh data and writes it to save.dat.
		if (gameData == null) {
			ClearRecord ();
		}

		// Runs on every path, so derived stats always match the loaded upgrade levels.
		allUpgrade.ApplyUpgradeAll (gameData);
	}

	// helper function
	SerializableGameData LoadGameDataFromFile(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);

		SerializableGameData dataToReturn = null;

		if (File.Exists (path)) {
			FileStream file = null;
			BinaryFormatter bf = new BinaryFormatter ();

			try {
				file = File.Open (path, FileMode.Open, FileAccess.Read);
				dataToReturn = ((SerializableGameData)bf.Deserialize (file));
			} catch (Exception e) {
				throw e;
			} finally {
				if (file != null) {
					file.Close ();
				}
				// Inside finally, so the message is printed even when deserialization fails.
				print("Loaded data at:"+ path);
			}
		}
		return dataToReturn;
	}

	// saves before unloading all scenes
	private void SceneUnloaded(Scene scene)
	{
		Save ();
		Debug.Log ("Record Saved.");
	}

	// sets all records to 0
	public void ClearRecord()
	{
		// Also resets the ads record, so AdsManager.Instance must exist before the first call,
		// including the first-run call from Awake.
		AdsManager.Instance.ClearAdsRecord ();
		print ("Clear game data");
		gameData = new SerializableGameData ();
		Save ();
	}

	public string GetLanguage()
	{
		// The language is chosen once: any of the three Chinese system languages gives "CH", any
		// other gives "EN", and the choice is saved so later calls return it unchanged.
		if (gameData.language == null || gameData.language == string.Empty) {
			if (Application.systemLanguage == SystemLanguage.ChineseSimplified
				|| Application.systemLanguage == SystemLanguage.ChineseTraditional
				|| Application.systemLanguage == SystemLanguage.Chinese) {

				gameData.language = "CH";
			} else {
				gameData.language = "EN";
			}
			Save ();
		}

		return gameData.language;
	}

	/*
	 * Class that is to be serialized when saveing data to disk.
	 * */
	[Serializable]
	public class SerializableGameData
	{
		/// <summary>
		/// BinaryFormatter restores every field from the file without running initializers or the
		/// constructor, so the values here only apply to freshly created data.
		/// </summary>
		public readonly float baseHealth = 50;
		public readonly float baseArmor = 1;
		public readonly float baseEnergyRegen;
		public readonly float baseTotalEnergy = 4;
		public readonly float baseDamage = 1;

		public int currency = 100;
		public Dictionary<string, bool> updateUnlocked;	// key: update ID, value: unlocked or not
		public Dictionary<string, bool> levelUnlocked;
		public Dictionary<string, int> upgradeLevels;

		// current weapons only storing the Id string
		public string currentPrimaryWeaponID;
		public string currentSecondaryWeaponID;
		public string currentAbilityID;

		public float currentMaxHealth;
		public float currentArmor;
		public float currentEnergyRegen;
		public float currentTotalEnergy;
		public float currentDamage;
		public string language = string.Empty;

		public SerializableGameData() 
		{
			updateUnlocked = new Dictionary<String, bool>();
			levelUnlocked = new Dictionary<String, bool> ();
			upgradeLevels = new Dictionary<string, int>();

			// first time start the game, unlock the basic cannon for sure...
			updateUnlocked.Add("Basic Cannon", true);
			updateUnlocked.Add ("ability1",true);
			currentPrimaryWeaponID = "Basic Cannon";
			currentSecondaryWeaponID = "none";
			currentAbilityID = "ability1";
		}
	}

}
