/*
 * Makes the attached Light's intensity rise and fall between minLight and maxLight at flickerSpeed
 * units per second.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightFlicker : MonoBehaviour 
{
	public float flickerSpeed;
	public float maxLight;
	public float minLight;

	Light myLight;

	private bool reachedMax;
	// Use this for initialization
	void Start () 
	{
		myLight = GetComponent<Light> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With min 1, max 3 and speed 2, the light climbs for about one second, then falls for
		// one.
		if (myLight.intensity < maxLight && reachedMax == false) 
		{
			myLight.intensity += flickerSpeed * Time.deltaTime;

			// The intensity may overshoot the bound by one frame's step before the direction
			// flips.
			if (myLight.intensity > maxLight)
				reachedMax = true;
		}
		else if (myLight.intensity > minLight && reachedMax == true)
		{
			myLight.intensity -= flickerSpeed * Time.deltaTime;

			if (myLight.intensity < minLight)
				reachedMax = false;
		}
	}
}
