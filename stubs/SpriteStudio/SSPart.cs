// Stand-in for SpriteStudio's SSPart: one named part (bone) node of a sprite, a child object of its SSController.
using UnityEngine;

namespace SpriteStudioForUnity
{
	public class SSPart : MonoBehaviour
	{
		Transform _cachedTransform;
		public Transform cachedTransform { get { if (_cachedTransform == null) _cachedTransform = transform; return _cachedTransform; } }
		public GameObject cachedGameObject { get { return gameObject; } }
	}
}
