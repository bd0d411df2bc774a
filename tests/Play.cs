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

    /// <summary>Runs frames, a real 20 ms apart, until the condition holds (at most 5 s).</summary>
    public static void Until(System.Func<bool> condition)
    {
        for (int i = 0; i < 250 && !condition(); i++)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(20);
        }
        Xunit.Assert.True(condition());
    }

    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    public static T Get<T>() { return Host.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).First(); }

    /// <summary>A new install: no PlayerPrefs, an empty LoginInfo, the menu loaded.</summary>
    public static void FreshMenu(string userId = "user-a")
    {
        System.Environment.SetEnvironmentVariable("GAME_USER_ID", userId);
        PlayerPrefs.DeleteAll();
        foreach (System.Reflection.FieldInfo f in typeof(LoginInfo).GetFields()) f.SetValue(null, null);
        LoginInfo.isGoogleLogin = false;
        SocketManagerScript._executionQueue.Clear();
        Host.QuitRequested = false;
        Run("scene 0");
    }

    /// <summary>Signs in and signs up as a user does on the menu.</summary>
    public static void SignUp(string userId, string nickname)
    {
        FreshMenu(userId);
        Run("call SocialLoginScript.GoogleLogin", "call TopPanelButtonManagerScript.ShowSignup2Panel",
            "type nickNameInputField " + nickname, "call TopPanelButtonManagerScript.checkAvailable",
            "call TopPanelButtonManagerScript.signupGameCenter");
    }

    /// <summary>What the game prints while the action runs.</summary>
    public static string Printed(System.Action action)
    {
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        try { action(); } finally { System.Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>A POST to the server stand-in, as a second device would send it.</summary>
    public static string Post(string endpoint, params string[] fields)
    {
        WWWForm form = new WWWForm();
        for (int i = 0; i < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1]);
        return new WWW(TopPanelButtonManagerScript.serverip + endpoint + ".do", form).data;
    }
}
