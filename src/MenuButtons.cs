using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtons : MonoBehaviour {

	string loadedScene;
	// Use this for initialization
	void Start () 
	{
		loadedScene = SceneManager.GetActiveScene ().name;
	}

	public void RestartGame()//restarts level, pressed on pause menu or game over screen
	{
		// The time scale is reset first because the win sequence stops time by setting it to 0.
		Time.timeScale = 1;
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene(loadedScene);
	}

	public void WonButton()			// When won the level, goes to level select
	{
		Time.timeScale = 1;
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("TestingSceneSelection");
	}

	public void NextLevel()			// If there is next level, goes to next level.
	{
		Time.timeScale = 1;
		// Only the first two Stage 1 levels have a successor here. From any other scene, this only
		// resets the time scale.
		if (SceneManager.GetActiveScene ().name == "Stage1_Level1") {
			SceneManager.LoadScene ("Stage1_Level2");
		} else if (SceneManager.GetActiveScene ().name == "Stage1_Level2") {
			SceneManager.LoadScene ("Stage1_Level3");
		}
	}

	public void GoToSceneSelection()	// Buttons take back to level select
	{
		Time.timeScale = 1;
		SceneManager.LoadScene("TestingSceneSelection");
	}
		
	public void GoToHub()				// Buttons takes back to hub
	{
		Time.timeScale = 1;
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("HubzoneScene");
	}
}
