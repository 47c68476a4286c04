// Stand-in for Unity's UnityEngine.Collider, BoxCollider and Rigidbody: the shape and settings set on them (no physics simulation runs).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
	}
}
