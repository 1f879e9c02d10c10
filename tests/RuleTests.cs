/*
 * Calls the menu, camera navigation and keyboard scaling directly after starting in Standalone
 * mode, and checks edge rules: repeated and out-of-range info indices, rate and zoom limits,
 * camera fallback and per-axis scale clamping.
 */
using ElmeTra;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, called through the first commit's own code.</summary>
public class RuleTests : Play
{
    [Fact]
    public void InfoSkipsARepeatedIndexHidesAllForOneOutOfRangeAndWraps()
    {
        Start("Standalone");
        Menu.SetInfo(1);
        Menu.HideInfoPanel();
        // The index repeats, so the panel hidden just before stays hidden.
        Menu.SetInfo(1);
        Assert.Null(Find("Info Panel"));
        // Index 7 opens the panel but shows none of the three info objects.
        Menu.SetInfo(7);
        Assert.NotNull(Find("Info Panel"));
        Assert.Null(Find("Aorta Info") ?? Find("Left Ventricle Info") ?? Find("Right Atrium Info"));
        // Previous lands on Right Atrium Info and Next then on Aorta Info, so stepping wraps.
        Do("click Pins Button", "click Previous Button");
        Assert.NotNull(Find("Right Atrium Info"));
        Do("click Next Button");
        Assert.NotNull(Find("Aorta Info"));
    }

    [Fact]
    public void RateAndZoomAreClamped()
    {
        Start("Standalone");
        Do("click Heartbeat Button");
        var animator = Get<Animator>("HumanHeartContainer");
        // Rate clamps to 1..200 bpm and the animator gets bpm divided by 72, e.g. 500 gives 200
        // and 200/72.
        Menu.ChangeHeartbeatRate(500);
        Assert.Equal("200 bpm", Text("Heartbeat Slider Text"));
        Assert.Equal(200f / 72, animator.values["HeartbeatRate"]);
        Menu.ChangeHeartbeatRate(-1000);
        Assert.Equal("1 bpm", Text("Heartbeat Slider Text"));
        Assert.Equal(1f / 72, animator.values["HeartbeatRate"]);
        var heart = Find("HumanHeartContainer").transform;
        // Zoom clamps the scale to 0.2..4.
        Menu.SliderZoom(10);
        Assert.Equal(4f, heart.localScale.x);
        Menu.SliderZoom(-10);
        Assert.Equal(0.2f, heart.localScale.x);
    }

    [Fact]
    public void CameraFallsBackHomeAndSnapsToTheEndPose()
    {
        Start("Standalone");
        var navigation = Camera.main.GetComponent<CameraNavigation>();
        // A short duration lets the move finish within the four frames below, but not after one.
        navigation.seconds = 0.25f;
        navigation.SetCameraPosition(1);
        host.Frames(1);
        var target = navigation.cameras[1].lookAtTarget.position + new Vector3(0, 0, -1);
        Assert.NotEqual(target, Camera.main.transform.position);
        host.Frames(3);
        Assert.Equal(target, Camera.main.transform.position);
        // Out-of-range index 9 falls back to the home pose.
        navigation.SetCameraPosition(9);
        host.Frames(4);
        Assert.Equal(new Vector3(0, 2, -5), Camera.main.transform.position);
    }

    [Fact]
    public void KeyboardScaleClampsEachAxisAlone()
    {
        Start("Standalone");
        var heart = Find("HumanHeartContainer").transform;
        heart.localScale = new Vector3(0.3f, 3.9f, 1f);
        // Each press multiplies every axis by 1.1; y stops at 4 while x takes all five steps.
        Do("key KeypadPlus 5");
        Assert.Equal(4f, heart.localScale.y);
        Assert.Equal(0.3f * 1.1f * 1.1f * 1.1f * 1.1f * 1.1f, heart.localScale.x, 4);
        heart.localScale = new Vector3(0.25f, 2f, 2f);
        // Each press multiplies by 0.9; x stops at 0.2 while z shrinks unclamped.
        Do("key KeypadMinus 5");
        Assert.Equal(0.2f, heart.localScale.x);
        Assert.Equal(2f * 0.9f * 0.9f * 0.9f * 0.9f * 0.9f, heart.localScale.z, 4);
    }
}
