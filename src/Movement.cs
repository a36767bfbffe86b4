using UnityEngine;

public class Movement : MonoBehaviour
{

	public float speed;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Moves by speed units per second along local left; stops while the time scale is zero.
		transform.Translate(Vector3.left * Time.deltaTime * speed);
	}
}
