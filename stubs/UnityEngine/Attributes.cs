// Stand-in for Unity's script attributes (RequireComponent, Range, ContextMenu: they keep their arguments) and the UnityEngine.Serialization namespace.
using System;

namespace UnityEngine
{
	/// <summary>AddComponent first adds the components named here when the GameObject lacks them.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		/// <summary>
		/// Takes one type here; Unity also takes two or three.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}
}

namespace UnityEngine.Serialization { public class FormerlySerializedAsAttribute : Attribute { } }
