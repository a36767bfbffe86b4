/*
 * Turns a click on an upgrade entry into either a "MAXED" label or a confirm panel offering a paid
 * level-up and an ad-based level-up. It reads the saved level and the upgrade's maximum, redraws
 * the level slots through upgradeLevels, and then each confirm callback writes the new level to
 * GameSaveManager and refreshes the slots, the currency text and the maxed label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
public class UpgradeButton : MonoBehaviour {


    public UpgradeBase upgrade;
    public ConfrimPanel confirmPanelRef;
    public Text titleRef;
    public upgradeLevels infoRef;
    public Text costText;
    public Text currencyText;
    public Text buttonName;

	// Use this for initialization
	void Start () {

		Initialize();


	}
	
	public void Initialize() {
	}

	public void OnClicked(){
        int currentLevel = GameSaveManager.Instance.GetUpgradeLevel(upgrade.upgradeName);
        int maxLevel = upgrade.MaxLevel();
        
        // MaxLevel() of 6 or more turns on the two extra slots, so a maximum of 6 or 7 shows seven
        // slots.
        infoRef.FillLevels(GameSaveManager.Instance.GetUpgradeLevel(upgrade.upgradeName), maxLevel >= 6);
        print(upgrade.upgradeName);
        if (currentLevel == maxLevel)
        {
            buttonName.text = "MAXED";
        }
        else
        {
            bool canLevelUp = currentLevel <= maxLevel;
            bool hasEnoughMoney = canLevelUp ? upgrade.HasEnoughMoney(currentLevel + 1) : false;
            // The cost shown is for the next level, so an upgrade at level 2 displays
            // CurrentCost(3).
            costText.text = upgrade.CurrentCost(currentLevel + 1).ToString();
            confirmPanelRef.OpenConfirmPanel(upgrade.upgradeImage, upgrade.upgradeName, upgrade.upgradeDescription, canLevelUp ? (hasEnoughMoney ? "升级" : "金币不足") : null, "返回", () =>
            {
                // hasEnoughMoney was computed when the panel opened and is not rechecked when the
                // button is pressed.
                if (hasEnoughMoney)
                {
					Analytics.CustomEvent("UpgradePurchased", new Dictionary<string, object>
					{
						{ "Upgrade", upgrade.upgradeName }
					});
					// updatedCosts is indexed by the target level, matching the
					// CurrentCost(currentLevel + 1) shown above.
					GameSaveManager.Instance.Currency -= upgrade.updatedCosts[currentLevel + 1] ;
                    GameSaveManager.Instance.SetUpgradeLevel(upgrade.upgradeName, currentLevel + 1);
                    infoRef.FillLevels(GameSaveManager.Instance.GetUpgradeLevel(upgrade.upgradeName), maxLevel >= 6);
                    currencyText.text = GameSaveManager.Instance.Currency.ToString();
                    if (currentLevel + 1 == maxLevel)
                    {
                        buttonName.text = "MAXED";
                    }
                }
            }
            , null, upgrade.allowAdsUpgrade && !(currentLevel == maxLevel), () =>
            {
				Analytics.CustomEvent("UpgradePurchased", new Dictionary<string, object>
				{
					{ "Upgrade", upgrade.upgradeName }
				});
				// The ad path raises the level without deducting any currency.
				GameSaveManager.Instance.SetUpgradeLevel(upgrade.upgradeName, currentLevel + 1);
                infoRef.FillLevels(GameSaveManager.Instance.GetUpgradeLevel(upgrade.upgradeName), maxLevel >= 6);
                currencyText.text = GameSaveManager.Instance.Currency.ToString();
                if (currentLevel + 1 == maxLevel)
                {
                    buttonName.text = "MAXED";
                }
            });
        }



    }
}
