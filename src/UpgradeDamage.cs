using UnityEngine;

/// <summary>
/// Sets the current damage to the base damage plus the amount of the given level
/// </summary>
[System.Serializable]
[CreateAssetMenu]
public class UpgradeDamage : UpgradeBase {
    public float[] addDamage;

    /// <summary>
    /// Level indexes addDamage directly. Example: base 10, addDamage {0, 5} at level 1 gives 15.
    /// Overwrites rather than adds, so repeated calls do not stack.
    /// </summary>
    public override void ApplyUpgrade(GameSaveManager.SerializableGameData gameData, int level) {
        gameData.currentDamage = gameData.baseDamage + addDamage[level];
    }

    public override string GetUpgradeInfo(int level) {
        return string.Empty;
    }

    /// <summary>
    /// Largest index (0 to n-1) for accessing upgrade level
    /// </summary>
    /// <returns>largest level index</returns>
    public override int MaxLevel() {
        // Last valid index; length 1 means only the base level 0 exists.
        return addDamage.Length - 1;
    }
}
