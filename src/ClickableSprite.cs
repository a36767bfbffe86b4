/*
 * Public hooks for event wiring that resize this object or start a scene load through the
 * transition helper.
 */
using UnityEngine;


public class ClickableSprite : MonoBehaviour {
    
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        
    }
    public void ChangeScale(float change)
    {
        // The same amount is added to every axis: a scale of (1, 2, 1) with change 0.5 becomes
        // (1.5, 2.5, 1.5).
        transform.localScale += Vector3.one * change;
    }
    public void ChangeScaleTo(float change)
    {
        transform.localScale = Vector3.one * change;
    }
    public void TransitToScene(string sceneName)
    {
        PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene(sceneName);
    }
}
