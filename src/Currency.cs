using UnityEngine;
using UnityEngine.UI;
public class Currency : MonoBehaviour {
    public Text currencyText;
	// Use this for initialization
	void Start () {
        // Read once at Start, so later changes to the balance do not show until the scene reloads.
        currencyText.text = GameSaveManager.Instance.Currency.ToString();
    }
	
	// Update is called once per frame
	void Update () {
	}
}
