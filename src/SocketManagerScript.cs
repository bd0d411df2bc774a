using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Lobby side of online Twelve Janggi. The connection to the game server's relay is static, so it
/// outlives the scene load into the board, where ButtonManager runs the queued messages.
/// </summary>
public class SocketManagerScript : MonoBehaviour {
    public const int PORT = 8081;

    public static JangGiClient client1;
    public static JangGiClient jangGiClientThread;
    // Filled by the client's reader thread; ButtonManager.Update runs it on the main thread.
    public static readonly Queue<Action> _executionQueue = new Queue<Action>();

    public NetworkManagerScript networkManager;

    public void StartJangGiClientJoin(string roomId)
    {
        networkManager.JoinRoom(roomId);
    }
}

/// <summary>
/// Client of the relay: one line a message, fields split by '|'. Sent: MID|gcId, MU|fromPrison|name|
/// fromR|fromC|toR|toC, Q, BYE. Received: MID|otherId|otherNickname, MU|..., Q.
/// </summary>
public class JangGiClient {
    private TcpClient client;
    private StreamWriter writer;
    private ButtonManager buttonManager;

    public JangGiClient(string host, int port)
    {
        client = new TcpClient(host, port);
        writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        StreamReader reader = new StreamReader(client.GetStream());
        Thread thread = new Thread(() => Read(reader));
        thread.IsBackground = true;
        thread.Start();
    }

    private void Read(StreamReader reader)
    {
        try
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string message = line;
                lock (SocketManagerScript._executionQueue)
                {
                    SocketManagerScript._executionQueue.Enqueue(() => Handle(message));
                }
            }
        }
        catch (Exception) { } // the connection closed
    }

    private void Handle(string message)
    {
        string[] fields = message.Split('|');
        if (fields[0] == "MID")
        {
            buttonManager.joinNickName1(fields[2]);
            buttonManager.SetOthersId(fields[1]);
            if (ApplicationModel.MODE_1 == 1)
                buttonManager.SetFirst();
            else
                buttonManager.SetSecond();
        }
        else if (fields[0] == "MU")
        {
            buttonManager.name11(bool.Parse(fields[1]), fields[2], int.Parse(fields[3]), int.Parse(fields[4]), int.Parse(fields[5]), int.Parse(fields[6]));
        }
        else if (fields[0] == "Q" && !buttonManager.GetGameOverBool())
        {
            buttonManager.whoWinRPC(true, LoginInfo.nickname);
        }
    }

    public void sendMessage(string line)
    {
        writer.WriteLine(line);
    }

    public void setButtonManager(ButtonManager bm)
    {
        buttonManager = bm;
        bm.SendMyId();
    }

    public void stopClient()
    {
        client.Close();
    }
}
