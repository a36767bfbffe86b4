using UnityEngine;

/// <summary>
/// The ship's health, energy and fuel, from the upgraded values in the save. Also collects health
/// pickups and released gems that the ship flies into.
/// </summary>
public class ShipStats : MonoBehaviour
{
    public float health;
    public float energy;
    public float fuel;

    public bool Dead;
    public bool Invincible;

    // Endless mode scores kills instead of paying currency.
    public bool Endless;
    public int EndlessScore;

    // Gems collected in gather mode.
    public int Collected;

    void Start()
    {
        health = GameSaveManager.Instance.CurrentMaxHealth;
        energy = GameSaveManager.Instance.CurrentTotalEnergy;
    }

    void Update()
    {
        // Regenerates per second up to the total.
        if (energy < GameSaveManager.Instance.CurrentTotalEnergy)
        {
            energy = Mathf.Min(energy + GameSaveManager.Instance.CurrentEnergyRegen * Time.deltaTime, GameSaveManager.Instance.CurrentTotalEnergy);
        }
    }

    /// <summary>
    /// Armor divides the damage; the base armor of 1 leaves it as it is.
    /// </summary>
    public void takeDamage(float damage)
    {
        if (Invincible || Dead)
        {
            return;
        }
        health -= damage / GameSaveManager.Instance.CurrentArmor;
        if (health <= 0)
        {
            Dead = true;
            GetComponent<ShipMovement>().controlable = false;
            // The run stops behind the fail panel, as the won panel does; its restart sets time back to 1.
            Time.timeScale = 0f;
            InGameMenu.Instance.ShowGameFailPanel();
        }
    }

    public void useEnergy(int amount)
    {
        energy -= amount;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        healthPickup pickup = col.gameObject.GetComponent<healthPickup>();
        if (pickup != null && !pickup.picked)
        {
            pickup.picked = true;
            health = Mathf.Min(health + pickup.healthGiven, GameSaveManager.Instance.CurrentMaxHealth);
            Destroy(pickup.gameObject);
        }

        SimpleMovement gem = col.gameObject.GetComponent<SimpleMovement>();
        if (gem != null && gem.released)
        {
            // Both of the ship's colliders may touch it: it counts once.
            gem.released = false;
            Collected++;
            Destroy(gem.gameObject);
        }
    }
}
