using UnityEngine;
using UnityEngine.UI;
public class Cost : MonoBehaviour {
    public Text cost;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
}
