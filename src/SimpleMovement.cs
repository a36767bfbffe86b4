using UnityEngine;

/// <summary>
/// The gem a carrier enemy holds. Once its carrier dies it is released and drifts left, so that
/// the ship can fly into it.
/// </summary>
public class SimpleMovement : MonoBehaviour
{
    public bool released;
    public float speed = 1f;

    void Update()
    {
        if (released)
        {
            transform.position += Vector3.left * speed * Time.deltaTime;
        }
    }
}
