/*
 * Places a blur camera, a flickering light, a sorted sprite, a mirrored text, a wrapping
 * background and a moving prop, then steps frames and checks what each of them produces.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DressingTests : GameTest
{
    /// <summary>
    /// Creates an object named after T at (x, y) and returns the component added to it.
    /// </summary>
    static T On<T>(float x = 0, float y = 0) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(x, y);
        return go.AddComponent<T>();
    }

    [Fact]
    public void TheBlurPassesTheLightFlickersAndTheDressingSortsMirrorsScrollsAndWraps()
    {
        var blur = Scenes.Camera().gameObject.AddComponent<BoxBlur>();
        blur.BlurMaterial = new Material();
        blur.Iterations = 3;
        blur.DownRes = 2;
        var flicker = On<LightFlicker>();
        flicker.flickerSpeed = 3;
        flicker.maxLight = 2;
        flicker.minLight = 0.5f;
        var sorted = On<SpriteRenderer>().gameObject.AddComponent<ManualSortingLayer>();
        sorted.myLayer = "Foreground";
        var source = On<Text>();
        var mirror = On<Text>().gameObject.AddComponent<ChangeText>();
        mirror.textToChangeTo = source;
        var bg = On<MovingBackgroundAdjusted>(0, 3);
        bg.movingSpeed = -6;
        bg.endPosition = new Vector2(-1, 0);
        bg.respawnPosition = new Vector2(10, -7);
        var prop = On<Movement>(0, 2);
        prop.speed = 3;

        Host.Step(2);
        // Two steps with Iterations 3 leave six blits, and no RenderTexture is still held, so
        // every temporary texture was released.
        Assert.Equal(6, blur.BlurMaterial.blits);
        Assert.Equal((480, 270), (blur.BlurMaterial.mainTexture.width, blur.BlurMaterial.mainTexture.height));
        Assert.Empty(RenderTexture.held);
        Assert.Equal(("Foreground", 99), (sorted.GetComponent<Renderer>().sortingLayerName, sorted.GetComponent<Renderer>().sortingOrder));
        source.text = "Wave 2";
        Host.Step();
        Assert.Equal("Wave 2", mirror.GetComponent<Text>().text);
        // Both moved for the same time: -6 × 0.05 = -0.3 for the background and 3 × 0.05 = 0.15
        // leftward for the prop, so Movement moves left for a positive speed.
        Assert.Equal(new Vector3(-0.3f, 3), bg.transform.position);
        Assert.Equal(new Vector3(-0.15f, 2), prop.transform.position);

        var light = flicker.GetComponent<Light>();
        float hi = 0, lo = 9;
        // The predicate always returns false, so all 120 steps run while it records the highest
        // and lowest intensity.
        Host.StepUntil(() =>
        {
            hi = Mathf.Max(hi, light.intensity);
            lo = Mathf.Min(lo, light.intensity);
            return false;
        }, 120);
        Assert.InRange(hi, 2, 2.05f);
        Assert.InRange(lo, 0.45f, 0.5f);
        // The background wraps between endPosition x -1 and respawn x 10 but keeps its y of 3, not
        // the respawn y of -7.
        Assert.Equal(3, bg.transform.position.y);
        Assert.InRange(bg.transform.position.x, -1, 10);
        Assert.Empty(Host.Errors);
    }
}
