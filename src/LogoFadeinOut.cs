/*
 * Fades a logo sprite in, holds it for stayTime seconds, fades it out, and then loads the scene
 * selection scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class LogoFadeinOut : MonoBehaviour {

	public float fadeSpeed;
	SpriteRenderer SR;
	private bool fadingIn = true;
	public float stayTime;
	// Use this for initialization
	void Start () 
	{
		SR = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		print (SR.color.a);
		if (fadingIn) 
		{
			Color temp = SR.color;
			temp.a += fadeSpeed*Time.deltaTime;
			SR.color = temp;
			if (SR.color.a > 1) 
			{
				// The hold is timed by this coroutine, and fadingIn switches to false when it
				// ends.
				StartCoroutine (waitToChange ());
			}

		} 
		else 
		{
			Color temp = SR.color;
			temp.a -= fadeSpeed*Time.deltaTime;
			SR.color = temp;
			// The threshold is -1 rather than 0, so counted from alpha 1 the scene loads about 2 /
			// fadeSpeed seconds after the fade-out starts.
			if (SR.color.a < -1) 
			{
				SceneManager.LoadScene ("TestingSceneSelection");
				// Fade Out Change Scene
			}
		}
	}

	IEnumerator waitToChange()
	{
		yield return new WaitForSeconds (stayTime);
		fadingIn = false;
	}
}
