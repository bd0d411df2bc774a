// Stand-in of the game's server: the socket relay for online Twelve Janggi, on port
// SocketManagerScript.PORT (8081). A line a message, fields split by '|'.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public partial class Server
    {
        public const int RelayPort = 8081;
        readonly TcpListener relay = new TcpListener(IPAddress.Any, RelayPort);
        readonly List<Player> players = new List<Player>();

        /// <summary>A connection; once it has sent MID, the id it plays as and the room that id is in.</summary>
        class Player
        {
            public TcpClient client;
            public StreamWriter writer;
            public string gcId, roomId;
            public void Send(string line) { lock (writer) writer.WriteLine(line); }
        }

        void StartRelay()
        {
            relay.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = relay.AcceptTcpClient();
                        new Thread(() => Connection(client)) { IsBackground = true }.Start();
                    }
                }
                catch (System.Exception) { } // stopped
            }) { IsBackground = true }.Start();
        }

        void StopRelay()
        {
            relay.Stop();
            lock (accounts) foreach (Player p in players) p.client.Close();
        }

        /// <summary>Reads a connection's lines; BYE or a closed connection drops that player's rooms.</summary>
        void Connection(TcpClient client)
        {
            Player me = new Player { client = client };
            try
            {
                me.writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                lock (accounts) players.Add(me);
                StreamReader reader = new StreamReader(client.GetStream());
                string line;
                while ((line = reader.ReadLine()) != null && line != "BYE") Relay(me, line.Split('|'));
            }
            catch (System.Exception) { } // the connection closed
            lock (accounts)
            {
                players.Remove(me);
                if (me.gcId != null) DropRooms(me.gcId);
            }
            client.Close();
        }

        /// <summary>MID binds the connection to its room and, once both players are bound, introduces them; MU and Q go to the other player.</summary>
        void Relay(Player me, string[] fields)
        {
            lock (accounts)
            {
                if (fields[0] == "MID")
                {
                    me.gcId = fields[1];
                    Room room = rooms.FirstOrDefault(r => r.player1 == me.gcId || r.player2 == me.gcId);
                    me.roomId = room?.roomId;
                    Player other = Other(me);
                    if (room == null || other == null) return;
                    bool first = room.player1 == me.gcId;
                    me.Send("MID|" + other.gcId + "|" + (first ? room.nickname2 : room.nickname1));
                    other.Send("MID|" + me.gcId + "|" + (first ? room.nickname1 : room.nickname2));
                }
                else if (fields[0] == "MU" || fields[0] == "Q")
                {
                    Other(me)?.Send(string.Join("|", fields));
                }
            }
        }

        Player Other(Player me)
        {
            return me.roomId == null ? null : players.FirstOrDefault(p => p != me && p.roomId == me.roomId && p.gcId != me.gcId);
        }
    }
}
