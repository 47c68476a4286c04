// Stand-in for Unity's UnityEngine.Camera: draw order, projection settings, and screen-to-world conversion.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;

		/// <summary>The first enabled camera on an active GameObject (no tags here, so no "MainCamera" tag is asked for).</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled) return c;
				return null;
			}
		}

		/// <summary>A screen point (pixels, z = distance in front of the camera) in world space.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float unitsPerPixel = halfHeight / (Screen.height * 0.5f);
			Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * unitsPerPixel, (position.y - Screen.height * 0.5f) * unitsPerPixel, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}
