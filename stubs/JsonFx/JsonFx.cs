// Stand-in for JsonFx.Json (JsonReader/JsonWriter): public fields and read-write properties, enums by name, handed on to Newtonsoft.Json.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		/// <summary>Reads JSON text into a new T; empty text gives default(T).</summary>
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrWhiteSpace(value)) return default(T);
			return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Settings);
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
		}
	}

	/// <summary>JsonFx's member rules: a property takes part only when it can be read and set (read-only ones only on anonymous types).</summary>
	class JsonFxResolver : DefaultContractResolver
	{
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			PropertyInfo info = member as PropertyInfo;
			if (info != null)
			{
				bool settable = info.GetSetMethod(true) != null;
				bool anonymous = info.DeclaringType.IsDefined(typeof(CompilerGeneratedAttribute), false);
				property.Writable = settable;
				if (!settable && !anonymous) property.Ignored = true;
			}
			return property;
		}
	}

	static class JsonFxSettings
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new JsonFxResolver(),
			Converters = { new StringEnumConverter() },
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			DateParseHandling = DateParseHandling.None,
		};
	}
}
