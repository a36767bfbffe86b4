using UnityEngine;

public class MovingBackgroundAdjusted : MonoBehaviour {

    public float movingSpeed = -1f;

	public Vector2 endPosition;
	public Vector2 respawnPosition;
	float movedDistance;

	float myY;
	// Use this for initialization
	void Start () 
	{
		myY = transform.position.y;
	}

	// Update is called once per frame
	void Update () 
	{
		float moveDistInFrame = movingSpeed * Time.deltaTime;

		movedDistance += Mathf.Abs(moveDistInFrame);

		// move the position of the object
		transform.position += Vector3.right * moveDistInFrame;

		if (transform.position.x < endPosition.x)
		{
			// Respawns at the inspector x but keeps the starting y. z becomes 0.
			respawnPosition.y = myY;
			transform.position = respawnPosition;
		}
	}
}
