/*
 * Fires the ship's weapons from Update. A primary and a secondary weapon are selected by name:
 * they are loaded from GameSaveManager in Start and cycled by switchGuns. The usingPrimaryWeapons
 * flag chooses which set fires. Each frame the names are turned into active flags. The active
 * primary then fires on a rate-driven timer, or the active secondary fires once, pays its energy
 * through ShipStats and switches back to primary. Firing needs normal time scale and a touched,
 * controllable ship from ShipMovement, and Bubble Shield and Steam Lazer finish their work in
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ShipAttacking : MonoBehaviour {
  [HideInInspector]
  public float bulletSpeedRate = 1;

    [Header ("Primary")]
    public GameObject basicCannonBullet;
  GameObject bGroup;
    public GameObject boomerang;
    public bool boomerangActive;
    public GameObject bubbleShield;
    public bool bubbleShieldActive;

    [Header ("Bubble Shield")]
    public bool bubbleShieldTurnedOn;

    [Header ("Secondary")]
    public GameObject dumbfireRockets;
    public bool dumbfireRocketsActive;
    Vector3 firePos2;
    public GameObject grouper;
    public GameObject heavyCannon;
    public bool heavyCannonActive;
    GameObject myShield;
    public GameObject parrotLauncher;
    public bool parrotLauncherActive;
  ShipStats shipStats;
  public GameObject spawnPos;
  public bool basicCannonActive = true;
    /// <summary>
    /// These names must match the switch cases in Update and switchGuns exactly. Any other string
    /// matches no case.
    /// </summary>
    public string selectedPrimaryGun = "Basic Cannon";
  public string selectedSecondaryGun = "Dumbfire Rockets";

    public GameObject steamLazer;
    [Header ("Steam Lazer")]
    public int steamLazerChargingTime = 1;
    public bool steamLazerActive;
    public GameObject steamLazerChargingEffect;
    public float steamLazerDuration = 3f;
    /// <summary>
    /// Set when a Steam Lazer shot starts. The firing check refuses another shot while it is set.
    /// </summary>
    public bool steamLazerFiring = false;
    public float steamLazerSize = 0.5f;
  touchManager touchMang;
    public bool triShotActive;
    public GameObject triShotBullet;
    public bool usingPrimaryWeapons = true;
    public GameObject vulcanBullet;
    public bool vulcanRepeaterActive;

    [Header ("Firing Rates")]
    [Tooltip ("Attack Rate (Per Second)")]
    public float vulcanRepeaterRate;
  /// <summary>
  /// Each timer grows by its rate times frame time and fires once it passes 1, so a rate is roughly
  /// shots per second.
  /// </summary>
  private float vulcanRepeaterTimer;
  public float basicBulletRate;
  private float basicBulletTimer;
    public float trishotBulletRate;
  private float trishotBulletTimer;

    public float boomerangBulletRate;
private float boomerangBulletTimer;
public GameObject SecondaryFireButton;
    [Header ("SpawnPoints")]
    public GameObject BasicCannonSpawnPoint;
    public GameObject VulcanSpawnPoint;
    public GameObject TrishotSpawnPoint;
    public GameObject BoomerangSpawnPoint;

    public GameObject DumbFireSpawnPoint;
    public GameObject ParrotLauncherSpawnPoint;
    public GameObject HeavySpawnPoint;
    public GameObject ShieldSpawnPoint;
    public GameObject LazerShootPoint;

    /// <summary>
    /// Update and the other methods do not use this. Start assigns it the instance that started
    /// most recently.
    /// </summary>
    public static ShipAttacking Singleton;

    /// <summary>
    /// Moves the set now in use to the next name in a fixed cycle. Primary goes Basic Cannon,
    /// Vulcan Repeater, Tri Shot, Steam Lazer, Boomerang, then back. Secondary goes Dumbfire
    /// Rockets, Parrot Launcher, Heavy Cannon, Bubble Shield, then back. A name outside its cycle,
    /// such as "none", stays unchanged.
    /// </summary>
    public void switchGuns ()
  {
    if (usingPrimaryWeapons) {
      if (selectedPrimaryGun == "Basic Cannon") {
        selectedPrimaryGun = "Vulcan Repeater";
      } else if (selectedPrimaryGun == "Vulcan Repeater") {
        selectedPrimaryGun = "Tri Shot";
      } else if (selectedPrimaryGun == "Tri Shot") {
        selectedPrimaryGun = "Steam Lazer";
      }else if (selectedPrimaryGun == "Steam Lazer")
      {
        selectedPrimaryGun = "Boomerang";
      }
      else if (selectedPrimaryGun == "Boomerang")
      {
        selectedPrimaryGun = "Basic Cannon";
      }
    } else if (selectedSecondaryGun == "Dumbfire Rockets") {
      selectedSecondaryGun = "Parrot Launcher";
    } else if (selectedSecondaryGun == "Parrot Launcher") {
      selectedSecondaryGun = "Heavy Cannon";
    } else if (selectedSecondaryGun == "Heavy Cannon") {
      selectedSecondaryGun = "Bubble Shield";
    }else if (selectedSecondaryGun == "Bubble Shield") {
      selectedSecondaryGun = "Dumbfire Rockets";
    }
  }

  public void switchGunType () {
        if (usingPrimaryWeapons)
        {
            usingPrimaryWeapons = false;
        }else
        {
            usingPrimaryWeapons = true;
        }
  }

  /// <summary>
  /// Checks the secondary flags in a fixed order, and the first set flag decides. It returns
  /// whether energy is strictly above that weapon's cost, so Heavy Cannon with exactly 5 energy
  /// gives false. With no flag set it returns false.
  /// </summary>
  public bool HasEnoughEnergyForSecondary()
  {
    if (dumbfireRocketsActive)
    {
      return shipStats.energy > 3;
    }
    else if (parrotLauncherActive)
    {
      return shipStats.energy > 2;
    }
    else if (heavyCannonActive)
    {
      return shipStats.energy > 5;
    }
    else if (bubbleShieldActive)
    {
      return shipStats.energy > 6;
    }
    else if (steamLazerActive)
    {
      return shipStats.energy > 5;
    }
    return false;
  }

    // Start is called before the first frame update
    void Start () {
        Singleton = this;

        // GetComponent on a failed Find throws here. BulletGroup becomes the parent of fired
        // bullets.
        touchMang = GameObject.Find("TouchManager").GetComponent<touchManager>();
        bGroup = GameObject.Find("BulletGroup");
        firePos2 = new Vector3 (spawnPos.transform.position.x - 1, spawnPos.transform.position.y, spawnPos.transform.position.z);

        shipStats = GetComponent<ShipStats>();
    
    // The saved IDs replace the inspector defaults. A secondary of "none" hides the secondary fire
    // button.
    selectedPrimaryGun = GameSaveManager.Instance.CurrentPrimaryWeaponID;
    selectedSecondaryGun = GameSaveManager.Instance.CurrentSecondaryWeaponID;
    

        if (selectedSecondaryGun == "none")
    {
      SecondaryFireButton.SetActive(false);
    }
    }

  void TurnOffAllPrimaryGuns () {
    basicCannonActive = false;
    vulcanRepeaterActive = false;
    triShotActive = false;
        boomerangActive = false;
    }

  void TurnOffAllSecondaryGuns () {
    dumbfireRocketsActive = false;
    parrotLauncherActive = false;
    heavyCannonActive = false;
    steamLazerActive = false;
  }

  // Update is called once per frame
  void Update () {
    // The S key toggles between the primary and secondary sets, the same as switchGunType.
    if (Input.GetKeyDown (KeyCode.S)) {
      switchGunType();
    }

    // The active flags are rebuilt from the selected name every frame, so at most one primary flag
    // is on. A name with no case leaves the flags as they were. The secondary flags are rebuilt in
    // primary mode too, so HasEnoughEnergyForSecondary judges the equipped secondary from the start.
    if (usingPrimaryWeapons) {
      switch (selectedPrimaryGun) {
      case "Basic Cannon":
        TurnOffAllPrimaryGuns();
        basicCannonActive = true;
        break;
      case "Vulcan Repeater":
        TurnOffAllPrimaryGuns();
        vulcanRepeaterActive = true;
        break;
      case "Tri Shot":
        TurnOffAllPrimaryGuns();
        triShotActive = true;
        break;
        case "Boomerang":
        TurnOffAllPrimaryGuns();
        boomerangActive = true;
        break;
      // Steam Lazer as a primary only clears the flags, so none of the primary branches below
      // fire.
      case "Steam Lazer":
        TurnOffAllPrimaryGuns();
        break;
      }
    }
      switch (selectedSecondaryGun) {
      case "Dumbfire Rockets":
        TurnOffAllSecondaryGuns();
        dumbfireRocketsActive = true;
        break;
      case "Parrot Launcher":
        TurnOffAllSecondaryGuns();
        parrotLauncherActive = true;
        break;
      case "Heavy Cannon":
        TurnOffAllSecondaryGuns();
        heavyCannonActive = true;
        break;
      case "Bubble Shield":
        TurnOffAllSecondaryGuns();
        bubbleShieldActive = true;
        break;
      case "Steam Lazer":
        TurnOffAllSecondaryGuns();
        steamLazerActive = true;
        break;
      }

    if (usingPrimaryWeapons) {

      // Firing needs the time scale within 0.1 of 1, so a paused game at scale 0 never fires. The
      // ship must also be touched and controllable.
      if (System.Math.Abs(Time.timeScale - 1) < 0.1f && GetComponent<ShipMovement>().touchingShip && GetComponent<ShipMovement>().controlable) {

        if (basicCannonActive) {
          // Example: rate 4 at 60 frames per second adds about 0.067 a frame and passes 1 after
          // about 15 frames, giving a shot roughly every quarter second. Resetting to 0 drops any
          // overshoot.
          basicBulletTimer += basicBulletRate * Time.deltaTime;
          if (basicBulletTimer > 1) {
            //fire
            var bullet = Instantiate(basicCannonBullet, BasicCannonSpawnPoint.transform.position, Quaternion.identity);
            bullet.transform.parent = bGroup.gameObject.transform;
            bullet.GetComponent<BulletScript>().bulletSpeed *= bulletSpeedRate;
            basicBulletTimer = 0;
          }
        } else if (vulcanRepeaterActive) {
          vulcanRepeaterTimer += vulcanRepeaterRate * Time.deltaTime;
          if (vulcanRepeaterTimer > 1) {
            //fire
            var bullet = Instantiate(vulcanBullet, VulcanSpawnPoint.transform.position, Quaternion.identity);
            bullet.transform.parent = bGroup.gameObject.transform;
            bullet.GetComponent<BulletScript>().bulletSpeed *= bulletSpeedRate;
            vulcanRepeaterTimer = 0;
          }
        } else if (triShotActive) {
          trishotBulletTimer += trishotBulletRate * Time.deltaTime;
          if (trishotBulletTimer > 1) {
            //fire


            var bullet = Instantiate(triShotBullet, TrishotSpawnPoint.transform.position, Quaternion.identity);
            bullet.transform.parent = bGroup.gameObject.transform;
            bullet.GetComponent<BulletScript>().bulletSpeed *= bulletSpeedRate;

            // The three tri-shot bullets leave the same point at 0, +7 and -7 degrees around z.
            var bullet2 = Instantiate(triShotBullet, TrishotSpawnPoint.transform.position, Quaternion.identity);
            bullet2.transform.eulerAngles = new Vector3 (0, 0, 7);
            bullet2.transform.parent = bGroup.gameObject.transform;
            bullet2.GetComponent<BulletScript>().bulletSpeed *= bulletSpeedRate;

            var bullet3 = Instantiate(triShotBullet, TrishotSpawnPoint.transform.position, Quaternion.identity);
            bullet3.transform.eulerAngles = new Vector3 (0, 0, -7);
            bullet3.transform.parent = bGroup.gameObject.transform;
            bullet3.GetComponent<BulletScript>().bulletSpeed *= bulletSpeedRate;

            trishotBulletTimer = 0;
          }
        } else if (boomerangActive) {
                    boomerangBulletTimer += boomerangBulletRate * Time.deltaTime;
                    if (boomerangBulletTimer > 1)
                    {
                        var boomerangFireLocation = BoomerangSpawnPoint.transform.position;
                        // Boomerang bullets are not scaled by bulletSpeedRate.
                        var bullet = Instantiate(boomerang, boomerangFireLocation, Quaternion.identity);
                        bullet.transform.parent =  bGroup.gameObject.transform;
                        boomerangBulletTimer = 0;
          }
        }
      }
    } else {
      // Secondary mode is one-shot. The first frame that passes this check fires if energy is
      // above the cost. switchGunType then returns to primary whether or not a shot fired, so an
      // attempt with too little energy still drops back.
      if (System.Math.Abs(Time.timeScale - 1) < 0.1f && GetComponent<ShipMovement>().touchingShip && GetComponent<ShipMovement>().controlable) {

        if (dumbfireRocketsActive) {
          // The check is strictly greater, so with exactly 3 energy no rocket fires.
          if (shipStats.energy > 3f) {
            var bullet = Instantiate(dumbfireRockets, DumbFireSpawnPoint.transform.position, Quaternion.identity);
            bullet.transform.parent = bGroup.gameObject.transform;
            shipStats.useEnergy(3);
            touchMang.firePressed = false;
          }
          switchGunType();
        } else if (parrotLauncherActive) {
          if (shipStats.energy > 2f) {
            var bullet = Instantiate(parrotLauncher, ParrotLauncherSpawnPoint.transform.position, Quaternion.identity);
            bullet.transform.parent = bGroup.gameObject.transform;
            shipStats.useEnergy(2);
            touchMang.firePressed = false;
          }
          switchGunType();
        } else if (heavyCannonActive) {
          if (shipStats.energy > 5f) {
            var bullet = Instantiate(heavyCannon, HeavySpawnPoint.transform.position, Quaternion.identity);
            bullet.transform.parent = bGroup.gameObject.transform;
            shipStats.useEnergy(5);
            touchMang.firePressed = false;
          }
          switchGunType();
        } else if (bubbleShieldActive) {
          // bubbleShieldTurnedOn blocks a second shield until EnergyForBubbleShield clears it.
          if (shipStats.energy > 6f && !bubbleShieldTurnedOn) {
            bubbleShieldTurnedOn = true;
            shipStats.Invincible = true;
            myShield = Instantiate(bubbleShield, ShieldSpawnPoint.transform.position, Quaternion.identity);
            
            // The shield prefab's lastTime sets how long it lasts and how long the ship stays
            // invincible.
            StartCoroutine(EnergyForBubbleShield(myShield.GetComponent<BubbleShield>().lastTime));

            shipStats.useEnergy(6);

            myShield.transform.parent =  grouper.transform;



            // After it is parented under grouper, the shield sits at a fixed local offset of (0.5,
            // 2), using the ship's local z.
            myShield.transform.localPosition = new Vector3 (0.5f, 2, transform.localPosition.z);



            touchMang.firePressed = false;
          }
          switchGunType();
        } else if (steamLazerActive) {
          // Energy is paid now and the charging effect appears at once. The lazer itself spawns
          // after steamLazerChargingTime, in FireSteamLazer.
          if (!steamLazerFiring && shipStats.energy > 5f) {
            steamLazerFiring = true;
            
            var chargeEffect = Instantiate(steamLazerChargingEffect, LazerShootPoint.transform.position, Quaternion.identity);
            chargeEffect.transform.parent = grouper.transform;
            
            shipStats.useEnergy(5);
            StartCoroutine(FireSteamLazer(chargeEffect));
          }
          switchGunType();
        }
      }
    }
  }


  /// <summary>
  /// Destroys whatever myShield refers to when the wait ends, then clears the shield flag and
  /// invincibility.
  /// </summary>
  IEnumerator EnergyForBubbleShield(float lastTime)
  {
    yield return new WaitForSeconds(lastTime);
    Destroy(myShield);
    bubbleShieldTurnedOn = false;
    shipStats.Invincible = false;

  }
  
  
  
  
  /// <summary>
  /// Waits steamLazerChargingTime whole seconds, then removes the charge effect. It spawns the
  /// lazer at the shoot point's position at that moment, under grouper, and passes on its size and
  /// duration.
  /// </summary>
  IEnumerator FireSteamLazer(GameObject chargingEffect)
  {
    yield return new WaitForSeconds(steamLazerChargingTime);

    Destroy(chargingEffect);
    Vector3 steamLazerSpawnPos = LazerShootPoint.transform.position;
    var bullet = Instantiate(steamLazer, steamLazerSpawnPos, Quaternion.identity);
    bullet.transform.parent = grouper.transform;
    bullet.GetComponent<SteamLazer>().mySize = steamLazerSize;
    bullet.GetComponent<SteamLazer>().timer = steamLazerDuration;
    touchMang.firePressed = false;
  }
}
