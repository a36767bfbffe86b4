/*
 * Spawns the Effect prefab at spawnPoint's position startTime seconds after this object starts,
 * using Invoke for the delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChargeUpEffect : MonoBehaviour {

    public GameObject spawnPoint;
    public GameObject Effect;
    public float startTime;
    float endTime;
    GameObject myEffect;
    // Use this for initialization
    void Start ()
    {
        Invoke("StartCharge",startTime);
	}

    void StartCharge()
    {
        // The effect is created without a parent, so it stays where spawnPoint was at that moment
        // instead of following it.
        myEffect = Instantiate(Effect, spawnPoint.transform.position, Quaternion.identity);
    }

    IEnumerator endEffect()
    {
        yield return new WaitForSeconds(endTime);
        ParticleSystem ps = myEffect.GetComponent<ParticleSystem>();
        var em = ps.emission;
        em.enabled = false;
    }
    // Update is called once per frame
    void Update () {
		
	}
}
