using UnityEngine;

/// <summary>
/// This the most basic forward moving bullet.
/// </summary>
public class EnemyBullet : MonoBehaviour, IShootable
{
	public float damage = 0;

    /**
     * All the shootable objects should accept this method.
     * The bullets cannot start off where the fromObject. 
     */
    public virtual void Shoot(Vector2 fromPosition, Vector2 direction, GameObject fromObject = null, GameObject targetObject = null)
    {
        // Bullets parented to the shooter move with it.
        if(fromObject != null)
        {
            this.transform.parent = fromObject.transform;
        }
        transform.position = fromPosition;
    }
	// Use this for initialization
	void Start () {
	}
}
