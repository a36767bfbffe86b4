using UnityEngine;


/// <summary>
/// Sets the current energy regeneration to the base value plus the amount of the given level
/// </summary>
[System.Serializable]
[CreateAssetMenu]
public class UpgradeEnergyRegen : UpgradeBase {
    public float[] addedEneryRegen;

    /// <summary>
    /// Level indexes addedEneryRegen directly, so it must be within 0..MaxLevel(). Example: base 1,
    /// entries {0, 0.5} at level 1 gives 1.5; the value is replaced, never accumulated.
    /// </summary>
    public override void ApplyUpgrade(GameSaveManager.SerializableGameData gameData, int level) {
        gameData.currentEnergyRegen = gameData.baseEnergyRegen + addedEneryRegen[level];
    }

    public override string GetUpgradeInfo(int level) {
        return string.Empty;
    }

    /// <summary>
    /// Largest index (0 to n-1) for accessing upgrade level
    /// </summary>
    /// <returns>largest level index</returns>
    public override int MaxLevel() {
        // Index 0 is the base level; an empty array yields -1.
        return addedEneryRegen.Length - 1;
    }
}
