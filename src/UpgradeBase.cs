using UnityEngine;


/// <summary>
/// Base of all upgrades, holds name, image, description and costs per level
/// </summary>
[CreateAssetMenu]
public abstract class UpgradeBase : ScriptableObject {
	public string upgradeName;

	public Sprite upgradeImage;

	public string upgradeDescription;

	/// <summary>
	/// Indexed by level like the value arrays of subclasses; costs are read only through the level
	/// index, so this array must have an entry for each level asked about.
	/// </summary>
	public int[] updatedCosts;

    /// <summary>
    /// For subclasses to implement
    /// </summary>
    public abstract void ApplyUpgrade(GameSaveManager.SerializableGameData gameData, int level);

    /// <summary>
    /// For subclasses to implement
    /// </summary>
    public abstract string GetUpgradeInfo(int level);

    /// <summary>
    /// Largest index (0 to n-1) for accessing upgrade level
    /// </summary>
    /// <returns>largest level index</returns>
    public abstract int MaxLevel();


    /// <summary>
    /// True when currency equals the cost exactly. Throws when level is outside the costs array.
    /// </summary>
    public bool HasEnoughMoney(int level) {
		return GameSaveManager.Instance.Currency >= updatedCosts[level];
	}

    /// <summary>
    /// Current cost of this upgrade, essentailly accesses the array
    /// </summary>
    /// <param name="level"></param>
    /// <returns>Current cost of the upgrade</returns>
	public int CurrentCost(int level) {
		// No bounds clamping; level must be a valid index into updatedCosts.
		return updatedCosts[level];
	}

	public bool allowAdsUpgrade = true;
}
