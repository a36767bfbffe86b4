/*
 * Applies each listed upgrade to the save data at its stored level, first recording level 0 for
 * any upgrade without one.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu]
public class AllUpgradesContainer : ScriptableObject {

	public List<UpgradeBase> allUpgrades;

    public void ApplyUpgradeAll(GameSaveManager.SerializableGameData gameData) {
        foreach (UpgradeBase upgrade in allUpgrades) {
            // Levels are looked up by upgradeName, so upgrades sharing a name share one stored
            // level.
            if (gameData.upgradeLevels.ContainsKey(upgrade.upgradeName)) {
                upgrade.ApplyUpgrade(gameData, gameData.upgradeLevels[upgrade.upgradeName]);
            } else {
                // Apply base
                gameData.upgradeLevels[upgrade.upgradeName] = 0;
                upgrade.ApplyUpgrade(gameData, 0);
            }
        }
    }
}
