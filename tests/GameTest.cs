using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game for each test, saving its preferences in a folder of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "citygame-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Echo = false;
        Host.Start(dir);
    }

    /// <summary>Starts the game again on the same saved preferences.</summary>
    protected void Restart() => Host.Start(dir);

    /// <summary>Loads the city and starts time with the opening panel's Resume button.</summary>
    protected static void City()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        Do("wait 0.1", "tap Resume");
    }

    protected static void Do(params string[] commands)
    {
        foreach (var c in commands) Host.Do(c);
    }

    protected static GameObject Find(string name) => Host.Find(name);
    protected static bool Shown(string name) => Host.Find(name) != null;
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static bool Interactable(string name) => Find(name).GetComponent<Button>().interactable;
    protected static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static bool Logged(string text) => Engine.Logs.Any(l => l.Contains(text));
    protected static int Count(string text) => Engine.Logs.Count(l => l.Contains(text));

    public void Dispose()
    {
        Assert.Empty(Engine.Exceptions);
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }
}
