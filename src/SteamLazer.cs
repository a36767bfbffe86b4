/*
 * Beam that damages along a horizontal line for timer seconds, then shrinks its two particle
 * systems and removes itself one second later. Start scales damage and caches the main modules of
 * children 1 and 0. FixedUpdate casts the beam every physics step: rightward at Enemy-tagged
 * targets for a player beam, or leftward at the Player for an enemy beam.
 */
using UnityEngine;

public class SteamLazer : MonoBehaviour {
    public bool isEnemies;
    public float damage = 10;
    public LayerMask LM;
    public float mySize = 0.5f;
    public float castSize = 0.5f;
    public float timer = 3f;
    ParticleSystem.MainModule main;
    ParticleSystem.MainModule main2;
    ParticleSystem ps;
    ParticleSystem ps2;
    // Use this for initialization
    void Start ()
    {
        damage *= ((GameSaveManager.Instance.CurrentDamage - 1) / 6 + 1);
        damage *= Difficulty.damage;
        ps = gameObject.transform.GetChild(1).GetComponent<ParticleSystem>();
        ps2 = gameObject.transform.GetChild(0).GetComponent<ParticleSystem>();
        // MainModule is a handle onto the particle system, so the startSize writes in Update
        // change the systems even though the module is stored in a field.
        main = ps.main;
        main2 = ps2.main;
    }
	
	// Update is called once per frame
	void Update ()
    {
        timer = timer - (1 * Time.deltaTime);
        if (timer < 0)
        {
            // The size shrinks by a fixed 0.05 per frame, so the fade speed follows the frame
            // rate: at 60 fps a size of 0.5 reaches 0 after 10 frames.
            mySize -= 0.05f;
        }
        main.startSize = mySize;
        main2.startSize = mySize;
        if (timer < -1)
        {
            if (!isEnemies)
            {
                GameObject.Find("Ship").GetComponent<ShipAttacking>().steamLazerFiring = false;
            }
            Destroy(gameObject);
        }
    }
    private void FixedUpdate()
    {
        if (!isEnemies)
        {
            RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, castSize, Vector2.right,100, LM);
            foreach (RaycastHit2D h in hits)
            {
                if (h.collider != null)
                {
                    if (h.collider.tag == "Enemy")
                    {
                        Enemy enemy = h.transform.gameObject.GetComponent<Enemy>();
                        Boss boss = h.transform.gameObject.GetComponent<Boss>();
                        if (enemy)
                        {
                            // Damage is scaled by the step length, making it a per-second rate:
                            // damage 10 with a 0.02 s step deals 0.2 per step.
                            enemy.TakeDamage(damage * Time.fixedDeltaTime);
                        }
                        else if (boss)
                        {
                            boss.TakeDamage(damage * Time.fixedDeltaTime);
                        }
                    }
                }
            }
        } else
        {
            RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, castSize, Vector2.left, 100, LM);
            foreach (RaycastHit2D h in hits)
            {
                if (h.collider != null)
                {
                    if (h.collider.tag == "Player")
                    {
                        // The enemy beam applies the full damage value and a camera shake on every
                        // physics step that hits the player.
                        h.transform.gameObject.GetComponent<ShipStats>().takeDamage(damage);
                        EZCameraShake.CameraShaker.Instance.ShakeOnce(1.5f, 2f, 0.1f, 0.5f);
                    }
                }
            }
        }
    }
}
