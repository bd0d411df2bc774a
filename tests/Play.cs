using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Drives the player as a user does: its commands, its scenes, unpaced waits.</summary>
static class Play
{
    static Play()
    {
        Scenes.Register();
        Player.Paced = false;
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Player.Execute(command);
    }

    public static GameObject Find(string name) { return Player.Find(name); }

    public static bool Shown(string name)
    {
        return Host.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Any(t => t.name == name);
    }

    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    public static T Get<T>() { return Host.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).First(); }
}
