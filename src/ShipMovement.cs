/*
 * Moves the player ship toward the finger holding it and runs the level-won sequence. Awake caps
 * the frame rate and publishes Instance. Start caches components, blocks control for a 4-second
 * intro and converts the screen corners to world bounds at the ship's depth. Update follows
 * touches from touchManager in absolute or delta mode while controlable and touchingShip are set.
 * YouWon takes control away, records the level as cleared and, after 2 seconds, freezes time and
 * calls InGameMenu. The Stage3_Boss_Polly scene also clears enemies and switches to credits music.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShipMovement : MonoBehaviour{

    public GameObject DeathSmall3;
    string whichlevel;
    public GameObject fingerTarget;
    Vector2 half_sz;
    public Vector3 lowerLeft;
    Rigidbody2D rb;
    public ShipMovement sMovement;
    public bool movementModeDelta;
    ShipStats SS;
    public bool touchingShip;
    touchManager touchMang;
    public Vector3 upperRight;
    /// <summary>
    /// A value of 9999 means no finger is holding the ship, and Update then skips movement.
    /// </summary>
    public int whichFingerIsHolding;
    public bool Won;
    
    public bool controlable = true;
    public float touchDeltaScale = 2f;

    /// <summary>
    /// This is the largest move per second in absolute mode. Delta mode uses a fixed 100.
    /// </summary>
    public float speed = 1000f;
    private readonly float winningSpeed = 55000f;
    
    public static ShipMovement Instance {get; private set;}

    void Awake()
    {
        Application.targetFrameRate = 60;
        Instance = this;
    }

    void Start ()
    {
        whichlevel = SceneManager.GetActiveScene().name;
        // StartAnimation runs to its first yield at once, so control is off from the first frame.
        StartCoroutine(StartAnimation());
        rb = GetComponent<Rigidbody2D> ();
        SS = GetComponent<ShipStats>();
        touchMang = GameObject.Find("TouchManager").GetComponent<touchManager>();
        sMovement = this;
        half_sz = new Vector2 (GetComponentInChildren<Renderer>().bounds.size.x / 2, GetComponentInChildren<Renderer>().bounds.size.y / 2);
        float distance = Mathf.Abs(transform.position.z - Camera.main.transform.position.z);
        // The screen corners, converted at the ship's distance from the camera, give the visible
        // world rectangle in lowerLeft and upperRight.
        Vector3 upperRightCorner = new Vector3 (Screen.width, Screen.height, distance);
        Vector3 lowerLeftCorner = new Vector3 (0, 0, distance);
        upperRight = Camera.main.ScreenToWorldPoint (upperRightCorner);
        lowerLeft = Camera.main.ScreenToWorldPoint (lowerLeftCorner);
    }
    
    bool rollingCredits = false;
    AudioSource myMusic;
    AudioSource myCreditsMusic;
    IEnumerator WaitForCreditsMusic()
    {
        yield return new WaitForSeconds(1f);
        myCreditsMusic.Play();
    }

    void Update (){
        if (rollingCredits)
        {
            // Once credits start, the level music fades by 1 volume unit per second.
            myMusic.volume -= 1f * Time.deltaTime;
        }


        if (Won) {
            // After a win the ship is pushed right every frame. Its collider was already disabled
            // in YouWon.
            rb.AddForce (Vector2.right * 500f * Time.deltaTime);
        }

            if (controlable && touchingShip && whichFingerIsHolding != 9999) {
                if (!movementModeDelta) {
                    // Absolute mode moves toward the finger's position shifted 2.5 units right, at
                    // most speed times frame time per frame.
                    transform.position = Vector2.MoveTowards (new Vector2 (transform.position.x, transform.position.y), new Vector2 (touchMang.allTouchPositions[whichFingerIsHolding].x + 2.5f, touchMang.allTouchPositions[whichFingerIsHolding].y), speed * Time.deltaTime);
                } else {
                    // Delta mode moves by the finger's movement this frame, scaled by
                    // touchDeltaScale and capped at 100 units per second.
                    transform.position = Vector2.MoveTowards (transform.position, (Vector2)transform.position + touchMang.allTouchDelta [whichFingerIsHolding]*touchDeltaScale, 100f * Time.deltaTime);
                }
            }
    }

    public void YouWon (){
        controlable = false;
        SS.Invincible = true;
        GetComponent<Animator>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        Won = true;
        StartCoroutine(YouJustWon());
    }

    /// <summary>
    /// Starts the fade in Update and plays the credits music after 1 second. GetComponent throws if
    /// BG_Music or CreditsMusic is not found.
    /// </summary>
    void lowerVolumeForCredits()
    {
        myMusic = GameObject.Find("BG_Music").GetComponent<AudioSource>();
        myCreditsMusic = GameObject.Find("CreditsMusic").GetComponent<AudioSource>();
        rollingCredits = true;
        StartCoroutine(WaitForCreditsMusic());
    }
    
    
    IEnumerator YouJustWon () {
        
        print(whichlevel);
        // Stores 1 under the scene's name to mark it cleared, then saves through GameSaveManager.
        PlayerPrefs.SetInt(whichlevel, 1);
        GameSaveManager.Instance.Save();
        if (SceneManager.GetActiveScene().name == "Stage3_Boss_Polly")
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach(GameObject enemy in enemies)
            {
                Instantiate(DeathSmall3, enemy.transform.position, Quaternion.identity);
                Destroy (enemy);
            }
            lowerVolumeForCredits();
            
            GameObject.Find("WaveManager").SetActive(false);
        }

        // WaitForSeconds runs on scaled time, so this wait has to finish before the time scale is
        // set to 0.
        yield return new WaitForSeconds (2f);
        Time.timeScale = 0f;
        InGameMenu.Instance.OnLevelWon();
    }
    
    IEnumerator StartAnimation()
    {
        controlable = false;
        yield return new WaitForSeconds (4f);
        controlable = true;
        // Root motion is turned on only after the intro.
        GetComponent<Animator>().applyRootMotion = true;
    }
}
