// Stand-in for Unity's UnityEngine.JsonUtility: hands on to Newtonsoft.Json with Unity's rule (public fields and [SerializeField] fields, no properties).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver(), ObjectCreationHandling = ObjectCreationHandling.Replace };

		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			return JsonConvert.SerializeObject(obj, Formatting.None, settings);
		}

		/// <summary>A new object from the JSON; serialized lists, arrays and [Serializable] fields that it leaves out are empty, not null.</summary>
		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrEmpty(json)) return default(T);
			T result = JsonConvert.DeserializeObject<T>(json, settings);
			if (result != null && !typeof(T).IsValueType) Serializer.InitializeFields(result);
			return result;
		}

		/// <summary>Overwrites the object's fields named in the JSON (lists and arrays are replaced); the others keep their values.</summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonConvert.PopulateObject(json, objectToOverwrite, settings);
			Serializer.InitializeFields(objectToOverwrite);
		}

		/// <summary>Serializes the fields Unity serializes: public ones and [SerializeField] ones, never properties.</summary>
		sealed class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) members.Add(f);
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}
		}
	}
}
