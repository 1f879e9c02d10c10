// The two scenes, built in code as the editor would have saved them: the mode screen and the heart
// scene (one for each mode's scene name). Art is a blank placeholder.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Crosstales.RTVoice;
using ElmeTra;
using FlexibleUI;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code. Register must run before the first scene load, or no builder is
/// found for the name.
/// </summary>
public static class Scenes
{
    /// <summary>GameManager.sceneNames: one heart scene a mode, in the order of AppSettings.AppMode.</summary>
    public static readonly string[] sceneNames = { "Standalone", "AR", "Accessibility" };

    /// <summary>
    /// Each entry gives a pin's name, its info text and its local position under Pins. The order
    /// fixes each pin's index, its info text and its camera. Replacing "Pin" with "Info" names the
    /// text, so "Aorta Pin" gives "Aorta Info".
    /// </summary>
    private static readonly (string name, string info, Vector3 position)[] pinData =
    {
        ("Aorta Pin", "The <b>aorta</b> carries blood from the left ventricle to the body.", new Vector3(0.2f, 0.6f, -0.3f)),
        ("Left Ventricle Pin", "The <b>left ventricle</b> pumps blood into the aorta.", new Vector3(0.3f, -0.3f, -0.4f)),
        ("Right Atrium Pin", "The <b>right atrium</b> takes blood back from the body.", new Vector3(-0.4f, 0.2f, -0.3f)),
    };

    public static void Register()
    {
        Engine.AddScene("Mode", ModeScreen);
        // The foreach variable is fresh on each pass, so each builder gets its own name; for
        // example, the "AR" builder hides the scene heart.
        foreach (var scene in sceneNames) Engine.AddScene(scene, () => HeartScene(scene));
    }

    private static void ModeScreen()
    {
        var events = new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Main Camera").AddComponent<Camera>();
        // Each scene makes its own Speaker, which the speaking components find as the singleton.
        new GameObject("RTVoice").AddComponent<Speaker>();
        var settings = new GameObject("AppSettings").AddComponent<AppSettings>();
        var canvas = UI("Canvas", null, 0, 0);
        canvas.AddComponent<Canvas>();
        var theme = canvas.AddComponent<Theme>();
        // Themes builds new assets on each call, so the mode screen and each heart scene have
        // their own theme objects.
        theme.themes = Themes();
        theme.flexibleUI = new List<GameObject>();
        theme.backgroundColor = true;
        var panel = Panel("Mode Panel", canvas, 0, 0);
        // Fields set by reflection here are already in place when Awake runs, because Engine wakes
        // components only after the builder returns.
        var manager = canvas.AddComponent<GameManager>();
        manager.sceneNames = sceneNames;
        Set(manager, ("appSettings", settings), ("textComponent", Text("Mode Text", panel, 0, 120, "", true)));
        for (int i = 0; i < sceneNames.Length; i++)
        {
            // A copy of i is needed: with i captured directly, every button would load index 3,
            // the value i has after the loop.
            int index = i;
            // The buttons stack downwards at y 40, 0 and -40 and are named for example "AR Mode
            // Button". The first one gets the initial keyboard selection.
            var button = MakeButton(sceneNames[i] + " Mode Button", panel, 0, 40 - 40 * i, sceneNames[i], () => manager.LoadScene(index));
            if (i == 0) events.firstSelectedGameObject = button.gameObject;
        }
        MakeButton("Theme Button", panel, 0, -120, "Theme", theme.SetTheme);
    }

    private static void HeartScene(string scene)
    {
        var events = new GameObject("EventSystem").AddComponent<EventSystem>();
        // Attached to the event system object, next to the EventSystem itself.
        events.gameObject.AddComponent<PreventDeselectionGroup>();
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 2, -5);
        var cameraNavigation = camera.AddComponent<CameraNavigation>();
        new GameObject("RTVoice").AddComponent<Speaker>();
        // The menu stays null until it is added near the end. The button lambdas read it only when
        // clicked, which happens after the build, so they see the Menu.
        Menu menu = null;

        var canvas = UI("Canvas", null, 0, 0);
        canvas.AddComponent<Canvas>();
        var menuPanel = Panel("Menu Panel", canvas, -300, 300);
        // The icon flag gives this button the FlexibleUIIcon skin instead of the FlexibleUIButton
        // one.
        var menuButton = MakeButton("Menu Button", menuPanel, 0, 0, "<b>Menu</b>", () => menu.SetMenu(), true);
        var items = UI("Menu Items", menuPanel, 0, 0);
        // Because of its CanvasGroup, Show prints this block's anchored position, starting at
        // (-90, -315).
        items.AddComponent<CanvasGroup>();
        ((RectTransform)items.transform).anchoredPosition = new Vector2(-90, -315);
        var intro = Text("Intro Label", items, 0, 0, "Heart menu. Use the arrow keys and Enter.", true);
        // The Selectable makes the intro label reachable by keyboard navigation, and SpeakUIText
        // reads it.
        intro.gameObject.AddComponent<Selectable>();
        intro.gameObject.AddComponent<SpeakUIText>();
        var openHeart = MakeButton("Open Heart Button", items, 0, -40, "Open Heart", () => menu.SetLid());
        var pinsButton = MakeButton("Pins Button", items, 0, -80, "Show Pins", () => menu.ShowPins());
        var heartbeat = MakeButton("Heartbeat Button", items, 0, -120, "Play Heartbeat", () => menu.SetHeartbeatAnimation());
        var blood = MakeButton("Blood Flow Button", items, 0, -160, "Show Blood Flow", () => menu.SetBloodFlow());
        var cycle = MakeButton("Cycle Button", items, 0, -200, "Show Cycle", () => menu.SetCycle());
        MakeButton("Theme Button", items, 0, -240, "Theme", () => menu.SetTheme());
        MakeButton("Reset Button", items, 0, -280, "Reset", () => menu.Reset());
        MakeButton("Help Button", items, 0, -320, "Help", () => menu.SetHelpPanel());
        var exit = MakeButton("Exit Button", items, 0, -360, "Exit", () => menu.ExitApp());

        var zoomPanel = Panel("Zoom Panel", canvas, 400, 0);
        // Each press changes the zoom by a step of 0.25, up or down.
        var zoomPlus = MakeButton("Zoom Plus Button", zoomPanel, 0, 40, "+", () => menu.SliderZoom(0.25f), true);
        var zoomMinus = MakeButton("Zoom Minus Button", zoomPanel, 0, -40, "-", () => menu.SliderZoom(-0.25f), true);

        // The rate buttons step the slider; the slider hands each change on to ChangeHeartbeatRate.
        var heartbeatPanel = Panel("Heartbeat Panel", canvas, 400, -250);
        var rateText = Text("Heartbeat Slider Text", heartbeatPanel, 0, 80, "72 bpm", true);
        var slider = UI("Heartbeat Slider", heartbeatPanel, 0, 0).AddComponent<Slider>();
        slider.minValue = 1;
        slider.maxValue = 200;
        slider.wholeNumbers = true;
        // The starting value is set before the listener is added, so the Menu never receives this
        // initial 72.
        slider.value = 72;
        float lastRate = slider.value;
        // The Menu receives the difference from the last value, not the value itself: 72 to 82
        // sends +10, and sliding from 82 to 90 then sends +8.
        slider.onValueChanged.AddListener(rate => { menu.ChangeHeartbeatRate(rate - lastRate); lastRate = rate; });
        var sliderSkin = slider.gameObject.AddComponent<FlexibleUISlider>();
        // The skin gets the slider plus two images created as the slider's children.
        Set(sliderSkin, ("slider", slider), ("sliderBackground", UI("Heartbeat Slider Background", slider.gameObject, 0, 0).AddComponent<Image>()),
            ("sliderFill", UI("Heartbeat Slider Fill", slider.gameObject, 0, 0).AddComponent<Image>()));
        // This component speaks the slider through the "72 bpm" label above it.
        slider.gameObject.AddComponent<SpeakUISlider>().textComponent = rateText;
        // The buttons change the slider instead of calling the Menu, so every rate change goes
        // through the single listener above.
        var rateMinus = MakeButton("Heartbeat Minus Button", heartbeatPanel, 0, 40, "-10 bpm", () => slider.value -= 10);
        var ratePlus = MakeButton("Heartbeat Plus Button", heartbeatPanel, 0, -40, "+10 bpm", () => slider.value += 10);

        var infoPanel = Panel("Info Panel", canvas, 0, -300);
        // The info texts follow pinData's order, so infoTexts[i] belongs to pin i.
        var infoTexts = pinData.Select((pin, i) => Text(pin.name.Replace("Pin", "Info"), infoPanel, 0, 0, pin.info, true)).ToArray();
        var previous = MakeButton("Previous Button", infoPanel, -100, -60, "Previous", () => menu.PreviousInfo());
        var next = MakeButton("Next Button", infoPanel, 100, -60, "Next", () => menu.NextInfo());
        MakeButton("Close Info Button", infoPanel, 0, -100, "Close", () => menu.HideInfoPanel());

        var helpPanel = Panel("Help Panel", canvas, 0, 0);
        MakeButton("Help Tab Button", helpPanel, -100, 150, "Help", () => menu.Help());
        MakeButton("About Tab Button", helpPanel, 100, 150, "About", () => menu.About());
        // Both help texts share this one scrollbar.
        var scrollbar = UI("Help Scrollbar", helpPanel, 200, 0).AddComponent<Scrollbar>();
        var help = UI("Help", helpPanel, 0, 0);
        var helpText = HelpText("Help Text", help, "Open the menu, choose a feature, and press Enter or click to use it.", scrollbar);
        var about = UI("About", helpPanel, 0, 0);
        var aboutText = HelpText("About Text", about, "An interactive heart for learners, with speech for accessibility.", scrollbar);
        // Both input hint texts sit at the same spot, and the Menu receives both.
        var defaultInput = Text("Default Input Text", helpPanel, 0, -100, "Keys: arrows, Enter, W A S D, Shift, + and -.", true);
        var mobileInput = Text("Mobile Input Text", helpPanel, 0, -100, "Tap a control; tap a pin to read it.", true);
        MakeButton("Close Help Button", helpPanel, 0, -150, "Close", () => menu.SetHelpPanel());

        // The heart is built twice: once for the scene, and once further down for the image target
        // prefab.
        var heart = Heart(infoTexts);
        // Index 2 is Pins because of the fixed child order in Heart. The lid (1), Blood (3) and
        // Wigger (4) lookups below rely on the same order.
        var pins = heart.transform.GetChild(2).gameObject;
        // The AR scene shows the model on the image target only.
        heart.SetActive(scene != "AR");
        var imageTarget = new GameObject("ImageTarget");
        Heart(infoTexts).transform.SetParent(imageTarget.transform);
        // Prefab takes the whole image target out of the scene, so it is never shown or woken
        // itself. Its pins' references to the scene's info texts sit outside the copied tree, so
        // copies keep pointing at the scene texts.
        Engine.Prefab(imageTarget);
        // The pins come from the scene heart, with inactive ones included because Pins starts
        // inactive.
        var pinList = pins.GetComponentsInChildren<FlexibleGameObject>(true);
        // The cameras list has one entry per pin in pin order. The home view looks at the heart
        // from 5 units in front.
        cameraNavigation.cameras = pinList.Select(pin => new CameraSettings { lookAtTarget = pin.transform }).ToList();
        cameraNavigation.homeCamera = new CameraSettings { lookAtTarget = heart.transform, offset = new Vector3(0, 0, -5) };

        // The Menu is added last so that every object it refers to already exists.
        menu = canvas.AddComponent<Menu>();
        menu.themes = Themes();
        // Finds a button's label object, the "… Text" child that MakeButton creates.
        GameObject TextOf(Button button) => button.GetComponentInChildren<TMP_Text>().gameObject;
        // Each name must match a field of Menu. A name that matches none gives a null FieldInfo,
        // and the throw aborts the scene build. firstPin and lastPin resolve to Aorta Pin and
        // Right Atrium Pin.
        Set(menu, ("humanHeartContainer", heart), ("lid", heart.transform.GetChild(1).gameObject), ("pins", pins),
            ("bloodFlow", heart.transform.GetChild(3).gameObject), ("wigger", heart.transform.GetChild(4).gameObject),
            ("animator", heart.GetComponent<Animator>()), ("imageTargetPrefab", imageTarget),
            ("menuPanel", menuPanel), ("heartbeatControlPanel", heartbeatPanel), ("heartbeatSliderText", rateText.gameObject),
            ("infoPanel", infoPanel), ("helpPanel", helpPanel), ("zoomPanel", zoomPanel),
            ("openHeartButtonText", TextOf(openHeart)), ("pinsButtonText", TextOf(pinsButton)), ("playHeartBeatButtonText", TextOf(heartbeat)),
            ("bloodFlowButtonText", TextOf(blood)), ("cycleButtonText", TextOf(cycle)),
            ("textInformation", infoTexts.Select(text => text.gameObject).ToArray()),
            ("help", help), ("about", about), ("helpText", helpText), ("aboutText", aboutText), ("scrollBar", scrollbar),
            ("defaultInputText", defaultInput.gameObject), ("mobileInputText", mobileInput.gameObject),
            ("menuButton", menuButton), ("pinsButton", pinsButton), ("introLabel", intro.GetComponent<Selectable>()), ("exitButton", exit),
            ("previousButton", previous), ("nextButton", next), ("zoomPlusButton", zoomPlus), ("zoomMinusButton", zoomMinus),
            ("heartbeatPlusButton", ratePlus), ("heartbeatMinusButton", rateMinus), ("firstPin", pinList[0]), ("lastPin", pinList[^1]));
        // Keyboard focus starts on the Menu Button.
        events.firstSelectedGameObject = menuButton.gameObject;
    }

    // The heart model: children Heart Model, Lid_1, Pins, Blood and Wigger, in that order, and an
    // animator whose two states each reset "isHeartBeating".
    private static GameObject Heart(TextMeshProUGUI[] infoTexts)
    {
        var heart = new GameObject("HumanHeartContainer");
        heart.AddComponent<KeyboardController>();
        var animator = heart.AddComponent<Animator>();
        // The Empty state gets status false and HeartWithLidWithPins gets true, both for the
        // "isHeartBeating" bool.
        foreach (var (state, beating) in new[] { ("Empty", false), ("HeartWithLidWithPins", true) })
        {
            var reset = ScriptableObject.CreateInstance<ResetAnimatorBool>();
            reset.targetBool = "isHeartBeating";
            reset.status = beating;
            animator.AddState(state, reset);
        }
        var parts = new[] { "Heart Model", "Lid_1", "Pins", "Blood", "Wigger" }.Select(part =>
        {
            var go = new GameObject(part);
            go.transform.SetParent(heart.transform);
            go.AddComponent<Renderer>();
            // Only Heart Model and Lid_1 start active; Pins, Blood and Wigger start hidden.
            go.SetActive(part != "Pins" && part != "Blood" && part != "Wigger");
            return go;
        }).ToArray();
        for (int i = 0; i < pinData.Length; i++)
        {
            var pin = new GameObject(pinData[i].name);
            pin.transform.SetParent(parts[2].transform);
            pin.transform.localPosition = pinData[i].position;
            pin.AddComponent<Renderer>();
            // Index i ties the pin to camera i and to infoTexts[i]. infoTexts therefore needs at
            // least as many entries as pinData.
            pin.AddComponent<FlexibleGameObject>().index = i;
            pin.AddComponent<LeanSelectableByFinger>();
            pin.AddComponent<SpeakGameObject>().textComponent = infoTexts[i];
        }
        return heart;
    }

    private static List<FlexibleUIData> Themes() => new List<FlexibleUIData>
    {
        Theme("Ocean", new Color(0.1f, 0.2f, 0.3f), new Color(0.35f, 0.63f, 0.77f, 0.4f), Color.white, new Color(1f, 0.9f, 0.4f), new Color(1f, 0.6f, 0.2f)),
        Theme("Light", new Color(0.95f, 0.95f, 0.95f), new Color(1f, 1f, 1f, 0.8f), new Color(0.1f, 0.1f, 0.1f), new Color(0.2f, 0.4f, 0.9f), new Color(0.8f, 0.1f, 0.1f)),
        Theme("High Contrast", new Color(0f, 0f, 0f), new Color(0f, 0f, 0f, 1f), new Color(1f, 1f, 0f), new Color(0f, 1f, 1f), new Color(1f, 0f, 1f)),
    };

    /// <summary>
    /// The panel colour also serves as the slider background, and the selected colour as the slider
    /// colour. One ColorBlock is given to all five colour blocks.
    /// </summary>
    private static FlexibleUIData Theme(string name, Color background, Color panel, Color normal, Color highlighted, Color selected)
    {
        var theme = ScriptableObject.CreateInstance<FlexibleUIData>();
        theme.name = name;
        theme.backgroundColor = background;
        theme.panelColor = theme.sliderBackground = panel;
        theme.sliderColor = selected;
        // The sprites are named placeholders; Show prints an image's sprite name.
        theme.panelSprite = new Sprite { name = name + " panel" };
        theme.buttonSprite = new Sprite { name = name + " button" };
        theme.sliderSprite = new Sprite { name = name + " slider" };
        var colors = new ColorBlock { normalColor = normal, highlightedColor = highlighted, selectedColor = selected };
        theme.textColorBlock = theme.buttonColorBlock = theme.buttonTextColorBlock = theme.sliderHandleColorBlock = theme.gameObjectColorBlock = colors;
        return theme;
    }

    private static GameObject UI(string name, GameObject parent, float x, float y)
    {
        // Every UI object gets a RectTransform, which Print uses to choose the UI line format. A
        // null parent makes the object a root.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    private static GameObject Panel(string name, GameObject parent, float x, float y)
    {
        var panel = UI(name, parent, x, y);
        panel.AddComponent<Image>();
        panel.AddComponent<FlexibleUIPanel>();
        return panel;
    }

    private static TextMeshProUGUI Text(string name, GameObject parent, float x, float y, string text, bool themed = false)
    {
        var label = UI(name, parent, x, y).AddComponent<TextMeshProUGUI>();
        label.text = text;
        // Button labels are created unthemed; HelpText adds its own FlexibleUIText with scrollbar
        // settings.
        if (themed) label.gameObject.AddComponent<FlexibleUIText>();
        return label;
    }

    /// <summary>
    /// Returns the Selectable rather than the text, and the Menu receives it as helpText or
    /// aboutText.
    /// </summary>
    private static Selectable HelpText(string name, GameObject parent, string text, Scrollbar scrollbar)
    {
        var label = Text(name, parent, 0, 0, text);
        var selectable = label.gameObject.AddComponent<Selectable>();
        var skin = label.gameObject.AddComponent<FlexibleUIText>();
        skin.scrollbar = scrollbar;
        skin.scrollbarValue = 1f;
        skin.enableTextHighlight = true;
        label.gameObject.AddComponent<SpeakUIText>();
        return selectable;
    }

    // A button with its label; a click and, through SpeakUIButton, Enter both run the action.
    private static Button MakeButton(string name, GameObject parent, float x, float y, string label, UnityAction action, bool icon = false)
    {
        var go = UI(name, parent, x, y);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(action);
        if (icon) go.AddComponent<FlexibleUIIcon>();
        else go.AddComponent<FlexibleUIButton>();
        var speak = go.AddComponent<SpeakUIButton>();
        // The key event is replaced with a fresh one, then given the same action as onClick.
        speak.onKeyPress = new UnityEvent();
        speak.onKeyPress.AddListener(action);
        // The label is named after the button plus " Text", which is how TextOf finds it.
        Text(name + " Text", go, 0, 0, label);
        return button;
    }

    // Sets fields as the inspector does, private serialized ones included.
    private static void Set(object target, params (string field, object value)[] values)
    {
        foreach (var (field, value) in values)
        {
            // The field is looked up on the target's runtime type. Private fields declared in a
            // base class are not found this way.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
