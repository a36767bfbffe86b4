/*
 * Multi-stage boss. Start caches the child sprite and its colour, then runs PlayStages, which
 * walks Stages in order and starts each stage's BossAction coroutines on the actions themselves.
 * Every action calls FinishStage when it is done, and the stage ends once finishedKeyActions
 * equals the number of key actions. The stage's non-protected actions are then halted, the counter
 * is reset and the next stage begins, while protected actions keep running. The lethal hit through
 * TakeDamage reports the win to the ship and removes the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class Boss : MonoBehaviour, IDamageable
{
    int finishedKeyActions;
    public float Health;
    public Vector2 ScreenCoordsToSpawn;
    public bool Started;

    public GameObject Explosion;
    SpriteRenderer mySprite;
    Color myOrgColor;

    public List<Stage> Stages = new List<Stage>();
    [System.Serializable]
    public class Stage
    {
        public bool ShowStage = true;
        public List<BossAction> Actions = new List<BossAction>();
    }

    // Use this for initialization
    void Start () {
        // The sprite comes from the first child, not from the SpriteRenderer required on this
        // object, so the boss needs at least one child with a SpriteRenderer.
        mySprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
        myOrgColor = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
        Started = true;
        StartCoroutine(PlayStages());
	}

    IEnumerator PlayStages()
    {
        int stageCounter = 0;

        while (stageCounter < Stages.Count)
        {
            Stage stage = Stages[stageCounter];
            Debug.Log("Playing Stage: " + (stageCounter + 1) + "/" + Stages.Count);

            foreach (BossAction BA in stage.Actions)
            {
                // Each action reports back when it finishes; only key actions that are not protected
                // are counted.
                BA.StartCoroutine(BA.StartAction(() => FinishStage(BA.IsProtected || !BA.IsKey)));

            }

            #region Check to contiune with next stage

            // This is polled every 0.1 s. A stage with no key actions passes at once, since 0
            // equals 0, so its actions are stopped in the same frame they started, after running
            // only to their first yield.
            while (finishedKeyActions != CountKeyActions(stage))
            {
                yield return new WaitForSeconds(0.1f);
            }

            foreach (BossAction BA in stage.Actions)
            {
                if (!BA.IsProtected)
                {
                    BA.StopAllCoroutines();
                    BA.CancelInvoke();
                    // The exact type is compared, so only ShootAction itself, not a subclass, gets
                    // its guns' invokes cancelled.
                    if (BA.GetType() == typeof(ShootAction))
                    {
                        ShootAction SA = (ShootAction) BA;
                        foreach (Gun g in SA.EquippedGuns)
                        {
                            g.CancelInvoke();
                        }
                    }
                }
                
            }
            finishedKeyActions = 0;
            stageCounter++;
            #endregion
        }
        Debug.Log("Boss finished playing all stages");
    }

    static int CountKeyActions(Stage stage)
    {
        int count = 0;
        foreach (BossAction BA in stage.Actions)
        {
            if (BA.IsKey)
            {
                count++;
            }
        }
        return count;
    }

    void FinishStage(bool uncounted)
    {   
        if (!uncounted)
            finishedKeyActions++;

    }
    public void TakeDamage(float dmg)
    {
        // Damage flashes the sprite red for 0.1 s. Health is not clamped, and the boss dies once,
        // on the hit that takes it to zero or below.
        StartCoroutine(ColorOnDamage());
        Health -= dmg;
        if (Health <= 0 && Health + dmg > 0)
        {
            Death();
        }
    }

    IEnumerator ColorOnDamage()
    {
        mySprite.color = new Color32(244, 66, 83, 255);
        yield return new WaitForSeconds(0.1f);
        // This restores the colour saved in Start, so overlapping flashes all end on the original
        // colour.
        mySprite.color = myOrgColor;
    }

    void Death()
    {
        DestroySelf();
    }

    void DestroySelf()
    {
        GameObject.Find("Ship").GetComponent<ShipMovement>().YouWon();
        Instantiate(Resources.Load("PetesDeath"), transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
