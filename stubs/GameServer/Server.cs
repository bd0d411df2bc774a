// Stand-in of the game's server, which cannot be had: the HTTP endpoints the game calls under /aa/
// on port 8080, kept in memory and computed from what they are sent. Start it with
// `dotnet run --project stubs/GameServer [VERSION]`; VERSION is the newest client version (4).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class Account
    {
        public string id, sp, spId, nickName, unregister = "no";
        public int win, lose;
        public int points { get { return win * 10; } }
        public int lev { get { return Math.Min(points / 100 + 1, 20); } }
    }

    public class Room
    {
        public string roomId, player1, nickname1, player2 = "", nickname2 = "";
    }

    public partial class Server : IDisposable
    {
        public const int HttpPort = 8080;
        readonly HttpListener listener = new HttpListener();
        readonly int version;
        readonly List<Account> accounts = new List<Account>();
        readonly List<Room> rooms = new List<Room>();
        int nextId;

        public Server(int version = 4) { this.version = version; }

        public static void Main(string[] args)
        {
            using Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 4);
            server.Start();
            Console.WriteLine("game server stand-in: http port " + HttpPort + ", relay port " + RelayPort);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Prefixes.Add("http://*:" + HttpPort + "/aa/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            StartRelay();
        }

        public void Dispose()
        {
            listener.Close();
            StopRelay();
        }

        void Serve()
        {
            while (true)
            {
                try { Reply(listener.GetContext()); }
                catch (Exception) { if (!listener.IsListening) return; }
            }
        }

        void Reply(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string endpoint = Path.GetFileNameWithoutExtension(context.Request.Url.AbsolutePath);
            object reply;
            lock (accounts) reply = Answer(endpoint, HttpUtility.ParseQueryString(body));
            byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
            context.Response.StatusCode = reply == null ? 404 : 200;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static Dictionary<string, object> Result(bool ok) { return new Dictionary<string, object> { ["result"] = ok ? "s" : "f" }; }

        Dictionary<string, object> Answer(string endpoint, NameValueCollection form)
        {
            Account account;
            switch (endpoint)
            {
                case "selectNickNameAva":
                    return Result(!accounts.Any(a => a.nickName == form["nickname"]));
                case "signUpGameCenter":
                    account = Find(form["sp"], form["spId"]);
                    if (account == null)
                        accounts.Add(account = new Account { id = (++nextId).ToString(), sp = form["sp"], spId = form["spId"], nickName = form["nickName"] });
                    return Profile(account, false);
                case "unregisterGameCenter":
                case "unregisterGameCenterCancel":
                    account = Find(form["sp"], form["spId"]);
                    if (account != null) account.unregister = endpoint == "unregisterGameCenter" ? "yes" : "no";
                    return Result(account != null);
                case "topRankList":
                    return new Dictionary<string, object>
                    {
                        ["result"] = "s",
                        ["rankList"] = Ranked().Select(a => new Dictionary<string, string> { ["nickname"] = a.nickName, ["win"] = a.win.ToString(), ["lev"] = a.lev.ToString() }).ToList()
                    };
                case "getNotice":
                    if (!int.TryParse(form["version"], out int clientVersion) || clientVersion >= version) return Result(false);
                    Dictionary<string, object> notice = Result(true);
                    notice["notice"] = new Dictionary<string, string>
                    {
                        ["msg"] = form["lang"] == "KR" ? "새 버전 " + version + "이 나왔습니다. 업데이트 해주세요." : "Version " + version + " is out. Please update."
                    };
                    return notice;
                case "createTwelveRoom":
                    Room room = new Room { roomId = (++nextId).ToString(), player1 = form["id"], nickname1 = form["nickname"] };
                    rooms.Add(room);
                    Dictionary<string, object> created = Result(true);
                    created["roomId"] = room.roomId;
                    return created;
                case "getTwelveRoomList":
                    Dictionary<string, object> list = Result(true);
                    list["player1List"] = rooms.Select(r => r.nickname1).ToList();
                    list["player2List"] = rooms.Select(r => r.nickname2).ToList();
                    list["roomList"] = rooms.Select(r => r.roomId).ToList();
                    return list;
                case "joinTwelveRoom":
                    Room free = rooms.FirstOrDefault(r => r.roomId == form["roomId"] && r.player2 == "");
                    if (free != null) { free.player2 = form["id"]; free.nickname2 = form["nickname"]; }
                    return Result(free != null);
                case "YouWinCall":
                    Account winner = ById(form["id"]), loser = ById(form["otherId"]);
                    if (winner != null) winner.win++;
                    if (loser != null) loser.lose++;
                    return Result(winner != null);
                case "removeMysocket":
                    DropRooms(form["gcId"]);
                    return Result(true);
                case "getGameCenterUserInfoByID":
                    account = ById(form["id"]);
                    return account == null ? Result(false) : Profile(account, true);
            }
            return null;
        }

        Account Find(string sp, string spId) { return accounts.FirstOrDefault(a => a.sp == sp && a.spId == spId); }
        Account ById(string id) { return accounts.FirstOrDefault(a => a.id == id); }
        IEnumerable<Account> Ranked() { return accounts.OrderByDescending(a => a.win); }

        void DropRooms(string gcId)
        {
            lock (accounts) rooms.RemoveAll(r => r.player1 == gcId || r.player2 == gcId);
        }

        Dictionary<string, object> Profile(Account a, bool withRecord)
        {
            Dictionary<string, object> p = Result(true);
            p["id"] = a.id;
            p["nickName"] = a.nickName;
            p["myPoint"] = a.points.ToString();
            p["lev"] = a.lev.ToString();
            p["minLev"] = ((a.lev - 1) * 100).ToString();
            p["maxLev"] = (a.lev * 100).ToString();
            p["unregister"] = a.unregister;
            if (!withRecord) return p;
            p["rank"] = (Ranked().ToList().IndexOf(a) + 1).ToString();
            p["total"] = (a.win + a.lose).ToString();
            p["win"] = a.win.ToString();
            p["lose"] = a.lose.ToString();
            p["12jangGi"] = new Dictionary<string, string> { ["gameCnt"] = (a.win + a.lose).ToString(), ["win"] = a.win.ToString(), ["lose"] = a.lose.ToString() };
            return p;
        }
    }
}
