using UnityEngine;

public class healthPickup : MonoBehaviour 
{
	public int healthGiven;				// How much the pickup will heal the player
	
	private Rigidbody2D rb;
	public int speed;
    public bool picked;
	
	// Use this for initialization
	void Start ()
	{
		rb = GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Velocity is scaled by frame time: speed 100 at 60 fps gives about 1.7 units per second.
		rb.velocity = (Vector2.left * speed) * Time.deltaTime;
	}
}
