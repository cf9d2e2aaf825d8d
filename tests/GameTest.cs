// Test base: boots the game as the player does (a GameObject with GameManager, frames run until
// Window_Start is open), with the saves in a folder of the test's own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "escape-tests-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Log = new List<string>();
    readonly CultureInfo m_Culture = CultureInfo.CurrentUICulture;

    protected GameTest()
    {
        Directory.CreateDirectory(SaveDir);
        Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, SaveDir);
        Debug.logMessageReceived += OnLog;
    }

    void OnLog(LogType type, string text) => Log.Add(type + ": " + text);

    /// <summary>Errors and exceptions logged so far.</summary>
    protected IEnumerable<string> Errors => Log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception"));

    /// <summary>Boots the game as the scene's GameManager object does; objects kept across scene loads stay, as in one run of the player.</summary>
    protected void Boot()
    {
        Player.ResetScene();
        Time.timeScale = 1;
        new GameObject("GameManager").AddComponent<GameManager>();
        for (int i = 0; i < 60 && Find("Window_Start(Clone)") == null; i++) Player.Frame();
        Assert.NotNull(Find("Window_Start(Clone)"));
    }

    protected static T Window<T>(WindowName name) where T : WindowBase => WindowManager.Instance.GetWindow<T>(name);
    protected static void Run(float seconds) => Player.Run(seconds);
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected string ReadSave(string file) => File.ReadAllText(Path.Combine(SaveDir, file));
    protected void WriteSave(string file, string text) => File.WriteAllText(Path.Combine(SaveDir, file), text);

    public void Dispose()
    {
        Player.ResetScene();
        Time.timeScale = 1;
        Debug.logMessageReceived -= OnLog;
        CultureInfo.CurrentUICulture = m_Culture;
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}
