using UnityEngine;

public class ManualSortingLayer : MonoBehaviour
{

	public string myLayer;

	// Use this for initialization
	void Start ()
	{
		// Needs a Renderer on the same object; the fixed order 99 draws it above lower orders in
		// that layer.
		this.GetComponent<Renderer> ().sortingLayerName = myLayer;
		this.GetComponent<Renderer> ().sortingOrder = 99;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
