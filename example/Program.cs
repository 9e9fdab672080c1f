// The host: does Unity's part and no more. It registers the scene builders, loads scene 0, then
// reads one command a line and prints what the game logs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>A fresh game: preferences under dataPath, the scenes registered, scene 0 loaded.</summary>
    public static void Start(string dataPath)
    {
        // The first call only records each static field's value; later calls write those recorded
        // values back. This runs before Engine.Reset and the scene load, so nothing from an
        // earlier game is left in static state when the new one starts.
        ResetStatics();
        Engine.Reset(dataPath);
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Maps each writable static field in the game's assembly to the value it held on the first
    /// Start. For a reference field, the stored value is the reference itself, so the object it
    /// points to is not reset.
    /// </summary>
    static Dictionary<FieldInfo, object> statics;
    /// <summary>A new process starts with the game's static fields at their first values.</summary>
    static void ResetStatics()
    {
        // Types that still have open generic parameters are skipped because their static fields
        // cannot be read without type arguments. Constants and readonly fields are dropped, which
        // leaves only fields that SetValue can write back.
        var fields = typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        // A reference field gets its old reference back, not the old contents of that object.
        if (statics == null) statics = fields.ToDictionary(f => f, f => f.GetValue(null));
        else foreach (var kv in statics) kv.Key.SetValue(null, kv.Value);
    }

    /// <summary>Runs one command; returns what it prints besides the game's log.</summary>
    public static string Do(string line)
    {
        // The line is split into at most two parts: the command word and the rest. For example,
        // "axis Horizontal 0.5" gives ["axis", "Horizontal 0.5"]. A blank line gives no parts and
        // returns an empty string.
        var p = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return "";
        string arg = p.Length > 1 ? p[1].Trim() : "";
        switch (p[0])
        {
            case "tap":
                // This is null if no active object has that name or if the object has no Button.
                var button = Find(arg)?.GetComponent<Button>();
                if (button == null) return "no active button " + arg;
                // A button that exists but is not interactable is reported and never clicked, the
                // same as a real touch would be refused.
                if (!button.interactable) return arg + " is not interactable";
                button.onClick.Invoke();
                Engine.Step();
                return "";
            case "gui":
                Engine.ClickGUI(arg);
                Engine.Step();
                return "";
            case "key":
                // The key name is matched without regard to case, so "key escape" finds
                // KeyCode.Escape.
                if (!Enum.TryParse<KeyCode>(arg, true, out var key)) return "no key " + arg;
                Engine.KeyDown(key);
                Engine.Step();
                return "";
            case "axis":
                // The argument is an axis name and a value, as in "axis Vertical 1". The value is
                // parsed with the invariant culture, so "0.5" reads the same in any locale.
                var a = arg.Split(' ');
                Engine.SetAxis(a[0], float.Parse(a[1], CultureInfo.InvariantCulture));
                Engine.Step();
                return "";
            case "goto":
                // The target is looked up by Host.Find first and by GameObject.Find only if that
                // fails. The player is moved straight to the target's position, and then 0.1 s of
                // game time is run.
                var target = Find(arg) ?? GameObject.Find(arg);
                var player = GameObject.FindGameObjectWithTag("Player");
                if (target == null || player == null) return "no " + (target == null ? arg : "player");
                player.transform.position = target.transform.position;
                Engine.Run(0.1f);
                return "";
            case "wait":
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return "";
            case "show":
                return Show();
            case "quit":
                Application.Quit();
                return "";
            default:
                return "unknown command " + p[0];
        }
    }

    /// <summary>The active object with this name, the deepest first where names repeat.</summary>
    public static GameObject Find(string name) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).LastOrDefault();

    /// <summary>The visible UI: active panels, texts, buttons with interactable, images' fill.</summary>
    public static string Show()
    {
        // Each RectTransform gives at most one line. A button wins over text, text over a filled
        // image, and an image over the "Panel" name suffix. Objects that match none of these print
        // nothing.
        var sb = new StringBuilder();
        foreach (var t in UnityEngine.Object.FindObjectsOfType<RectTransform>())
        {
            var go = t.gameObject;
            var text = go.GetComponent<Text>();
            var button = go.GetComponent<Button>();
            var image = go.GetComponent<Image>();
            if (button != null) sb.AppendLine("button " + go.name + (button.interactable ? "" : " (not interactable)"));
            else if (text != null && text.enabled) sb.AppendLine("text " + go.name + ": " + text.text);
            else if (image != null && image.type == Image.Type.Filled) sb.AppendLine("image " + go.name + " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            else if (go.name.EndsWith("Panel")) sb.AppendLine("panel " + go.name);
        }
        // This drops the newline after the last entry.
        return sb.ToString().TrimEnd();
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument, if given, is the preferences folder; otherwise a "citygame" folder
        // under local application data is used.
        Host.Start(args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "citygame"));
        string line;
        // QuitRequested is checked before each read, and the loop also ends when input runs out.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var output = Host.Do(line);
            // Commands that return an empty string print nothing, so only errors and "show"
            // produce output of their own.
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}
