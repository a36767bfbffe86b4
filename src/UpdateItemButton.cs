using UnityEngine;
using UnityEngine.UI;
using System;

/**
 *  A button in upgrade menu, this script is attached to all UpdateButtons.
 *  To add a new outfit to the menu, create a new Ui Button GameObject, make sure its child object contains this script, 
 *  and fill in the serliazed fields in the inspector
 */

// Since the button must contains a Unity UI Button component. We can guarantee this at compile time.
[RequireComponent(typeof(Button))]
public class UpdateItemButton : MonoBehaviour {
	// A struct that contains all of the unique information about an item, such as descriptions, weapon type, and unlock cost.
	// Serialized so that we can fill in all fields in the inspector.
	[Serializable]
	public struct UpdateItemUIInfo
	{
		// Must ensure that if multiple sprites using a gun's prefab but different textures, their id will be different.
		public string itemId;
		public string itemName;
		/// <summary>
		/// Compared against the saved currency and deducted once, on purchase.
		/// </summary>
		public int unlockCost;
		public Sprite spriteIcon;
		public Sprite spriteDescription;
		// Put the longest Chinese string here to ensure that UI is working correctly.
		[TextArea] public string descriptionText;
		/// <summary>
		/// Decides which saved equipped ID this item reads and writes.
		/// </summary>
		public UpdateType type;
	}
	// The possible types of UI, used for determining where to save the update ID in GameSaveManager.
	public enum UpdateType
	{
		PrimaryWeapon,
		SecondaryWeapon,
		Ability
	}
	public enum Status
	{
		Normal,
		Locked,
		Selected
	}
	// Thes normal sprite when the button is on Normal mode
	public Sprite regularButton;
	// The selected sprite when the button is on Selected Mode
	public Sprite Selected;
	// The lock icon sprite, overlaped on top of icon images when button is on locked mode.
	public Image lockedIcon;
	// The text field that displays how much the item costs
	public Text cost;

    // Reference to the UI Image component
	public Image iconRef;
    // The text field that displays the name of the item
	public Text nameTextRef;
    // The enum that determines the current state of the button
    protected Status currentIconStatus;

	// info struct, should be filled with detailed information in the inspector
    public UpdateItemUIInfo info;


	// The reference to the Upgrade Menu Controller
	protected UpdateMenuUI MenuUI;

    
	// Initialization of the script
    void Start()
    {
    }

	void Update()
	{
	}

	// Called by the root GameObject in the scene, only used to assign the menu UI reference.
    public void Initialize( UpdateMenuUI menuUI )
    {
        MenuUI = menuUI;
		// Display item name
        nameTextRef.text = info.itemName;
		// Let the script register button click event to the inner Button component.
        GetComponent<Button>().onClick.AddListener(OnButtonClicked);
		// By default, the status should be Locked.
        Status status = Status.Locked;
		// If the current item has been unlocked, it should be on Normal mode.
        if (GameSaveManager.Instance.IsUpdateUnlocked(info.itemId))
        {
            status = Status.Normal;
        }
		// If the item was already equipped, we should display it as Selected
        if (info.type == UpdateType.Ability && GameSaveManager.Instance.CurrentAbilityID == info.itemId)
        {
            status = Status.Selected;
            // Registers itself so the menu can reset it to Normal when another item of this type
            // is equipped.
            MenuUI.currentSelectedAbility = this;
        }
        else if(info.type == UpdateType.PrimaryWeapon && GameSaveManager.Instance.CurrentPrimaryWeaponID == info.itemId)
        {
            status = Status.Selected;
            MenuUI.currentSelectedPrimaryWeapon = this;
        }
        else if (info.type == UpdateType.SecondaryWeapon && GameSaveManager.Instance.CurrentSecondaryWeaponID == info.itemId)
        {
            status = Status.Selected;
            MenuUI.currentSelectedSecondaryWeapon = this;
        }

        SetUIStatus(status);




	}

    public void SetUIStatus( Status status)
    {
		// Change icon sprite accordingly to given status
        currentIconStatus = status;

        // Locked changes neither the sprite nor lockedIcon. The lock icon shows only if the prefab
        // leaves it enabled.
        if (status == Status.Locked)
        {
			// If locked, grey out the icon and make the font color transparent.
            iconRef.color = Color.grey;
            // Alpha 0 hides the name while locked.
            nameTextRef.GetComponent<Text>().color = new Color(0, 0, 0, 0);
        }
        else if (status == Status.Normal)
        {
			// When not locked, use regular sprite
            iconRef.sprite = regularButton;
			// Set color back to white so the icon can appear properly
            iconRef.color = Color.white;
			// Set font color back to cream color 
            nameTextRef.GetComponent<Text>().color = new Color32(250,226,195,255);
			// When we are here, the item should already be unlocked, we don't need the lock icon anymore
            if (lockedIcon != null)
            {
                lockedIcon.enabled = false;
            }
        }
        else if( status == Status.Selected )
        {
			// When selected, use selected sprite (which we can see a cool effect around the icon)
            iconRef.sprite = Selected;
            iconRef.color = Color.white;
            nameTextRef.GetComponent<Text>().color = new Color32(250, 226, 195, 255);
            if (lockedIcon != null)
            {
                lockedIcon.enabled = false;
            }
        }



	}
	// When this button is clicked, trigger the method in the reference to Upgrade Menu Controller
    public void OnButtonClicked()
    {
        // The menu opens the info panel before the cost text is filled.
        MenuUI.OnItemClicked(this);
        // Display  what does it cost to unlock the current item
		cost.text = info.unlockCost.ToString();
		


    }
}
