/*
 * Removes its object once its position leaves an axis-aligned rectangle, checked every frame;
 * Enemy-tagged objects go through their Enemy component; then onDestroyed fires.
 */
using UnityEngine;
using UnityEngine.Events;


public class RangeCheckDestroy : MonoBehaviour {
    public UnityEvent onDestroyed;

    private Transform transformRef;

    public Vector2 validRangeLowerLeft = new Vector2(-15, -15);

    public Vector2 validRangeUpperRight = new Vector2(15, 15);

    private void Awake() {
        transformRef = transform;
    }

    private void Update() {
        Vector3 position = transformRef.position;
        // Bounds are inclusive and z is ignored: with the default corners, x = 15 stays alive,
        // while x = 15.1 triggers removal.
        if (position.x < validRangeLowerLeft.x
            || position.x > validRangeUpperRight.x
            || position.y < validRangeLowerLeft.y
            || position.y > validRangeUpperRight.y) {

            if (gameObject.tag == "Enemy") {
                GetComponent<Enemy>().DestroyMe();
            } else {
                Destroy(gameObject);
            }
            onDestroyed.Invoke();
        }
    }
}
