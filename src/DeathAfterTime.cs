/*
 * Removes this object time seconds after it starts, first spawning Explosion at its position when
 * explode is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathAfterTime : MonoBehaviour {
    public float time;
    public bool explode;
    public GameObject Explosion;
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(WaitForDeath());
	}

    IEnumerator WaitForDeath()
    {
        yield return new WaitForSeconds(time);
        if (explode)
        {
            Instantiate(Explosion, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }
}
