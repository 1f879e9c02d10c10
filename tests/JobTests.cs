/*
 * Runs the heart viewer end to end through the Play base class. xUnit builds a fresh instance for
 * each test, and each one begins with Start, given an optional mode name and platform. Do then
 * feeds it steps written as text, such as "click Menu Button", "key LeftShift+D 5", "slide
 * Heartbeat Slider 100" and "wait 12". The assertions mostly check whether Find returns an object
 * of a given name, the text of a named label, the name Selected reports, colours, poses and
 * animator state. Some results only hold after a wait step, such as the camera glides.
 */
using System.Linq;
using ElmeTra;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, driven from the example as a user drives it.</summary>
public class JobTests : Play
{
    [Fact]
    public void Job01_ModeScreenStoresTheModeAndLoadsItsScene()
    {
        // With no mode, Start leaves the app on the mode screen, which on the default desktop
        // platform asks for a double click and has no AR button.
        Start();
        Assert.Contains("double click", Text("Mode Text"));
        Assert.Null(Find("AR Mode Button"));
        var settings = Object.FindObjectOfType<AppSettings>();
        var manager = Object.FindObjectOfType<GameManager>();
        // Scene indices 3 and -1 are both requested, and after a frame Mode Panel is still shown,
        // so neither request replaces the mode screen.
        manager.LoadScene(3);
        manager.LoadScene(-1);
        host.Frames(1);
        Assert.NotNull(Find("Mode Panel"));
        var theme = Object.FindObjectOfType<Theme>().themes;
        // On the mode screen the first Theme click goes from theme 0 to theme 1 and repaints Mode
        // Panel straight away.
        Do("click Theme Button");
        Assert.Equal(theme[1].panelColor, Get<Image>("Mode Panel").color);
        // Up then Return chooses Accessibility from the keyboard. After the wait the menu scene is
        // up, and FindObjectOfType still returns the same AppSettings, so that object outlives the
        // scene load with the mode stored in it.
        Do("key UpArrow", "key Return", "wait 1");
        Assert.Null(Find("Mode Panel"));
        Assert.NotNull(Find("Menu Panel"));
        Assert.Same(settings, Object.FindObjectOfType<AppSettings>());
        Assert.Equal(AppSettings.AppMode.Accessibility, settings.appMode);
    }

    [Theory]
    [InlineData("Standalone", false)]
    [InlineData("Accessibility", true)]
    public void Job02_HeartSceneOpensInTheChosenMode(string mode, bool speaking)
    {
        Start(mode);
        // Desktop layout: the heart stands at (0, 2, 0) with scale 1.5 in both modes. Only the
        // Speaker on RTVoice differs, and it is enabled in Accessibility alone.
        var heart = Find("HumanHeartContainer").transform;
        Assert.Equal(new Vector3(0, 2, 0), heart.position);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), heart.localScale);
        Assert.Equal(speaking, Get<Crosstales.RTVoice.Speaker>("RTVoice").enabled);
        Assert.NotNull(Find("Menu Panel"));
        Assert.NotNull(Find("Exit Button"));
        // The ?? chain is null only when all three Finds are null, so this passes only if none of
        // the panels is shown.
        Assert.Null(Find("Heartbeat Panel") ?? Find("Info Panel") ?? Find("Help Panel"));
        Assert.Equal(Menu.themes[0].backgroundColor, Camera.main.backgroundColor);
        Assert.Equal(Menu.themes[0].panelColor, Get<Image>("Menu Panel").color);
    }

    [Fact]
    public void Job02_ArOnAPhoneWorksOnTheImageTargetCopy()
    {
        // Android with no mode: the mode screen says double tap and offers the AR choice.
        Start(null, RuntimePlatform.Android);
        Assert.Contains("double tap", Text("Mode Text"));
        Do("click AR Mode Button", "wait 1");
        // In AR the work moves to the first child of ImageTarget, at (0, 1.7, 0) with unit scale,
        // against (0, 2, 0) and 1.5 on a desktop.
        var copy = Find("ImageTarget").transform.GetChild(0);
        Assert.Equal(new Vector3(0, 1.7f, 0), copy.position);
        Assert.Equal(new Vector3(1, 1, 1), copy.localScale);
        Assert.False(Get<Crosstales.RTVoice.Speaker>("RTVoice").enabled);
        Assert.Null(Find("Exit Button"));
        // On a phone the heartbeat slider is scaled to 1.5. It is read with includeInactive
        // because it is not shown yet.
        Assert.Equal(1.5f, Menu.GetComponentInChildren<Slider>(true).transform.localScale.x);
        Do("click Heartbeat Button");
        // Heartbeat drives the copy's own Animator, which enters the HeartWithLidWithPins state.
        Assert.Equal("HeartWithLidWithPins", copy.GetComponent<Animator>().state);
        Do("click Pins Button");
        // The Pins object shown is the copy's third child, so the pins belong to the AR copy.
        Assert.Equal(copy.GetChild(2).gameObject, Find("Pins"));
        Do("click Right Atrium Pin");
        Assert.NotNull(Find("Right Atrium Info"));
        Assert.Null(Find("Aorta Info"));
        Assert.False(Menu.GetComponentsInChildren<Button>(true).First(b => b.name == "Next Button").gameObject.activeSelf);
    }

    [Fact]
    public void Job02_StandaloneOnAPhoneTurnsKeyboardControlOffAndScalesTheModel()
    {
        Start("Standalone", RuntimePlatform.IPhonePlayer);
        // Standalone on a phone scales the heart to 1.4 instead of 1.5 and disables
        // KeyboardController. Switching to mode 1 afterwards gives the ImageTarget copy the same
        // pose as in the Android test.
        Assert.Equal(new Vector3(1.4f, 1.4f, 1.4f), Find("HumanHeartContainer").transform.localScale);
        Assert.False(Get<KeyboardController>("HumanHeartContainer").enabled);
        Menu.SetAppMode(1);
        var copy = Find("ImageTarget").transform.GetChild(0);
        Assert.Equal(new Vector3(0, 1.7f, 0), copy.position);
        Assert.Equal(new Vector3(1, 1, 1), copy.localScale);
    }

    [Fact]
    public void Job03_MenuSlidesOutAndInWithItsNavigation()
    {
        Start("Standalone");
        Do("click Menu Button");
        // The first click moves Menu Items to x 90 and takes Open Heart Button out of arrow
        // navigation (mode None). The second click returns the items to -90 and leaves Menu Button
        // selected.
        Assert.Equal(90, ((RectTransform)Find("Menu Items").transform).anchoredPosition.x);
        Assert.Equal(Navigation.Mode.None, Get<Button>("Open Heart Button").navigation.mode);
        Do("click Menu Button");
        Assert.Equal(-90, ((RectTransform)Find("Menu Items").transform).anchoredPosition.x);
        Assert.Equal("Menu Button", Selected);
        // With the items back, three Down presses go from Menu Button to Pins Button, and four Up
        // presses from there end on Zoom Minus Button.
        Do("key DownArrow", "key DownArrow", "key DownArrow");
        Assert.Equal("Pins Button", Selected);
        Do("key UpArrow", "key UpArrow", "key UpArrow", "key UpArrow");
        Assert.Equal("Zoom Minus Button", Selected);
    }

    [Fact]
    public void Job04_LidOpensAndCloses()
    {
        Start("Standalone");
        // Open Heart Button toggles. The first click removes Lid_1 and relabels the button Close
        // Heart, and the second click restores both.
        Do("click Open Heart Button");
        Assert.Null(Find("Lid_1"));
        Assert.Equal("Close Heart", Text("Open Heart Button Text"));
        Do("click Open Heart Button");
        Assert.NotNull(Find("Lid_1"));
        Assert.Equal("Open Heart", Text("Open Heart Button Text"));
    }

    [Fact]
    public void Job05_PinsShowOneTextAtATimeAndTheCameraGlides()
    {
        Start("Standalone");
        // Pins opens on Aorta: its info is shown and its renderer's _Color takes the theme's
        // selected colour.
        Do("click Pins Button");
        Assert.NotNull(Find("Aorta Info"));
        Assert.Equal(Menu.themes[0].gameObjectColorBlock.selectedColor, Get<Renderer>("Aorta Pin").GetColor("_Color"));
        // Next moves to Left Ventricle. After 12 waits the camera has glided to pin + (0, 0, -1),
        // one unit back on z from that pin.
        Do("click Next Button", "wait 12");
        Assert.NotNull(Find("Left Ventricle Info"));
        Assert.Null(Find("Aorta Info"));
        var pin = Find("Left Ventricle Pin").transform.position;
        Assert.Equal(pin + new Vector3(0, 0, -1), Camera.main.transform.position);
        // Two Previous clicks from Left Ventricle land on Right Atrium. Clicking Aorta Pin then
        // jumps straight to it, and Left Ventricle, selected earlier, is back on the normal
        // colour.
        Do("click Previous Button", "click Previous Button");
        Assert.NotNull(Find("Right Atrium Info"));
        Do("click Aorta Pin");
        Assert.NotNull(Find("Aorta Info"));
        Assert.Equal(Menu.themes[0].gameObjectColorBlock.normalColor, Get<Renderer>("Left Ventricle Pin").GetColor("_Color"));
        Do("click Close Info Button");
        Assert.Null(Find("Info Panel"));
        // Closing the menu hides the pins, and after 12 waits the camera is back at (0, 2, -5).
        Do("click Menu Button", "wait 12");
        Assert.Null(Find("Pins"));
        Assert.Equal(new Vector3(0, 2, -5), Camera.main.transform.position);
    }

    [Fact]
    public void Job06_HeartbeatPlaysStopsAndChangesRate()
    {
        Start("Standalone");
        var animator = Get<Animator>("HumanHeartContainer");
        Do("click Heartbeat Button");
        Assert.True(animator.GetBool("isHeartBeating"));
        Assert.Equal("Stop Heartbeat", Text("Heartbeat Button Text"));
        // One Plus click shows 82 bpm, and the animator's HeartbeatRate becomes that bpm over 72:
        // 82 / 72, about 1.139.
        Do("click Heartbeat Plus Button");
        Assert.Equal("82 bpm", Text("Heartbeat Slider Text"));
        Assert.Equal(82f / 72, animator.values["HeartbeatRate"]);
        // Stopping clears isHeartBeating, sends the animator to the Empty state, closes Heartbeat
        // Panel and relabels the button.
        Do("click Heartbeat Button");
        Assert.False(animator.GetBool("isHeartBeating"));
        Assert.Equal("Empty", animator.state);
        Assert.Null(Find("Heartbeat Panel"));
        Assert.Equal("Play Heartbeat", Text("Heartbeat Button Text"));
    }

    [Fact]
    public void Job07_BloodFlowOpensTheHeartAndStartsTheBeat()
    {
        Start("Standalone");
        // Showing blood flow also removes Lid_1 and sets isHeartBeating.
        Do("click Blood Flow Button");
        Assert.NotNull(Find("Blood"));
        Assert.Null(Find("Lid_1"));
        Assert.True(Get<Animator>("HumanHeartContainer").GetBool("isHeartBeating"));
        Assert.Equal("Hide Blood Flow", Text("Blood Flow Button Text"));
        Do("click Blood Flow Button");
        Assert.Null(Find("Blood"));
        Assert.Equal("Show Blood Flow", Text("Blood Flow Button Text"));
    }

    [Fact]
    public void Job08_CycleShowsAndHidesTheWigger()
    {
        Start("Standalone");
        Do("click Cycle Button");
        Assert.NotNull(Find("Wigger"));
        Assert.Equal("Hide Cycle", Text("Cycle Button Text"));
        Do("click Cycle Button");
        Assert.Null(Find("Wigger"));
    }

    [Fact]
    public void Job09_ZoomStepsTheScale()
    {
        Start("Standalone");
        // Each zoom click steps the scale by 0.25: 1.5 + 0.25 gives 1.75, and two minus clicks
        // from there give 1.25.
        Do("click Zoom Plus Button");
        Assert.Equal(1.75f, Find("HumanHeartContainer").transform.localScale.x);
        Do("click Zoom Minus Button", "click Zoom Minus Button");
        Assert.Equal(1.25f, Find("HumanHeartContainer").transform.localScale.y);
    }

    [Fact]
    public void Job10_ThemeButtonReskinsEveryElementAndWraps()
    {
        Start("Standalone");
        // One click selects theme 1. Theme Button Text is expected in the highlighted text colour,
        // while Reset Button Text has the normal one. The slider fill is found with
        // includeInactive because Heartbeat Panel is not shown at this point.
        Do("click Theme Button");
        var theme = Menu.themes[1];
        Assert.Equal(theme.backgroundColor, Camera.main.backgroundColor);
        Assert.Equal(theme.panelColor, Get<Image>("Zoom Panel").color);
        Assert.Equal(theme.buttonSprite, Get<Image>("Reset Button").sprite);
        Assert.Equal(theme.buttonTextColorBlock.normalColor, Get<TMPro.TMP_Text>("Reset Button Text").color);
        Assert.Equal(theme.buttonTextColorBlock.highlightedColor, Get<TMPro.TMP_Text>("Theme Button Text").color);
        Assert.Equal(theme.textColorBlock.normalColor, Get<Image>("Zoom Plus Button").color);
        Assert.Equal(theme.textColorBlock.normalColor, Get<TMPro.TMP_Text>("Intro Label").color);
        Assert.Equal(theme.sliderColor, Menu.GetComponentsInChildren<Image>(true).First(i => i.name == "Heartbeat Slider Fill").color);
        // Pins opened after the switch take theme 1's selected colour too.
        Do("click Pins Button");
        Assert.Equal(theme.gameObjectColorBlock.selectedColor, Get<Renderer>("Aorta Pin").GetColor("_Color"));
        // Two more clicks bring back theme 0, so three clicks in all return to the first theme.
        Do("click Theme Button", "click Theme Button");
        Assert.Equal(Menu.themes[0].backgroundColor, Camera.main.backgroundColor);
        // A FlexibleUIText that gets its skin while its object is inactive still paints its
        // TextMeshProUGUI with the skin's normal text colour once the object is activated and a
        // frame has run.
        var label = new GameObject("Skinned Text");
        label.SetActive(false);
        label.AddComponent<TMPro.TextMeshProUGUI>();
        label.AddComponent<FlexibleUI.FlexibleUIText>().skinData = theme;
        label.SetActive(true);
        host.Frames(1);
        Assert.Equal(theme.textColorBlock.normalColor, label.GetComponent<TMPro.TMP_Text>().color);
    }

    [Fact]
    public void Job11_HelpAndAboutSwapAndCloseBackToTheMenu()
    {
        Start("Standalone");
        // Help replaces Zoom Panel, selects Help Text and shows the desktop input text rather than
        // the mobile one. The About tab swaps Help Text for About Text, and closing returns the
        // selection to Menu Button.
        Do("click Help Button");
        Assert.NotNull(Find("Help Text"));
        Assert.Equal("Help Text", Selected);
        Assert.NotNull(Find("Default Input Text"));
        Assert.Null(Find("Mobile Input Text"));
        Assert.Null(Find("Zoom Panel"));
        Do("click About Tab Button");
        Assert.Null(Find("Help Text"));
        Assert.Equal("About Text", Selected);
        Do("click Close Help Button");
        Assert.Null(Find("Help Panel"));
        Assert.NotNull(Find("Zoom Panel"));
        Assert.Equal("Menu Button", Selected);
    }

    [Fact]
    public void Job12_ResetPutsEverythingBack()
    {
        Start("Standalone");
        // Cycle, blood flow (which also opens the lid), zoom, a turn with A and pins are all set
        // before Reset. Reset must undo each one: the lid returns, every overlay is gone, the
        // animator is back in Empty, the rotation is zero and the scale is 1.5.
        Do("click Cycle Button", "click Blood Flow Button", "click Zoom Plus Button", "key A 5", "click Pins Button", "click Reset Button");
        Assert.NotNull(Find("Lid_1"));
        Assert.Null(Find("Pins") ?? Find("Blood") ?? Find("Wigger") ?? Find("Info Panel") ?? Find("Heartbeat Panel"));
        var heart = Find("HumanHeartContainer").transform;
        Assert.Equal("Empty", heart.GetComponent<Animator>().state);
        Assert.Equal(new Vector3(0, 0, 0), heart.eulerAngles);
        Assert.Equal(1.5f, heart.localScale.x);
    }

    [Fact]
    public void Job13_ExitQuits()
    {
        Start("Standalone");
        Do("click Exit Button");
        Assert.True(host.quit);
    }

    [Fact]
    public void Job14_KeysTurnMoveAndScaleTheModel()
    {
        Start("Standalone");
        var heart = Find("HumanHeartContainer").transform;
        // Ten steps each of A and W give Euler angles (10, 10, 0), and five of LeftShift+D move x
        // from 0 to 0.5. Poses are compared as ToString text, whose two decimals absorb the float
        // error from repeated quaternion maths.
        Do("key A 10", "key W 10");
        Assert.Equal(new Vector3(10, 10, 0).ToString(), heart.eulerAngles.ToString());
        Do("key LeftShift+D 5");
        Assert.Equal(new Vector3(0.5f, 2, 0).ToString(), heart.position.ToString());
        Do("key Equals 50");
        Assert.Equal(4f, heart.localScale.x);
        Do("key Minus 100");
        Assert.Equal(0.2f, heart.localScale.z);
    }

    [Fact]
    public void Job15_ClearedSelectionComesBack()
    {
        Start("Standalone");
        // A bare click and a click on Zoom Panel both leave Open Heart Button selected.
        Do("click Open Heart Button", "click");
        Assert.Equal("Open Heart Button", Selected);
        Do("click Zoom Panel");
        Assert.Equal("Open Heart Button", Selected);
    }

    [Theory]
    [InlineData("Accessibility", true)]
    [InlineData("Standalone", false)]
    public void Job16_ArrowKeysClicksAndSlidersAreReadOnlyInAccessibility(string mode, bool speaks)
    {
        Start(mode);
        // The arrow and Return sequence ends with Menu Items at x 90, as a Menu Button click does
        // in the menu test.
        Do("key DownArrow", "key DownArrow", "wait 8", "key UpArrow", "wait 8", "key UpArrow", "wait 8", "key Return");
        Assert.Equal(90, ((RectTransform)Find("Menu Items").transform).anchoredPosition.x);
        Do("click Heartbeat Button", "slide Heartbeat Slider 100", "wait 8", "click Heartbeat Slider", "click Zoom Plus Button", "wait 8");
        Do("click Pins Button", "key DownArrow", "key DownArrow", "wait 8", "click Help Button", "click Help Text", "wait 8");
        // Spoken lines are those the output logs with the 8-character prefix "speaks: ", so
        // "speaks: 100 bpm" becomes "100 bpm". TrimEnd drops a \r left over from a \r\n line
        // break.
        var spoken = output.ToString().Split('\n').Where(line => line.StartsWith("speaks: ")).Select(line => line.Substring(8).TrimEnd('\r'));
        var expected = new[] { "Open Heart", "Heart menu. Use the arrow keys and Enter.", "Menu", "100 bpm", "Next", "Open the menu, choose a feature, and press Enter or click to use it." };
        // Assert.Equal compares the two sequences item by item in order. Accessibility must speak
        // exactly these six lines in this order, and Standalone must speak none.
        Assert.Equal(speaks ? expected : new string[0], spoken);
    }
}
