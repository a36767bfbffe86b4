using UnityEngine;
using UnityEngine.UI;

public class ProgressManager : MonoBehaviour {
	public bool isBossLevel;

	public Slider progressSlider;
	WaveManager spawner1;
	Boss bossScript;
	private float t;

	float bossMaxHealth;

	// Use this for initialization
	void Start () 
	{	
		if (isBossLevel) 
		{
			bossScript = GameObject.FindWithTag ("Enemy").GetComponent<Boss>();
			if (bossScript == null) 
			{
				bossScript = GameObject.Find ("Polly").GetComponent<Boss> ();
			}
			progressSlider.maxValue = 100;
			bossMaxHealth = bossScript.Health;
		} 
		else 
		{
			spawner1 = GameObject.Find ("WaveManager").GetComponent<WaveManager> ();
			progressSlider.maxValue = spawner1.totalLevelTime;
			progressSlider.value = spawner1.totalTimeUsed;
		}

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isBossLevel)
		{
			float damagepercent = bossScript.Health / bossMaxHealth;
			progressSlider.value = (1 - damagepercent)*100;
		}
		else
		{
			progressSlider.value = spawner1.totalTimeUsed;
		}
	}
}
