/*
 * Eases a health slider toward the health of the object named "Ship".
 */
using UnityEngine;
using UnityEngine.UI;   

public class HealthManager : MonoBehaviour {
   // Use this for initialization
    public Slider healthSlider;

    private float prevPlayerHealth;

    private ShipStats shipStats;

    private float t;

    void Start()
    {
        shipStats = GameObject.Find("Ship").GetComponent<ShipStats>();
        healthSlider.value = shipStats.health;
        prevPlayerHealth = shipStats.health;
    }

    // Update is called once per frame
    void Update()
    {
        if(shipStats.health != healthSlider.value)
        {
            // The blend factor grows by 1 per second while the slider differs from health. At 60
            // fps the first frame moves about 1.7% of the gap, and after one second Lerp clamps t
            // at 1 and snaps to the value.
            t += 1 * Time.deltaTime;
            healthSlider.value = Mathf.Lerp(healthSlider.value, shipStats.health, t);
        }
        else
        {
            // Reset once the slider matches, so the next change eases in slowly again.
            t = 0;
        }
    }
}
