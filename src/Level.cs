using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {

	/// <summary>
	/// This component only holds a Text reference and has no behaviour.
	/// </summary>
	public Text level;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
