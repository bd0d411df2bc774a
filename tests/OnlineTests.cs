/*
 * Checks the online mode against a local GameServer.Server, with alice played through Play. bob is
 * played by the test itself, by HTTP posts and, through Peer, by lines on a TCP connection to
 * SocketManagerScript.PORT. Lines are fields joined by '|': MID names a player, MU carries a move
 * and Q leaves. Rooms reads the server's room list, and RoomRows reads the lobby's rows.
 * AliceCreatesAndBobJoins leaves alice alone on the board of a room that bob has joined over HTTP.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The second player, played by the test over HTTP and the relay's lines.</summary>
sealed class Peer : IDisposable
{
    /// <summary>
    /// The 5000 ms timeout makes Receive throw instead of hanging when no line comes.
    /// </summary>
    readonly TcpClient client = new TcpClient("127.0.0.1", SocketManagerScript.PORT) { ReceiveTimeout = 5000 };
    readonly StreamReader reader;
    readonly StreamWriter writer;

    public Peer(string gcId)
    {
        reader = new StreamReader(client.GetStream());
        // AutoFlush sends each line at once.
        writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        // The relay learns who this connection is before any other line.
        Send("MID|" + gcId);
    }

    public void Send(string line) { writer.WriteLine(line); }
    public string Receive() { return reader.ReadLine(); }
    public void Dispose() { client.Close(); }
}

public class OnlineTests
{
    static string Rooms() { return Play.Post("getTwelveRoomList", "id", "1"); }

    static string[] RoomRows()
    {
        // Each row reads as its object name, which marks it open or full, and its room text.
        return Play.Find("content").transform.Cast<Transform>().Select(t => t.name + ": " + t.GetComponentInChildren<Text>().text).ToArray();
    }

    /// <summary>alice (id 1) is this player, signed up; bob (id 2) signs up over HTTP.</summary>
    static void AliceAndBob()
    {
        Play.SignUp("user-a", "alice");
        Play.Post("signUpGameCenter", "sp", "1", "spId", "user-b", "nickName", "bob");
    }

    static void AliceCreatesAndBobJoins()
    {
        AliceAndBob();
        Play.Run("call TopPanelButtonManagerScript.MoveNetwork", "call NetworkManagerScript.CreateRoom", "call NetworkManagerScript.CreateRoomSub");
        // The creator lands on scene 1 with MODE 3 and MODE_1 1; the joiner gets MODE_1 2.
        Assert.Equal((1, 3, 1), (Host.Scene, ApplicationModel.MODE, ApplicationModel.MODE_1));
        // The room id comes from the first entry of the JSON room list.
        string roomId = LitJson.JsonMapper.ToObject(Rooms())["roomList"][0].ToString();
        Assert.Contains("\"s\"", Play.Post("joinTwelveRoom", "id", "2", "nickname", "bob", "roomId", roomId));
    }

    [Fact]
    public void LobbyListsRoomsRefreshesAndCreates()
    {
        using GameServer.Server server = new GameServer.Server();
        server.Start();
        AliceAndBob();
        Play.Post("createTwelveRoom", "nickname", "bob", "id", "2", "game", "1");
        string full = LitJson.JsonMapper.ToObject(Play.Post("createTwelveRoom", "nickname", "carol", "id", "3", "game", "1"))["roomId"].ToString();
        Play.Post("joinTwelveRoom", "id", "4", "nickname", "dave", "roomId", full);
        Play.Run("call TopPanelButtonManagerScript.MoveNetwork");
        // bob's room waits for a second player and is open; carol's has dave and is shown as full.
        Assert.Equal(new[] { "roomItemEnable: bob VS ", "roomItemDisable: carol VS dave" }, RoomRows());

        Play.Post("removeMysocket", "id", "bob", "gcId", "2", "game", "1");
        // Within five seconds, the lobby refreshes without bob's dropped room.
        Play.Run("wait 5");
        Assert.Equal(new[] { "roomItemDisable: carol VS dave" }, RoomRows());

        Play.Run("call NetworkManagerScript.CreateRoom");
        Assert.True(Play.Shown("createRoomPopup"));
        Play.Run("call NetworkManagerScript.ClosePopup");
        Assert.False(Play.Shown("createRoomPopup"));
        Play.Run("call NetworkManagerScript.CreateRoom", "call NetworkManagerScript.CreateRoomSub");
        Assert.Equal((1, 3, 1), (Host.Scene, ApplicationModel.MODE, ApplicationModel.MODE_1));
        Assert.Contains("alice", Rooms());

        // Leaving the board before anyone joined drops the room; the lobby's back returns to the menu.
        Play.Run("call ButtonManager.BackToMainMenu");
        // Until polls because the room is dropped through the server and not at once.
        Play.Until(() => Host.Scene == 0 && !Rooms().Contains("alice"));
        Play.Run("call TopPanelButtonManagerScript.MoveNetwork", "call NetworkManagerScript.BackToMain");
        Assert.Equal(0, Host.Scene);
    }

    [Fact]
    public void JoiningOpensTheBoardAsSecondElseTheAlert()
    {
        using GameServer.Server server = new GameServer.Server();
        server.Start();
        AliceAndBob();
        Play.Post("createTwelveRoom", "nickname", "bob", "id", "2", "game", "1");
        Play.Run("call TopPanelButtonManagerScript.MoveNetwork", "call RoomItemJoin.joinRoom");
        Assert.Equal((1, 3, 2), (Host.Scene, ApplicationModel.MODE, ApplicationModel.MODE_1));
        // Hex writes the Color32 as RGBA in two hex digits each.
        Assert.Equal("#00FF00FF", Hex(Play.Find("YouKing").GetComponent<Image>().color));

        using Peer bob = new Peer("2");
        Assert.Equal("MID|1|alice", bob.Receive());
        Play.Until(() => Play.Text("otherTurnText") == "bob");
        // bob made the room, so alice does not move first.
        Assert.False(Play.Get<ButtonManager>().GetIsMyTurn());

        Play.Post("createTwelveRoom", "nickname", "carol", "id", "3", "game", "1");
        Play.Run("scene 2");
        Play.Post("removeMysocket", "id", "carol", "gcId", "3", "game", "1");
        // carol's room was dropped after the lobby loaded, so this join fails with the alert.
        Play.Run("call RoomItemJoin.joinRoom");
        Assert.True(Play.Shown("networkAlertPopup"));
        Assert.Equal("Network error!! please restart application.", Play.Text("networkText"));
    }

    static string Hex(Color32 c) { return "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2"); }

    [Fact]
    public void OnlineGameMirrorsMovesAndReportsTheWin()
    {
        using GameServer.Server server = new GameServer.Server();
        server.Start();
        AliceCreatesAndBobJoins();
        using Peer bob = new Peer("2");
        Assert.Equal("MID|1|alice", bob.Receive());
        // As creator, alice moves first.
        Play.Until(() => Play.Text("otherTurnText") == "bob" && Play.Get<ButtonManager>().GetIsMyTurn());

        Play.Run("click YouJa1", "click col22", "wait 2");
        // The first field is False for a board move; a drop from the side panel sends True with
        // -1|-1 as its origin.
        Assert.Equal("MU|False|YouJa1|2|1|1|1", bob.Receive());
        bob.Send("MU|False|YouKing|3|1|2|1");
        // bob's king takes the Ja back, which puts it in leftPanel1.
        Play.Until(() => Play.Find("leftPanel1").transform.childCount == 1 && Play.Get<ButtonManager>().GetIsMyTurn());
        Assert.Equal("col22", Play.Find("OtherKing").transform.parent.name);

        Play.Run("click rightPanel6/YouJa1", "click col23", "wait 2");
        Assert.Equal("MU|True|YouJa1|-1|-1|1|2", bob.Receive());

        bob.Send("Q");
        // bob's Q gives alice the win, and the server records it for both ids.
        Play.Until(() => Play.Text("whoWin") == "alice WIN");
        Assert.Contains("\"win\":\"1\"", Play.Post("getGameCenterUserInfoByID", "id", "1"));
        Assert.Contains("\"lose\":\"1\"", Play.Post("getGameCenterUserInfoByID", "id", "2"));
        Play.Run("call ButtonManager.BackToMainMenu");
        Play.Until(() => Host.Scene == 0);
        // The menu shows the updated record.
        Assert.Equal("1 Games 1 win 0 lose", Play.Text("status"));
    }

    [Fact]
    public void LeavingARunningGameGivesTheOtherTheWin()
    {
        using GameServer.Server server = new GameServer.Server();
        server.Start();
        AliceCreatesAndBobJoins();
        using Peer bob = new Peer("2");
        Assert.Equal("MID|1|alice", bob.Receive());
        Play.Run("call ButtonManager.BackToMainMenu");
        // Leaving a running game sends Q to the other player and drops the room.
        Assert.Equal("Q", bob.Receive());
        Play.Until(() => Host.Scene == 0);
        Assert.DoesNotContain("alice", Rooms());
    }

    [Fact]
    public void BoardNetworkCallsAndTheErrorPopup()
    {
        // No using here, as the server is disposed mid-way to cut it off.
        GameServer.Server server = new GameServer.Server();
        server.Start();
        Play.FreshMenu();
        Play.Run("call TopPanelButtonManagerScript.MoveVS12JangGi", "call NetworkManager2Script.creatRoom zed 77 1");
        Assert.Contains("zed", Rooms());
        Play.Run("call ButtonManager.join bob 7", "call ButtonManager.join carol 8");
        // A second join does not replace the first opponent's name.
        Assert.Equal("bob", Play.Text("otherTurnText"));
        // removeMysocket drops the room of this gcId, which is the one creatRoom was given.
        LoginInfo.gcId = "77";
        Play.Run("call NetworkManager2Script.removeMysocket 0", "wait 0.1");
        Assert.DoesNotContain("zed", Rooms());
        server.Dispose();
        Play.Run("call NetworkManager2Script.getGameCenterUserInfoById");
        // With the server gone, the user-info call fails and shows errorPopup.
        Assert.True(Play.Shown("errorPopup"));
    }
}
