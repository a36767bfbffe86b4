using UnityEngine;

public class newBoomerang : MonoBehaviour {
	
	public float bulletSpeed = 5;
	Vector3 axis;
	public float frequency = 20f; //Speed of sine movement
	public float magnitude = 0.5f; //Size of sine movement
	Vector3 pos;

	float actualMag = 0;

	void Start () {
		pos = transform.position;
		axis = transform.up;   //May or may not be the axis you want
	}

	void Update () {
		
		    pos += transform.right * Time.deltaTime * bulletSpeed;
		    transform.position = pos + axis * Mathf.Sin (Time.time * frequency) * actualMag;

		if (actualMag < magnitude) {
			// Amplitude ramps at 0.25 per second, so a magnitude of 0.5 is reached after two
			// seconds.
			actualMag += 0.25f * Time.deltaTime;
		}
		}

}
