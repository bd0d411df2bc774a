// Stand-in of the game's server: the socket relay for online Twelve Janggi (comes with online play).
namespace GameServer
{
    public partial class Server
    {
        public const int RelayPort = 8081;
        void StartRelay() { }
        void StopRelay() { }
    }
}
