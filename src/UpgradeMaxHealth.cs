using UnityEngine;


/// <summary>
/// Sets the current maximum health to the base health plus the amount of the given level
/// </summary>
[System.Serializable]
[CreateAssetMenu]
public class UpgradeMaxHealth : UpgradeBase {
    public float[] addedMaxHealth;

    /// <summary>
    /// The result is set from baseHealth each call, so reapplying never stacks. Example: base 100,
    /// addedMaxHealth {0, 25} at level 1 gives 125.
    /// </summary>
    public override void ApplyUpgrade(GameSaveManager.SerializableGameData gameData, int level) {
        gameData.currentMaxHealth = gameData.baseHealth + addedMaxHealth[level];
    }

    public override string GetUpgradeInfo(int level) {
        return string.Empty;
    }

    /// <summary>
    /// Largest index (0 to n-1) for accessing upgrade level
    /// </summary>
    /// <returns>largest level index</returns>
    public override int MaxLevel() {
        // Last valid index; length 1 means only level 0 exists.
        return addedMaxHealth.Length - 1;
    }
}
