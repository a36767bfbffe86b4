using UnityEngine;
using Xunit;
using P = UnityEngine.TouchPhase;

public class ShipControlTests : GameTest
{
    static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 1e-3f, a + " not " + e);
    static void Touch(Vector3 w, P p) => Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(w), phase = p });

    [Fact]
    public void MouseFliesTheShipAfterTheIntroAndReleaseSlowsTime()
    {
        var t = Level().transform;
        var m = t.GetComponent<ShipMovement>();
        Host.StepSeconds(2);
        Mouse(t.position);
        Host.Step();
        Mouse(new Vector3(0, 2));
        Host.StepSeconds(1.9f);
        Near(new Vector3(-5, 0), t.position);
        Host.StepSeconds(0.2f);
        Near(new Vector3(2.5f, 2), t.position);
        Mouse(t.position, false);
        Host.Step();
        Assert.Equal(0.25f, Time.timeScale);
        Assert.False(m.touchingShip);
        Mouse(t.position);
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(m.touchingShip);
        Assert.Empty(Host.Errors);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void TouchGrabsByItsHoldingSpotFollowsOrMovesByDeltaAndEndSlowsTime(bool delta)
    {
        var t = Level().transform;
        var m = t.GetComponent<ShipMovement>();
        m.movementModeDelta = delta;
        GameObject.Find("HoldingSpot").GetComponent<BoxCollider2D>().size = Vector2.one * 3;
        Host.StepSeconds(4.1f);
        Touch(new Vector3(-5, 1), P.Began);
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Touch(new Vector3(-4.5f, 1.5f), P.Moved);
        Host.Step(2);
        Near(delta ? new Vector3(-4, 1) : new Vector3(-2, 1.5f), t.position);
        Touch(t.position, P.Ended);
        Host.Step();
        Assert.Equal(0.25f, Time.timeScale);
        Assert.False(m.touchingShip);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void APressOnEmptySpaceGrabsNothing(bool touch)
    {
        var t = Level().transform;
        Host.StepSeconds(4.1f);
        if (touch) Touch(new Vector3(0, 3), P.Began); else Mouse(new Vector3(0, 3));
        Host.Step(2);
        Assert.False(t.GetComponent<ShipMovement>().touchingShip);
        Near(new Vector3(-5, 0), t.position);
    }
}
