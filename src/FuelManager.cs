/*
 * Copies the Ship's fuel into a UI slider every frame, with no easing; the object named Ship must
 * have a ShipStats.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuelManager: MonoBehaviour
{
	private void Start()
	{
		this.shipStats = GameObject.Find("Ship").GetComponent<ShipStats>();
		this.fuelSlider.value = this.shipStats.fuel;
	}

	private void Update()
	{
		this.fuelSlider.value = shipStats.fuel;
	}

	public Slider fuelSlider;

	private ShipStats shipStats;

	private float prevPlayerEnergy;

	private float t;
}
