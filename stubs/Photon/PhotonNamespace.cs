// Stand-in for PUN's Photon namespace: its base behaviour, so that scripts that say `using Photon;` build.
namespace Photon
{
	// PUN's Photon.MonoBehaviour: a MonoBehaviour for networked scripts; nothing of PUN's networking is used by the game.
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
	}
}
