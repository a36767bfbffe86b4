/*
 * A bullet that turns its velocity toward a target by at most maxAngularSpeed degrees per second,
 * then adds the inherited acceleration and can face its direction of travel. The target comes from
 * Shoot's targetObject. Without a target it just flies on.
 */
using UnityEngine;

public class EnemyBulletGuided : EnemyBulletRegular
{

    public float maxAngularSpeed = 1;
    public Transform target;
	public GameObject startExplosion;

	// Use this for initialization
	void Start () {
		// A startExplosion is optional and spawned once, at the launch point.
		if (startExplosion != null) {
			Instantiate (startExplosion, transform.position, Quaternion.identity);
		}
	}

    protected override void FixedUpdate()
    {
        if (target)
        {
            Vector2 velocity = rBody.velocity;
            Vector2 direction = (target.position - this.transform.position).normalized;

            Quaternion diff = Quaternion.FromToRotation(velocity.normalized, direction);
            Vector3 angles = diff.eulerAngles;
            // Maps the angle from 0–360 into −180 to 180 so the bullet turns the short way; 270
            // becomes (450 % 360) − 180 = −90.
            float realRotDegree = (angles.z + 180.0f) % 360.0f - 180.0f;
            // Keeps the direction of the turn but caps its size; at 1 degree per second and a 0.02
            // s step, the bullet turns at most 0.02 degrees per step.
            float degreeToRotate = Mathf.Sign(realRotDegree) * Mathf.Min(Mathf.Abs(realRotDegree), maxAngularSpeed * Time.fixedDeltaTime);
            Quaternion incRot = Quaternion.AngleAxis(degreeToRotate, Vector3.forward);
            Vector2 newVelocity = incRot * velocity;
            rBody.velocity = newVelocity;
        }

        rBody.velocity += accerelation * Time.fixedDeltaTime;

        if (rotationToVelocity)
        {
            transform.rotation = Quaternion.FromToRotation(Vector3.right, rBody.velocity);
        }
    }

    /**
     * targetObject has to be set.
     */
    public override void Shoot(Vector2 fromPosition, Vector2 direction, GameObject attachEnemy = null, GameObject targetObject = null)
    {
        // targetObject is not passed on; the target is set here instead.
        base.Shoot(fromPosition, direction, attachEnemy);
        if (targetObject != null)
        {
            this.target = targetObject.transform;
        }
    }
}
