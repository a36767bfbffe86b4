using UnityEngine;

/// <summary>
/// Sets the current armor to the base armor plus the amount of the given level
/// </summary>
[System.Serializable]
[CreateAssetMenu]
public class UpgradeArmor : UpgradeBase {
    public float[] addArmor;

    /// <summary>
    /// Level is used directly as an index, so it must lie in 0..MaxLevel(). Example: base 2,
    /// addArmor {0, 1.5} at level 1 gives 3.5.
    /// </summary>
    public override void ApplyUpgrade(GameSaveManager.SerializableGameData gameData, int level) {
        gameData.currentArmor = gameData.baseArmor + addArmor[level];
    }

    public override string GetUpgradeInfo(int level) {
        return string.Empty;
    }

    /// <summary>
    /// Largest index (0 to n-1) for accessing upgrade level
    /// </summary>
    /// <returns>largest level index</returns>
    public override int MaxLevel() {
        // Index 0 is the base level, so an array of length 4 gives levels 0..3; an empty array
        // gives -1.
        return addArmor.Length - 1;
    }
}
