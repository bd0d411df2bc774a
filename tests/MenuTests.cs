/*
 * Drives the menu scene against a local GameServer.Server where the server is needed: sign-in and
 * sign-up, the profile texts, tabs and ranking, secession and its cancel, outside links and the
 * Android share, the version check before the lobby, and the card games. The asserts read which
 * panels are shown, UI texts, LoginInfo, the host's scene and the console output. Call builds the
 * "call" command for a TopPanelButtonManagerScript method.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static string Call(string method) { return "call TopPanelButtonManagerScript." + method; }

    [Fact]
    public void SignInSignUpAndTheKeptProfile()
    {
        using GameServer.Server server = new GameServer.Server();
        server.Start();
        // The server is started first, so this sign-up takes the nickname bob under another
        // sign-in id before alice arrives.
        Play.SignUp("taken-user", "bob");
        Play.FreshMenu("alice-id");
        Assert.True(Play.Shown("loginPanel"));
        Play.Run("call SocialLoginScript.GoogleLogin");
        // A sign-in id the server does not know leads to the first sign-up panel.
        Assert.True(Play.Shown("signup1Panel"));
        // Closing, signing in again and opening the second panel leaves the first one hidden.
        Play.Run(Call("CloseSignup1Panel"), "call SocialLoginScript.GoogleLogin", Call("ShowSignup2Panel"));
        Assert.False(Play.Shown("signup1Panel"));
        Play.Run("type nickNameInputField bob", Call("signupGameCenter"));
        // Signing up before checkAvailable has passed is refused.
        Assert.Equal("Please check again", Play.Text("siginUpResultText"));
        Play.Run(Call("checkAvailable"));
        // bob is already taken by the first sign-up.
        Assert.Equal("that nickname exist.", Play.Text("siginUpResultText"));
        Play.Run("type nickNameInputField alice", Call("checkAvailable"));
        Assert.Equal("Sign up available", Play.Text("siginUpResultText"));
        Play.Run("type nickNameInputField alice2");
        // Typing fires onValueChanged, which voids the earlier check, so the nickname must be
        // checked again.
        Assert.Equal("Please check again", Play.Text("siginUpResultText"));
        Play.Run("type nickNameInputField alice", Call("checkAvailable"), Call("signupGameCenter"));
        Assert.Equal("Player alice", Play.Text("name"));
        // A checked nickname signs up, names the player and closes the login panel.
        Assert.False(Play.Shown("loginPanel"));

        // A new start of the player in the same directory shows the kept profile.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Player).Assembly.Location)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = Directory.GetCurrentDirectory()
        };
        using Process player = Process.Start(start);
        // The second process gets its commands on standard input. It runs in the same working
        // directory, where the stub's PlayerPrefs.txt is kept, so it can only know alice from that
        // file.
        player.StandardInput.WriteLine("show socialPanel\nshow name\nquit");
        string output = player.StandardOutput.ReadToEnd();
        Assert.Contains("name \"Player alice\"", output);
        // The kept profile skips the login panel.
        Assert.DoesNotContain("loginPanel", output);
    }

    [Fact]
    public void ProfileInKoreanWithLevelImageInFront()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // With the UI culture at ko-KR, Application.systemLanguage gives Korean; the finally
        // restores the culture so other cases keep theirs.
        CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
        try
        {
            Play.FreshMenu();
            LoginInfo.nickname = "철수"; LoginInfo.lev = "2"; LoginInfo.minLev = "100"; LoginInfo.maxLev = "200"; LoginInfo.myPoint = "130";
            LoginInfo.rank = "1"; LoginInfo.total = "16"; LoginInfo.win = "13"; LoginInfo.lose = "3";
            LoginInfo.JG12total = "16"; LoginInfo.JG12win = "13"; LoginInfo.JG12lose = "3";
            Play.Get<GameInfoScript>().updateInfo();
            Assert.Equal("lev 2 바위", Play.Text("level"));
            Assert.Equal("철수 님", Play.Text("name"));
            Assert.Equal("16 전 13 승 3 패", Play.Text("status"));
            Assert.Equal("1 위", Play.Text("rank"));
            Assert.Equal("십이장기", Play.Text("JGName"));
            // The expected 30 is myPoint 130 less minLev 100.
            Assert.Equal(30, Play.Find("pointSlider").GetComponent<Slider>().value);
            Transform images = Play.Find("imagePanel").transform;
            // As the panel's last child, the level image is drawn in front of the others.
            Assert.Equal("ImageLev2", images.GetChild(images.childCount - 1).name);
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }

    [Fact]
    public void TabsAndRankingByWins()
    {
        using GameServer.Server server = new GameServer.Server();
        server.Start();
        Play.SignUp("user-b", "bob");
        Play.SignUp("user-a", "alice");
        // bob signed up first and is id 1, so the ten wins are his, which puts him first with 10.
        for (int i = 0; i < 10; i++) Play.Post("YouWinCall", "sp", "1", "id", "1", "otherId", "2", "game", "1");
        Play.Run(Call("ShowRankPannel"));
        Assert.False(Play.Shown("gamePannel"));
        Transform rows = Play.Find("rankItemPanel").transform;
        Assert.Equal(2, rows.childCount);
        // The texts of a row are rank, nickname and wins.
        Assert.Equal(new[] { "1", "bob", "10" }, Array.ConvertAll(rows.GetChild(0).GetComponentsInChildren<Text>(), t => t.text));
        Assert.Equal("alice", rows.GetChild(1).GetComponentsInChildren<Text>()[1].text);
        Transform levels = Play.Find("rankItemPanel/levels").transform;
        Assert.Equal("ImageLev2", levels.GetChild(19).name);
        Play.Run(Call("ShowSettingPannel"));
        // Opening one tab hides the one shown before.
        Assert.True(Play.Shown("settingPannel"));
        Assert.False(Play.Shown("rankPannel"));
        Play.Run(Call("ShowGamePannel"));
        Assert.True(Play.Shown("gamePannel"));
        Assert.False(Play.Shown("settingPannel"));
    }

    [Fact]
    public void SecessionAndItsCancel()
    {
        using GameServer.Server server = new GameServer.Server();
        server.Start();
        Play.SignUp("user-a", "alice");
        Play.Run(Call("ShowUnRegisterAlertPopup"));
        Assert.True(Play.Shown("unRegisterAlertPanel"));
        // The first alert is closed to check the cancel path, then opened again and confirmed.
        Play.Run(Call("CloseRegisterAlertPopup"), Call("ShowUnRegisterAlertPopup"), Call("requestUnregist"));
        // Secession clears the nickname and shows unRegisterPanel.
        Assert.Equal("", LoginInfo.nickname);
        Assert.False(Play.Shown("unRegisterAlertPanel"));
        Assert.True(Play.Shown("unRegisterPanel"));
        Play.Run(Call("CloseUnregisterCancelPopup"));
        Assert.False(Play.Shown("unRegisterPanel"));
        Play.Run("scene 0");
        // Reloading the menu after secession asks for a sign-in again.
        Assert.True(Play.Shown("loginPanel"));

        // Signing up again while under secession offers the cancel.
        Play.Run("call SocialLoginScript.GoogleLogin", Call("ShowSignup2Panel"), "type nickNameInputField alice3",
            Call("checkAvailable"), Call("signupGameCenter"));
        // Signing up with an id under secession brings back unRegisterPanel instead of the
        // profile.
        Assert.True(Play.Shown("unRegisterPanel"));
        Play.Run(Call("requestUnregistCancel"));
        Assert.False(Play.Shown("unRegisterPanel"));
        Assert.Equal("no", LoginInfo.unregister);
        // The cancel is checked on the server too: the sign-up reply carries the unregister field
        // as no.
        Assert.Contains("\"unregister\":\"no\"", Play.Post("signUpGameCenter", "sp", "1", "spId", "user-a", "nickName", "x"));
    }

    [Fact]
    public void LinksShareAndClose()
    {
        Play.FreshMenu();
        // Printed captures console output. The stub OpenURL prints "OpenURL " and the address, and
        // each Android call prints class.method(args), where an object argument prints as its
        // class name. That is why Intent.ACTION_SEND appears as a dotted name.
        string printed = Play.Printed(() => Play.Run(Call("OpenSite"), Call("OpenNotice"), Call("OpenTutorial"), Call("Rating"), Call("ShareMessage")));
        Assert.Contains("OpenURL http://blog.example/entry/Privacy-Policy", printed);
        Assert.Contains("OpenURL http://blog.example/category/Notice_English", printed);
        Assert.Contains("OpenURL http://blog.example/category/tutorial", printed);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.genius", printed);
        Assert.Contains("setAction(android.content.Intent.ACTION_SEND)", printed);
        Assert.Contains("setType(text/plain)", printed);
        Assert.Contains("putExtra(android.content.Intent.EXTRA_TEXT, Who is the Genius? Play with me", printed);
        Assert.Contains("startActivity(android.content.Intent)", printed);
        Play.Run(Call("CloseGame"));
        // CloseGame reaches Application.Quit, which only sets this flag.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void NetworkNoticeForAnOldClientElseTheLobby()
    {
        using (GameServer.Server newer = new GameServer.Server(5))
        {
            newer.Start();
            Play.FreshMenu();
            Play.Run(Call("MoveNetwork"));
            Assert.True(Play.Shown("networkAlertPopup"));
            // A server with version 5 makes the client show this update notice instead of the
            // lobby.
            Assert.Equal("Version 5 is out. Please update.", Play.Text("networkText"));
        }
        using GameServer.Server server = new GameServer.Server();
        server.Start();
        Play.Run(Call("MoveNetwork"));
        // With a current server, MoveNetwork loads scene 2.
        Assert.Equal(2, Host.Scene);
    }

    [Fact]
    public void CardGamesOpenFromTheMenu()
    {
        Play.FreshMenu();
        Play.Run(Call("MoveVSSamePicture"));
        Assert.Equal(3, Host.Scene);
        Play.Run("scene 0", Call("MoveVSSameNumber"));
        // The two card games are scenes 3 and 4.
        Assert.Equal(4, Host.Scene);
    }
}
