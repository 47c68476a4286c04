// Stand-in for PUN's Photon namespace (its MonoBehaviour, empty), so that scripts that say `using Photon;` build: nothing of PUN is used by the game.
namespace Photon { public class MonoBehaviour : UnityEngine.MonoBehaviour { } }
