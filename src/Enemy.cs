/*
 * Base enemy component: takes damage with a brief sprite flash and, once health reaches zero, runs
 * Death, which releases any carried gem, may drop a health pickup, plays effects and credits Worth
 * before destroying the object. Credit goes to saved currency normally or to the player ship's
 * EndlessScore in endless mode, and always to the run total. An optional WaveManager registration
 * is undone in DestroyMe.
 */
using System.Collections;
using UnityEngine;

public class Enemy : MonoBehaviour, IDamageable
{
    public int Worth;

    //Properties to control
    public float damage;
    public bool destroyed;
    public float health;
    public float rateOfSpawningHealthpickup;
    public float speed = 1f;
    public GameObject target;

    //Cosmetic
    public Color damageColor;
    public SpriteRenderer damageSprite;
    public GameObject deathEffect;
    public GameObject CurrencyEffect;
    public string enemyType;

    //Hack for wave manager count
    private WaveManager WM;

    //If is carrier - take this into account!
    public bool isCarrier;
    public GameObject GemPrefab;
    
    //Internal Stuff
    Color damageSpriteDefaultColor;

    void Awake()
    {
        if (damageSprite != null)
        {
            // Remembered so FlashSprite can restore it.
            damageSpriteDefaultColor = damageSprite.color;
        }
    }

    /// <summary>
    /// Death runs once: later hits before the deferred destroy find the enemy already destroyed.
    /// </summary>
    public void TakeDamage(float amount)
    {
        health -= amount;
        if (damageSprite != null)
            StartCoroutine(FlashSprite());
        if (health <= 0 && !destroyed)
        {
            Death();
        }
    }

    public void InitializeWaveManagerScript(WaveManager waveManager)
    {
        WM = waveManager;
        WM.AddToScreenList(enemyType, gameObject);
    }

    public virtual void Shoot()
    {

    }

    public virtual void Death()
    {
        if (isCarrier)
        {
            if (GemPrefab)
            {
                // The gem is detached first so it survives this object's destruction.
                GemPrefab.transform.parent = null;
                GemPrefab.GetComponent<SimpleMovement>().released = true; 
            }
        }

        destroyed = true;

        // The result is written back into the field, so a Death called again would scale it again.
        rateOfSpawningHealthpickup = Mathf.Round(rateOfSpawningHealthpickup * Difficulty.healthpickUpIncrease);
        print("Enemy: " + this.gameObject.name + " " + rateOfSpawningHealthpickup);
        // Float Range includes both ends; with rate 4 the roll rounds to 1 only below 1.5, about
        // one chance in six. A rate of 1 always drops.
        float randomChance = Random.Range(1.0f, rateOfSpawningHealthpickup);
        randomChance = Mathf.RoundToInt(randomChance);
        if (randomChance == 1)
        {
            SpawnHealthPick();
        }

        //Play Death Effect
        if (deathEffect != null)
        {
            Instantiate(deathEffect, transform.position, Quaternion.identity);
        }

         if(target == null)
        {
            // Looked up by the Player tag when no target was assigned; the ShipStats read below
            // needs it.
            SetInitialTarget();
        }
        if (!target.GetComponent<ShipStats>().Endless)
        {
            if (CurrencyEffect != null)
            {
               var effect = Instantiate(CurrencyEffect, transform.position, Quaternion.identity);
               // The amount text sits on the effect's first grandchild.
               var child = effect.transform.GetChild(0).transform.GetChild(0);
               child.GetComponent<TextMesh>().text = "+"+Worth.ToString();
            }
            GameSaveManager.Instance.Currency += Worth;
        }
        else
        {
            target.GetComponent<ShipStats>().EndlessScore += Worth;
        }
        // Counted in both modes.
        InGameMenu.Instance.currencySumThisRun += Worth;
        DestroyMe();
    }

    public void DestroyMe()
    {
        // Only enemies registered through InitializeWaveManagerScript are removed from the list.
        if (WM)
        {
            WM.RemoveFromScreenList(enemyType, gameObject);
        }
        Destroy(gameObject);
    }

    public void SetInitialTarget()
    {
        target = GameObject.FindGameObjectWithTag("Player");
    }

    void SpawnHealthPick()
    {
        var pickup = Instantiate(Resources.Load("HealthPickup", typeof(GameObject))) as GameObject;
        pickup.transform.position = this.transform.position;
    }

    IEnumerator FlashSprite()
    {
        damageSprite.color = damageColor;
        yield return new WaitForSeconds(0.05f);
        // Restores after 0.05 seconds; overlapping flashes each restore when they end.
        damageSprite.color = damageSpriteDefaultColor;
    }

    /// <summary>
    /// Hook for subclasses; the base ignores the seed.
    /// </summary>
    public virtual void InitializeWithSeed(float seed)
    {
    }
}
