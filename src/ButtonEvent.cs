/*
 * Sends the player to the scene named in Scene, either through a UI Button's onClick when one is
 * on this object, or through a mouse release on this object's collider otherwise. The mouse path
 * is ignored while Difficulty.Instance.GUIup is true. The UIButton flag keeps a UI button from
 * also loading through the mouse path.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class ButtonEvent : MonoBehaviour {

    Button myButton;
    PriraDor.TCSceneTransitionHelper transitionHelper;
    public string Scene;
    bool UIButton;

    // Use this for initialization
    void Start ()
    {
        transitionHelper = PriraDor.TCSceneTransitionHelper.Instance;
        if (GetComponent<Button>())
        {
            myButton = GetComponent<Button>();
            myButton.onClick.AddListener(ChangeScenes);
            UIButton = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void ChangeScenes()
    {
        transitionHelper.StartLoadingScene(Scene);
    }
    private void OnMouseUp()
    {
        if (!UIButton && !Difficulty.Instance.GUIup)
        {
            transitionHelper.StartLoadingScene(Scene);
        }
    }
    
}
