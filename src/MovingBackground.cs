/*
 * Scrolls a background along the x axis each frame. It can speed up to a limit, and it jumps back
 * to respawnPosition once it passes endPosition.
 */
using UnityEngine;

public class MovingBackground : MonoBehaviour {

    /// <summary>
    /// Negative values move left, which the reset check below relies on.
    /// </summary>
    public float movingSpeed = -1f;
    public float repeatingDistance = 10f;

    public bool increaseSpeed;
    public float fastestSpeed;
    public float speedIncreaseAmount;

    public Vector2 endPosition;
    public Vector2 respawnPosition;
    float movedDistance;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (increaseSpeed)
        {
            // Speed grows more negative until it passes fastestSpeed. For example, -1 to -3 at 0.5
            // per second takes four seconds.
            if (movingSpeed > fastestSpeed)
               movingSpeed -= speedIncreaseAmount * Time.deltaTime;
        }
        float moveDistInFrame = movingSpeed * Time.deltaTime;

        movedDistance += Mathf.Abs(moveDistInFrame);

        // move the position of the object
        transform.position += Vector3.right * moveDistInFrame;

        if (transform.position.x < endPosition.x)
        {
            // The Vector2 becomes a Vector3 with z set to 0.
            transform.position = respawnPosition;
        }
    }
}
