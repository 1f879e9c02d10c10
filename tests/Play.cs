using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide player, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host and drives it with the user's commands.</summary>
public abstract class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();
    protected Host host;

    protected Play() => Console.SetOut(output);

    public void Dispose() => Console.SetOut(console);

    /// <summary>Starts on the mode screen and, given a mode, clicks its button.</summary>
    protected void Start(string mode = null, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        host = new Host(platform);
        if (mode != null) Do($"click {mode} Mode Button", "wait 1");
    }

    protected void Do(params string[] commands)
    {
        foreach (var command in commands) host.Run(command);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<TMP_Text>(name).text;
    protected static ElmeTra.Menu Menu => UnityEngine.Object.FindObjectOfType<ElmeTra.Menu>();
    protected static string Selected => UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject?.name;
}
