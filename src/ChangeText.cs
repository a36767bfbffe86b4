using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copies the text from textToChangeTo into this Text each frame, assigning only when the two
/// differ.
/// </summary>
public class ChangeText : MonoBehaviour {
    public Text textToChangeTo;
    private Text myText;
    // Use this for initialization
    void Start () {
        myText = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
		if (myText.text != textToChangeTo.text)
        {
            GetComponent<Text>().text = textToChangeTo.text;
        }
	}
    
}
