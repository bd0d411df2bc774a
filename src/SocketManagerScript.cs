using UnityEngine;
using System;
using System.Collections.Generic;

public class SocketManagerScript : MonoBehaviour {
    public const int PORT = 8081;
    public static JangGiClient client1;
    public static JangGiClient jangGiClientThread;
    public static readonly Queue<Action> _executionQueue = new Queue<Action>();

    public void StartJangGiClientJoin(string roomId) { }
}

public class JangGiClient {
    public void sendMessage(string line) { }
    public void setButtonManager(ButtonManager bm) { }
    public void stopClient() { }
}
