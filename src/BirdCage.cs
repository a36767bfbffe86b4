using UnityEngine;

public class BirdCage : Enemy {

    public GameObject EnemyToSpawn;
    public float spawnSpeed;
    public GameObject spawnPosition;

    float spawnTimer;
    Vector3 stoppingPos;

	// Use this for initialization
	void Start () {
        spawnTimer = spawnSpeed;

        this.SetInitialTarget();

        stoppingPos = randomStoppingPosition();
    }

    Vector3 randomStoppingPosition()
    {
        // Integer division: the stop point lies in the lower half of the screen at three quarters
        // of its width.
        float centerY = Random.Range(0, Screen.height / 2);

        float centerX = (Screen.width / 2) + (Screen.width / 4);

        // Z of 10 is the distance in front of the camera used to turn screen pixels into world
        // space.
        return Camera.main.ScreenToWorldPoint(new Vector3(centerX, centerY, 10));
    }

    // Update is called once per frame
    void Update () {
        this.transform.position = Vector3.MoveTowards(transform.position, stoppingPos, speed * Time.deltaTime);

        // Spawning starts only once the cage has reached its stop point exactly, which MoveTowards
        // guarantees eventually.
        if (transform.position == stoppingPos)
        {
            // spawnTimer acts as a countdown in seconds between spawns and is reset to spawnSpeed
            // after each one.
            spawnTimer -= 1 * Time.deltaTime;
            if(spawnTimer < 0)
            {
                GameObject spawned = Instantiate(EnemyToSpawn, spawnPosition.transform.position, Quaternion.identity);
                Kamakaze kamakaze = spawned.GetComponent<Kamakaze>();
                // Spawned enemies must carry a Kamakaze component; waitTime is set to -1 before
                // the spawned enemy's own logic reads it.
                kamakaze.waitTime = -1;
                spawnTimer = spawnSpeed;
            }
        }
	}
}
