// Stand-in for the KBEngine client plugin (the game server and its client plugin are not here):
// the types the project names, with nothing to connect to.
using UnityEngine;

public class KBEMain : MonoBehaviour
{
}

namespace KBEngine
{
    public class NetworkInterface
    {
        public delegate void ConnectCallback(string ip, int port, bool success, object userData);
    }
}
