using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
/**
 * This script is attached to the root GameObject in the Upgrade Menu Scene.
 * It defines behavior of all buttons and manages the currency and trash items.
 */ 
public class UpdateMenuUI : MonoBehaviour {
	// The UI card shows when any button is clicked
    public GameObject infoPanel;
    // The text field that displays the name of the item
    public Text nameTextRef;
    // The image component that displays the image of the item
    public Image updateImageRef;
    // The text field that displays the description/introduction of the item
    public Text descriptionTextRef;
    // The button that equips the item, only show if the item is unlocked.
    public GameObject equipButtonRef;
    // The button that purchases the item, only show if item is not unlocked.
    public GameObject purchaseButtonRef;
    // Text that displays how much currency is left
    public Text currencyTextRef;

    /// <summary>
    /// These are filled by UpdateItemButton.Initialize for buttons whose ID matches the saved
    /// equipped ID. They stay null if none matches.
    /// </summary>
    [HideInInspector]
    /* References to the currently equipped weapons, helps the script to turn off glow effect
       of an unequipped item */ 
    public UpdateItemButton currentSelectedPrimaryWeapon;
    [HideInInspector]
    public UpdateItemButton currentSelectedSecondaryWeapon;
    [HideInInspector]
    public UpdateItemButton currentSelectedAbility;

    // Reference to the button that is under interaction
    protected UpdateItemButton currentShowInfoItemButton;

	// Initialization of the script
    void Start()
    {
        IntializeMenu();
    }

	void Update () {
	}
	// Set up the UI 
    protected void IntializeMenu()
    {
		// First, update the currency text
        UpdateCurrency();
		// Then, find all UpdateItemButton componenet in the scene, initialize them and register event to this script.
        UpdateItemButton[] buttons = GetComponentsInChildren<UpdateItemButton>();
        // GetComponentsInChildren finds only active children by default, so buttons on inactive
        // objects are not initialized.
        foreach (UpdateItemButton item in buttons)
        {
            item.Initialize(this);
        }
    }
	// Process event that any button is clicked.
    public void OnItemClicked(UpdateItemButton button)
    {
		// Assign current interaction button.
        currentShowInfoItemButton = button;
		// Update UI
        ShowInfo(button.info);
    }

	// Update UI elements to display new information.
    public void ShowInfo(UpdateItemButton.UpdateItemUIInfo info)
    {
        infoPanel.SetActive(true);

        nameTextRef.text = info.itemName;
        updateImageRef.sprite = info.spriteDescription;
        descriptionTextRef.text = info.descriptionText;

        // Exactly one of equip or purchase is shown, chosen by the saved unlock flag.
        bool unlocked = GameSaveManager.Instance.IsUpdateUnlocked(info.itemId);
		// If locked, display purchase button
		// Else, display equip button
        equipButtonRef.SetActive(unlocked);
        purchaseButtonRef.SetActive(!unlocked);



    }
	// When purchase button is clicked
    public void OnPurchaseClicked()
    {
		// Check if there's enough currency
        if (GameSaveManager.Instance.Currency >= currentShowInfoItemButton.info.unlockCost)
        {
			Analytics.CustomEvent("WeaponPurchased", new Dictionary<string, object>
			{
				{ "Weapon", currentShowInfoItemButton.info.itemId }
			});
			// Unlock item, deduct currency and save
            GameSaveManager.Instance.SetUpdateUnlocked(currentShowInfoItemButton.info.itemId,true);
            GameSaveManager.Instance.Currency -= currentShowInfoItemButton.info.unlockCost;
            // Saved here before OnEquipClicked, which saves again.
            GameSaveManager.Instance.Save();
			// Update currency display
            UpdateCurrency();
			// Equip the item automatically after purchase.
            OnEquipClicked();
        }
        else
        {
            
        }
    }

	// When equip button is clicked
    public void OnEquipClicked()
    {
		// Close UI card
        infoPanel.SetActive(false);
        //Updating the currently equipped update in Game save data, syncronously update the reference to currently selected button and 
        if (currentShowInfoItemButton.info.type == UpdateItemButton.UpdateType.Ability)
        {
            // The previously equipped item of the same type goes back to Normal, so at most one
            // item per type shows Selected.
            if(currentSelectedAbility != null)
            {
                currentSelectedAbility.SetUIStatus(UpdateItemButton.Status.Normal);
            }
            currentSelectedAbility = currentShowInfoItemButton;
            GameSaveManager.Instance.CurrentAbilityID = currentShowInfoItemButton.info.itemId;
        }
        else if (currentShowInfoItemButton.info.type == UpdateItemButton.UpdateType.PrimaryWeapon)
        {
            if (currentSelectedPrimaryWeapon != null)
            {
                currentSelectedPrimaryWeapon.SetUIStatus(UpdateItemButton.Status.Normal);
            }
            currentSelectedPrimaryWeapon = currentShowInfoItemButton;
            GameSaveManager.Instance.CurrentPrimaryWeaponID = currentShowInfoItemButton.info.itemId;
        }
        else if(currentShowInfoItemButton.info.type == UpdateItemButton.UpdateType.SecondaryWeapon)
        {
            if (currentSelectedSecondaryWeapon != null)
            {
                currentSelectedSecondaryWeapon.SetUIStatus(UpdateItemButton.Status.Normal);
            }
            currentSelectedSecondaryWeapon = currentShowInfoItemButton;
            GameSaveManager.Instance.CurrentSecondaryWeaponID = currentShowInfoItemButton.info.itemId;
        }
        // If the same item is re-equipped it is set Normal above and then Selected here.
        currentShowInfoItemButton.SetUIStatus(UpdateItemButton.Status.Selected);
        // Cleared, so Equip or Purchase needs a fresh item click before it can be used again.
        currentShowInfoItemButton = null;
        GameSaveManager.Instance.Save();
    }

	// Close UI Card
    public void OnCancelInfoClicked()
    {
        infoPanel.SetActive(false);
    }

	// Update the display of currency.
    public void UpdateCurrency()
    {
        currencyTextRef.text = GameSaveManager.Instance.Currency.ToString();
    }
}
