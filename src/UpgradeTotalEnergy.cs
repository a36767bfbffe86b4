using UnityEngine;


/// <summary>
/// Sets the current total energy to the base value plus the amount of the given level
/// </summary>
[System.Serializable]
[CreateAssetMenu]
public class UpgradeTotalEnergy : UpgradeBase {
    public float[] addedTotalEnergy;

    /// <summary>
    /// Recomputed from the base value each time, so repeated calls do not stack. Example: base 50,
    /// entries {0, 20} at level 1 gives 70.
    /// </summary>
    public override void ApplyUpgrade(GameSaveManager.SerializableGameData gameData, int level) {
        gameData.currentTotalEnergy = gameData.baseTotalEnergy + addedTotalEnergy[level];
    }

    public override string GetUpgradeInfo(int level) {
        return string.Empty;
    }

    /// <summary>
    /// Largest index (0 to n-1) for accessing upgrade level
    /// </summary>
    /// <returns>largest level index</returns>
    public override int MaxLevel() {
        // Index 0 is the base level; an empty array gives -1.
        return addedTotalEnergy.Length - 1;
    }
}
