using UnityEngine;
using UnityEngine.Advertisements;


public class LevelUI : MonoBehaviour
{
    // The Animator component on the GameObject this script is attached to.
    protected Animator uiAnimatorRef;
    
    #region MONOBEHAVIOR FUNCTIONS
    void Awake()
    {
        uiAnimatorRef = GetComponent<Animator>();
        
    }

	void Start () {
	}

	void Update () {
		if( Input.GetKeyDown( KeyCode.Space ) )
		{
			OnSwitchWeaponClicked();
		}
        
    }
    #endregion //MONOBEHAVIOR FUNCTIONS

    #region UI ENTRY FUNCTIONS

    /// <summary>
    /// Also triggered by the Space key in Update. Switches only when ShipAttacking reports enough
    /// energy for the secondary weapon. Otherwise the Animator needs an "EnergyNotEnough" trigger
    /// parameter.
    /// </summary>
    public void OnSwitchWeaponClicked()
    {
        if (ShipAttacking.Singleton.HasEnoughEnergyForSecondary())
        {
            ShipAttacking.Singleton.switchGunType();
            
        }
        else
        {
            print("Not enough energy");
            // Send a message to our state machine on the animation controller to trigger the transition.
            uiAnimatorRef.SetTrigger("EnergyNotEnough");
        }
        
    }

    #endregion //UI ENTRY FUNCTIONS
}
