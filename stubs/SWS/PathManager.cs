// Stand-in for Simple Waypoint System's SWS namespace (its PathManager, empty), so that scripts that say `using SWS;` build: none of its paths is used by the game.
namespace SWS { public class PathManager : UnityEngine.MonoBehaviour { } }
