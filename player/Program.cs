using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers a builder for each scene, loads scene 0, then runs one command a
/// line from standard input, with a frame after each.
/// </summary>
public static class Player
{
    /// <summary>`wait` keeps to the clock; tests turn this off.</summary>
    public static bool Paced = true;

    public static void Main()
    {
        Scenes.Register();
        Execute("scene 0");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try { Execute(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    /// <summary>Runs one command, then a frame; after a scene load two more, so its Start has run and settled.</summary>
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length + 1) : "";
        switch (words[0])
        {
            case "scene": SceneManager.LoadScene(int.Parse(words[1])); break;
            case "call": Call(words[1], words.Skip(2).ToArray()); break;
            case "click":
                if (!Host.Click(Find(words[1]))) Console.WriteLine("nothing to click on " + words[1]);
                break;
            case "type": Find(words[1]).GetComponent<InputField>().text = rest.Substring(words[1].Length).Trim(); break;
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "show": Show(words.Length > 1 ? Find(words[1]).transform : null); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("commands: scene N | call TYPE.METHOD [ARG...] | click NAME | type NAME TEXT | wait SECONDS | show [NAME] | quit"); return;
        }
        if (Host.Frame()) { Host.Frame(); Host.Frame(); }
    }

    /// <summary>Runs frames for that much game time.</summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Host.FrameTime); i++)
        {
            Host.Frame();
            if (Paced) Thread.Sleep((int)(Host.FrameTime * 1000));
        }
    }

    /// <summary>The first active object of that name; "a/b" is the child b of a.</summary>
    public static GameObject Find(string name)
    {
        string[] path = name.Split('/');
        GameObject found = Host.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).FirstOrDefault(o => o.name == path[0]);
        foreach (string part in path.Skip(1))
            found = found?.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject).FirstOrDefault(o => o.name == part);
        return found ?? throw new ArgumentException("no active object " + name);
    }

    /// <summary>Calls a public method of the first active component of that type, as a UI button does.</summary>
    static void Call(string target, string[] args)
    {
        string[] parts = target.Split('.');
        Type type = Type.GetType(parts[0] + ", Assembly-CSharp") ?? throw new ArgumentException("no type " + parts[0]);
        MonoBehaviour component = (MonoBehaviour)Host.Roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>()).FirstOrDefault(c => type.IsInstanceOfType(c))
            ?? throw new ArgumentException("no active " + parts[0]);
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no method " + target + " with " + args.Length + " arguments");
        object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        if (method.Invoke(method.IsStatic ? null : component, values) is IEnumerator routine) component.StartCoroutine(routine);
    }

    /// <summary>Prints the active tree, an object a line: name, tag, its Text's text, its Image's colour.</summary>
    static void Show(Transform under)
    {
        foreach (GameObject root in under == null ? Host.Roots : new[] { under.gameObject }) Show(root.transform, 0);
    }

    static void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf) return;
        string line = new string(' ', depth * 2) + t.name;
        if (t.tag != "Untagged") line += " [" + t.tag + "]";
        Text text = t.GetComponent<Text>();
        if (text != null) line += " \"" + text.text + "\"";
        Image image = t.GetComponent<Image>();
        if (image != null)
        {
            Color32 c = image.color;
            line += " #" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
        }
        Console.WriteLine(line);
        foreach (Transform child in t) Show(child, depth + 1);
    }
}
