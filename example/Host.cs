// The host's part of the engine: starts on the mode screen, runs the frame loop at its fixed step,
// delivers clicks, key presses and slider moves, and prints what a person would see.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives one run of the app from text commands. The quit flag and the last clicked object both
/// persist between commands.
/// </summary>
public class Host
{
    /// <summary>
    /// The Application.quitting handler set in the constructor sets this. Once it is true, Frames
    /// runs no more frames and Program's read loop stops.
    /// </summary>
    public bool quit;
    /// <summary>
    /// The object the last click landed on, or null after a click on empty space. A click on a
    /// different object first sends it pointer exit and sends the new target pointer enter.
    /// </summary>
    private GameObject hovered;

    public Host(RuntimePlatform platform)
    {
        // Reset comes first so that objects, coroutines and held keys left by an earlier run are
        // gone. The platform is then set before the first scene is built, so scripts that read it
        // in Awake see the chosen one.
        Engine.Reset();
        Application.platform = platform;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene("Mode");
        // This first frame gives the mode screen's components their Start and first Update before
        // any command runs.
        Engine.Frame();
    }

    /// <summary>Runs one command: click, key, slide, wait or show.</summary>
    public void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line, or one of spaces only, gives no words and is skipped without a message.
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "click": Click(string.Join(' ', words.Skip(1))); break;
                // For example, "key LeftShift+W 3" parses each name case-insensitively and holds
                // both keys for 3 frames; with no count the keys are held for 1 frame. An unknown
                // key name throws, and the catch below reports it.
                case "key": Key(words[1].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray(), words.Length > 2 ? int.Parse(words[2]) : 1); break;
                // The last word is the value and the words between are the name, so "slide
                // Heartbeat Slider 90" gives the name "Heartbeat Slider" and the value 90.
                case "slide": Slide(string.Join(' ', words[1..^1]), float.Parse(words[^1])); break;
                case "wait": Frames(int.Parse(words[1])); break;
                case "show": Show(string.Join(' ', words.Skip(1))); break;
                default: Console.WriteLine($"unknown command: {words[0]} (click, key, slide, wait, show)"); break;
            }
        }
        catch (Exception e)
        {
            // As the engine's console does, the error is printed and the run goes on.
            Console.WriteLine($"'{line}' failed: {e.GetType().Name}: {e.Message}");
        }
    }

    public void Frames(int count)
    {
        // Checking quit before each frame means nothing runs after the app has quit, even if more
        // frames were asked for.
        for (int i = 0; i < count && !quit; i++) Engine.Frame();
    }

    // A click with no name lands on empty space, which clears the selection.
    private void Click(string name)
    {
        var target = name == "" ? null : GameObject.Find(name);
        if (name != "" && target == null)
        {
            Console.WriteLine($"no active object named '{name}'");
            return;
        }
        var pointer = new PointerEventData();
        if (target != hovered)
        {
            EventSystem.Execute<IPointerExitHandler>(hovered, h => h.OnPointerExit(pointer));
            hovered = target;
            EventSystem.Execute<IPointerEnterHandler>(target, h => h.OnPointerEnter(pointer));
        }
        // Clicking anything other than the selected object clears the selection before the press.
        // Clicking the selected object keeps it selected.
        if (target != EventSystem.current.currentSelectedGameObject) EventSystem.current.SetSelectedGameObject(null);
        // Press comes before click, as with a real pointer; pins react to the press through
        // LeanSelectableByFinger. The frame that follows lets Update see the result.
        EventSystem.Execute<IPointerDownHandler>(target, h => h.OnPointerDown(pointer));
        EventSystem.Execute<IPointerClickHandler>(target, h => h.OnPointerClick(pointer));
        Frames(1);
    }

    // Holds the keys for the frames given, then lets them go.
    private void Key(KeyCode[] keys, int frames)
    {
        Input.SetKeys(keys);
        Frames(frames);
        // Calling SetKeys with no keys releases everything that was held.
        Input.SetKeys();
    }

    private void Slide(string name, float value)
    {
        var slider = GameObject.Find(name)?.GetComponent<Slider>();
        if (slider == null)
        {
            Console.WriteLine($"no active slider named '{name}'");
            return;
        }
        // The frame after the change lets scripts react to it. In the heart scene, the slider's
        // listener passes the change to the Menu as a rate step.
        slider.value = value;
        Frames(1);
    }

    private void Show(string name)
    {
        // An empty name prints every root with its tree. A name prints each matching object
        // wherever it sits, and Print then leaves out the inactive ones.
        var shown = name == "" ? Engine.roots : Engine.roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).Where(o => o.name == name);
        foreach (var root in shown) Print(root, 0);
        // The selection line is printed only for a full show.
        if (name != "") return;
        Console.WriteLine($"selected: {EventSystem.current?.currentSelectedGameObject?.name ?? "nothing"}");
    }

    private static void Print(GameObject go, int depth)
    {
        // An inactive object is omitted together with everything under it.
        if (!go.activeInHierarchy) return;
        var t = go.transform;
        string line = new string(' ', depth * 2) + go.name;
        // Non-UI objects show their full transform. UI objects show a position only when they
        // carry a CanvasGroup, and a scale only when x is not 1.
        if (t is not RectTransform rect) line += $" position {t.position} rotation {t.eulerAngles} scale {t.localScale}";
        else if (go.GetComponent<CanvasGroup>() != null) line += $" at {rect.anchoredPosition}";
        else if (t.localScale.x != 1) line += $" scale {t.localScale}";
        // Text takes precedence over Image, so a label that has both shows only its string and
        // colour.
        if (go.GetComponent<TMP_Text>() is TMP_Text text) line += $" \"{text.text}\" {text.color}";
        else if (go.GetComponent<Image>() is Image image) line += $" {image.color} {image.sprite?.name}";
        if (go.GetComponent<Renderer>() is Renderer renderer) line += $" {renderer.GetColor("_Color")}";
        if (go.GetComponent<Slider>() is Slider slider) line += $" value {slider.value}";
        if (go.GetComponent<Scrollbar>() is Scrollbar scrollbar) line += $" value {scrollbar.value}";
        if (go.GetComponent<Camera>() is Camera camera) line += $" background {camera.backgroundColor}";
        if (go.GetComponent<Animator>() is Animator animator)
            line += $" state {animator.state ?? "none"} " + string.Join(", ", animator.values.Select(v => $"{v.Key}={v.Value}"));
        // Searching with inactive objects included and then keeping only this object's own
        // behaviours lists the disabled ones by type name, without those of its children.
        var off = go.GetComponentsInChildren<Behaviour>(true).Where(b => b.gameObject == go && !b.enabled).Select(b => b.GetType().Name).ToArray();
        if (off.Length > 0) line += $" (off: {string.Join(", ", off)})";
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i).gameObject, depth + 1);
    }
}
