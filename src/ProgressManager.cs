/*
 * Fills a progress slider. On boss levels it shows the percentage of the boss's health lost;
 * otherwise it shows time used out of the WaveManager's total level time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressManager : MonoBehaviour {
	public bool isBossLevel;

	public Slider progressSlider;
	WaveManager waveManager;
	Boss bossScript;

	float bossMaxHealth;

	// Use this for initialization
	void Start () 
	{	
		if (isBossLevel) 
		{
			// Takes the first object tagged "Enemy". If that object has no Boss component, the
			// object named "Polly" is used instead.
			bossScript = GameObject.FindWithTag ("Enemy").GetComponent<Boss>();
			if (bossScript == null) 
			{
				bossScript = GameObject.Find ("Polly").GetComponent<Boss> ();
			}
			progressSlider.maxValue = 100;
			// Read once at Start, so the boss must be at full health then.
			bossMaxHealth = bossScript.Health;
		} 
		else 
		{
			waveManager = GameObject.Find ("WaveManager").GetComponent<WaveManager> ();
			progressSlider.maxValue = waveManager.totalLevelTime;
			progressSlider.value = waveManager.totalTimeUsed;
		}

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isBossLevel)
		{
			float healthLeft = bossScript.Health / bossMaxHealth;
			// Max 200 and current 150 give 0.75 health left, so the slider shows 25.
			progressSlider.value = (1 - healthLeft)*100;
		}
		else
		{
			progressSlider.value = waveManager.totalTimeUsed;
		}
	}
}
