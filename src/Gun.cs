/*
 * Boss gun that can turn toward the player ship and fire EnemyBullet prefabs along its negative
 * right axis, which aiming turns toward the target. Shoot, gated by canShoot, fires a single shot,
 * a three-way spread with a sprite swap, or a delayed shotgun burst after a three second charge
 * effect. Two coroutines slide the gun three units down, aiming, before a callback, and back up
 * without aiming.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Gun : MonoBehaviour {
    [SerializeField] private bool aim;
    [SerializeField] private GameObject bulletPrefab;

    [SerializeField] private Transform gunShootPoint;
    [SerializeField] private bool isTriShot;
    public bool isShotgun = false;
    [SerializeField] private Transform target;
    public Sprite Tri1;
    public Sprite Tri2;

    public bool isChargeup;
    public GameObject ChargeUp;
    public float ShootRate = 1;
    public bool canShoot = true;

    /// <summary>
    /// Toggles the shotgun spread between two fixed fans.
    /// </summary>
    private bool firstShot = true; 
    void Start() {
        // Overrides any inspector target with the player ship.
        target = ShipMovement.Instance.transform;
        if (aim) {
            StartCoroutine(AimToTarget());
        }
    }

    IEnumerator AimToTarget() {

        // Rechecks aim every 0.1 seconds, so clearing it ends the loop on the next pass.
        while (aim) {
            Vector3 diff = (target.position - transform.position).normalized;
            float rot = Mathf.Atan2(diff.y, diff.x) *Mathf.Rad2Deg;
            // Minus 180 turns the negative right axis, the bullet direction, toward the target.
            transform.rotation = Quaternion.Euler(0f, 0f, rot - 180);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void Shoot() {
        if (!canShoot){
            return;
        }
        if (!isShotgun) {
            var bull = Instantiate(bulletPrefab, gunShootPoint.transform.position, transform.rotation).GetComponent<EnemyBullet>();
            bull.Shoot(bull.transform.position, -bull.transform.right);
        }
        // Checked before isShotgun, so a gun flagged both fires only the two angled bullets and no
        // charged burst.
        if (isTriShot) {
            StartCoroutine(SwapTriSprites());
            // Non-shotgun tri-shot adds these to the centre bullet, giving -15, 0 and +15 degrees.
            var bull1 = Instantiate(bulletPrefab, gunShootPoint.transform.position, transform.rotation * Quaternion.Euler(0, 0, 15)).GetComponent<EnemyBullet>();
            bull1.Shoot(bull1.transform.position, -bull1.transform.right);
            var bull2 = Instantiate(bulletPrefab, gunShootPoint.transform.position, transform.rotation * Quaternion.Euler(0, 0, -15)).GetComponent<EnemyBullet>();
            bull2.Shoot(bull2.transform.position, -bull2.transform.right);
        } 
        else if (isShotgun){
            StartCoroutine(WaitForChargeup());
        }
    }

    IEnumerator WaitForChargeup() {
        GameObject myEffect = Instantiate(ChargeUp, gunShootPoint.transform.position, Quaternion.identity);
        myEffect.transform.parent = gunShootPoint.transform;
        GameObject myEffectChild = myEffect.transform.GetChild(0).gameObject;
        yield return new WaitForSeconds(3f);
        ParticleSystem ps = myEffectChild.GetComponent<ParticleSystem>();
        var emission = ps.emission;
        // Stops the charge particles before the burst; the effect object stays under the shoot
        // point.
        emission.enabled = false;
        if(firstShot){
            for (int i = 0; i<6; i++){

                // First burst angles: -60, -45, -30, -15, 0 and 15 degrees; the next uses 0 to 75.
                int angle = (i-4) * 15; 
                var bullet = Instantiate(bulletPrefab, gunShootPoint.transform.position, transform.rotation * Quaternion.Euler(0,0, angle)).GetComponent<EnemyBullet>();
                bullet.Shoot(bullet.transform.position, -bullet.transform.right);
            }
            firstShot = false;
        }else {
            for (int i =0; i < 6; i++){
                float rotmod = i * 15f;
                var bullet = Instantiate(bulletPrefab, gunShootPoint.transform.position, transform.rotation * Quaternion.Euler(0,0, rotmod)).GetComponent<EnemyBullet>();
                bullet.Shoot(bullet.transform.position, -bullet.transform.right);
            }
            
            firstShot = true;
        }
    }

    IEnumerator SwapTriSprites() {

        GetComponent<SpriteRenderer>().sprite = Tri2;
        yield return new WaitForSeconds(0.5f);
        GetComponent<SpriteRenderer>().sprite = Tri1;
    }

    
    // Big shot animation
    public IEnumerator BigBulletAnimateOut(UnityAction callback = null) {
        aim = true;
        StartCoroutine(AimToTarget());
        // Slides at one unit per second, so about three seconds, then holds two more before the
        // callback.
        var fpos = gameObject.transform.localPosition + Vector3.down * 3;
        while (gameObject.transform.localPosition != fpos) {
            gameObject.transform.localPosition = Vector2.MoveTowards(gameObject.transform.localPosition, fpos, Time.deltaTime);
            yield return null;
        }
        yield return new WaitForSeconds(2);
        if (callback != null) {
            callback();
        }
    }

    public IEnumerator BigBulletAnimateIn(UnityAction callback = null) {
        // Clearing aim lets the running AimToTarget loop exit.
        aim = false;
        var fpos = gameObject.transform.localPosition + Vector3.down * -3;
        while (gameObject.transform.localPosition != fpos) {
            gameObject.transform.localPosition = Vector2.MoveTowards(gameObject.transform.localPosition, fpos, Time.deltaTime);
            yield return null;
        }
        if (callback != null) {
            callback();
        }
    }


}
