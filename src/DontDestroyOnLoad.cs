/*
 * Keeps this object alive across scene loads. A copy named "Menu_BG_Music(Clone)" destroys itself
 * on the first frame in which the active scene's name contains "Stage".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestroyOnLoad : MonoBehaviour {

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update () {
        if (gameObject.name == "Menu_BG_Music(Clone)")
        {
            if (SceneManager.GetActiveScene().name.Contains("Stage"))
            {
                Destroy(gameObject);
            }
        }
    }
}
