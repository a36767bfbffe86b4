/*
 * A shield that destroys enemy bullets entering its trigger and, near the end of its lifetime,
 * flashes its sprite. The coroutine waits lastTime minus flashTime, then toggles the renderer
 * every flashInterval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleShield : MonoBehaviour
{
    public SpriteRenderer shieldGraphicRef;
    public float lastTime = 5;
    public float flashTime = 2;
    public float flashInterval = 0.2f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(FlashCoroutine());
    }

    IEnumerator FlashCoroutine()
    {
        yield return new WaitForSeconds(lastTime - flashTime);
        // The toggle count is flashTime divided by flashInterval, about ten with the defaults,
        // spread over the final flashTime seconds.
        for (int i = 0; i < flashTime / flashInterval; i++)
        {
            shieldGraphicRef.enabled = !shieldGraphicRef.enabled;
            yield return new WaitForSeconds(flashInterval);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "EnemyBullet")
        {
            Destroy(col.gameObject);
        }
    }
}
