// Stand-in for the waypoint asset SWS: its three components, with the one member that the game's
// scripts set. The paths' waypoints and the walking along them are not part of it.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour { }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
    }

    public class navMove : MonoBehaviour
    {
        public PathManager pathContainer;
    }
}
