// Stand-in for TinyJSON's JSON.Dump: writes an object's public fields (enums by name) as JSON, through Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace TinyJSON
{
	public static class JSON
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsOnlyResolver(),
			Converters = { new StringEnumConverter() },
		};

		public static string Dump(object data)
		{
			return JsonConvert.SerializeObject(data, settings);
		}

		/// <summary>TinyJSON encodes public instance fields; properties are left out.</summary>
		class FieldsOnlyResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(System.Type objectType)
			{
				return base.GetSerializableMembers(objectType).Where(m => m is FieldInfo).ToList();
			}
		}
	}
}
