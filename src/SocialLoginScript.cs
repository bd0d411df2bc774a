/*
 * Restores each public LoginInfo field from PlayerPrefs at start, using the field name as the key.
 * If no nickname is restored, it shows the login panel; otherwise it re-saves the profile and
 * refreshes the game info. GoogleLogin fills the id and the Google flag through Social.localUser,
 * then opens the first sign-up panel. Save writes every public field back as a string.
 */
using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// Sign-in through the platform's social service. The profile in LoginInfo is kept in PlayerPrefs,
/// so a new start shows it without signing in again.
/// </summary>
public class SocialLoginScript : MonoBehaviour {
    public GameObject loginPanel;
    public TopPanelButtonManagerScript topPanel;
    public GameInfoScript gameInfo;

    void Start () {
        foreach (FieldInfo field in typeof(LoginInfo).GetFields())
        {
            // A key that was never saved gives null, so that field keeps its default. Stored
            // strings are converted to the field's own type, which reverses the string conversion
            // in Save.
            string value = PlayerPrefs.GetString(field.Name, null);
            if (value != null)
                field.SetValue(null, Convert.ChangeType(value, field.FieldType));
        }

        if (string.IsNullOrEmpty(LoginInfo.nickname))
        {
            loginPanel.SetActive(true);
        }
        else
        {
            updateUserInfo();
        }
    }

    public void GoogleLogin()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                LoginInfo.id = Social.localUser.id;
                LoginInfo.isGoogleLogin = true;
                topPanel.ShowSignup1Panel();
            }
        });
    }

    public static void Save()
    {
        foreach (FieldInfo field in typeof(LoginInfo).GetFields())
        {
            // A null field is stored as an empty string. After a restart it reads back as empty,
            // so the nickname check in Start still shows the login panel.
            PlayerPrefs.SetString(field.Name, Convert.ToString(field.GetValue(null)));
        }
        PlayerPrefs.Save();
    }

    public void updateUserInfo()
    {
        Save();
        gameInfo.updateInfo();
    }
}
