/*
 * Keeps a UI slider following the Ship's energy. It eases toward the value with Lerp, whose factor
 * t grows each frame while the two differ and reaches 1 after about a second. t resets to 0 once
 * they match.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyManager: MonoBehaviour
{
	private void Start()
	{
		this.shipStats = GameObject.Find("Ship").GetComponent<ShipStats>();
		this.energySlider.value = this.shipStats.energy;
		this.prevPlayerEnergy = this.shipStats.energy;
	}

	private void Update()
	{
		if (this.shipStats.energy != this.energySlider.value)
		{
			this.t += Time.deltaTime / 1f;
			this.energySlider.value = Mathf.Lerp(this.energySlider.value, this.shipStats.energy, this.t);
			return;
		}
		this.t = 0f;
	}

	public Slider energySlider;

	private ShipStats shipStats;

	private float prevPlayerEnergy;

	private float t;
}
