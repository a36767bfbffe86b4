/*
 * Static helpers: map screen percentages to world points through the main camera, and clamp vector
 * components.
 */
using UnityEngine;

public static class BUtils
{
    public static Vector2 PercentageToWorldPosition(Vector2 pct)
    {
        Camera cam = Camera.main;
        // Example: (50, 25) on 1920x1080 gives pixel (960, 270).
        float xPercent = ((pct.x * cam.pixelWidth) / 100) / 10;
        float yPercent = ((pct.y * cam.pixelHeight) / 100) / 10;
        return cam.ScreenToWorldPoint(new Vector2(xPercent * 10, yPercent * 10));
    }

    public static Vector2 ClampVector2(Vector2 vector, float min, float max)
    {
        float x = Mathf.Clamp(vector.x, min, max);
        float y = Mathf.Clamp(vector.y, min, max);
        return new Vector2(x,y);
    }

}
