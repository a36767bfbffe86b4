using UnityEngine;

/// <summary>
/// Anything that can be fired from a position in a direction: enemy bullets and flak shells.
/// </summary>
public interface IShootable
{
    void Shoot(Vector2 fromPosition, Vector2 direction, GameObject fromObject = null, GameObject targetObject = null);
}
