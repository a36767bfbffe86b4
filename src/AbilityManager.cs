/*
 * Runs a single ability cooldown. A click while ready casts the ship's bomb and empties the
 * slider, and each frame the slider then refills at ability1RechargeSpeed per second until the
 * ability is ready again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityManager : MonoBehaviour
{

    public Slider ability1Slider;
    public ShipAbilities SA;
    public bool ability1Ready = true;
    public float ability1RechargeSpeed = 0.2f;

    // Update is called once per frame
    void Update()
    {
        if (!ability1Ready)
        {
            ability1Slider.value += ability1RechargeSpeed * Time.deltaTime;
            // Exact equality works because a Slider clamps its value to maxValue; with a max of 1
            // and speed 0.2 the refill takes about five seconds.
            if (ability1Slider.value == ability1Slider.maxValue)
            {
                ability1Ready = true;
            }
        }
    }

    public void Ability1Clicked()
    {
        if (ability1Ready)
        {
            // fire SA function
            SA.CastPollyBomb();
            ability1Slider.value = 0;
            ability1Ready = false;
        }
    }
}
