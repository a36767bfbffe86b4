using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadBGMusic : MonoBehaviour {

	// Use this for initialization
	public GameObject Music;
	void Start () {
		Application.targetFrameRate = 60;
	}
	
	// Update is called once per frame
	void Update () {
		// Spawns the music only when no copy exists and the scene name does not contain "Stage".
		if (GameObject.Find ("Menu_BG_Music(Clone)") == null) 
		{
			if (!SceneManager.GetActiveScene ().name.Contains ("Stage"))
				Instantiate (Music);
		} 

	}
}
