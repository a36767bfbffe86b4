using UnityEngine;

/// <summary>
/// Multipliers of the one difficulty the game has, and the flag that a GUI panel is up.
/// </summary>
public class Difficulty : MonoBehaviour
{
    public static Difficulty Instance { get; private set; }

    // Player shot damage, spawn interval and health pickup rate all stay at 1.
    public static readonly float damage = 1f;
    public static readonly float spawnInterval = 1f;
    public static readonly float healthpickUpIncrease = 1f;

    // While set, ButtonEvent ignores clicks on sprites behind the panel.
    public bool GUIup;

    void Awake()
    {
        Instance = this;
    }
}
