// Stand-in for what Unity's serializer does when it creates an object: serialized arrays, lists and [Serializable] class fields are never null.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serializer
	{
		/// <summary>
		/// Nested serializable classes are filled in only seven levels deep here, while Unity's
		/// serializer goes down to a depth limit of ten.
		/// </summary>
		const int MaxDepth = 7;

		internal static void InitializeFields(object target) { InitializeFields(target, 0); }

		static void InitializeFields(object target, int depth)
		{
			if (depth >= MaxDepth) return;
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (f.GetValue(target) != null) continue;
					object value = Create(f.FieldType);
					if (value == null) continue;
					f.SetValue(target, value);
					if (!(value is System.Collections.IEnumerable)) InitializeFields(value, depth + 1);
				}
			}
		}

		static object Create(Type type)
		{
			if (type.IsArray && type.GetArrayRank() == 1) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
				&& !typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
				&& !type.ContainsGenericParameters)
				return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			return null;
		}
	}

	public sealed class SerializeField : Attribute { }

	public sealed class HideInInspector : Attribute { }
}
