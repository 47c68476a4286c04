// Stand-in for what Unity's Object.Instantiate does: clones a GameObject hierarchy with its components' field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		/// <summary>Clones original; a GameObject or component brings its whole GameObject, placed under parent (else at the original's world place).</summary>
		internal static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.CloneObject();
				copy.isDestroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CreateObjects(source, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			Transform t = root.transform, s = source.transform;
			t.localScale = s.localScale;
			if (parent != null)
			{
				t.SetParent(parent, false);
				t.localPosition = s.localPosition;
				t.localRotation = s.localRotation;
			}
			else
			{
				t.position = s.position;
				t.rotation = s.rotation;
			}
			foreach (Object o in map.Values)
				if (o is MonoBehaviour mb) EngineLoop.Register(mb);
			if (source.activeSelf) root.SetActive(true);
			return map[original];
		}

		/// <summary>Makes the GameObjects and (not yet awake) components of the hierarchy; the root stays inactive until the fields are in.</summary>
		static GameObject CreateObjects(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.SetActive(false);
			map[source] = go;
			map[source.transform] = go.transform;
			go.layer = source.layer;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.isDestroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CreateObjects(child.gameObject, map);
				childCopy.transform.SetParent(go.transform, false);
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
				childCopy.transform.localScale = child.localScale;
				if (child.gameObject.activeSelf) childCopy.SetActive(true);
			}
			return go;
		}

		/// <summary>
		/// Copies what Unity's serializer would: for a game script its serialized fields (public or [SerializeField]), for a stand-in
		/// of an engine or product component all its fields. Arrays, lists and [Serializable] classes are copied; references to objects
		/// inside the cloned hierarchy point to their clones.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool standIn = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || (!standIn && !Serialized(f))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
				}
			}
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
		}

		static bool Serialized(FieldInfo f) { return !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)); }

		const int MaxDepth = 7;

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (depth >= MaxDepth) return value;
			Type type = value.GetType();
			if (value is Array array && array.Rank == 1)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
				&& !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(type, true);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}
	}
}
