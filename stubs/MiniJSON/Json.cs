// Stand-in for MiniJSON's Json: text to Dictionary<string,object>/List<object>/long/double/string/bool and back, through Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Parses JSON text; whole numbers come back as long, others as double; text that cannot be parsed gives null.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
				return ToPlain(JToken.ReadFrom(reader));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToPlain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					Dictionary<string, object> table = new Dictionary<string, object>();
					foreach (JProperty p in ((JObject)token).Properties()) table[p.Name] = ToPlain(p.Value);
					return table;
				case JTokenType.Array:
					List<object> list = new List<object>();
					foreach (JToken item in (JArray)token) list.Add(ToPlain(item));
					return list;
				case JTokenType.Integer:
					object n = ((JValue)token).Value;
					return n is long ? n : (object)double.Parse(token.ToString(), CultureInfo.InvariantCulture);
				case JTokenType.Float: return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
				case JTokenType.Boolean: return (bool)token;
				case JTokenType.Null: return null;
				default: return token.ToString();
			}
		}

		/// <summary>Writes dictionaries, lists, strings, numbers, bools and null as JSON; anything else as its ToString() text.</summary>
		public static string Serialize(object obj)
		{
			StringWriter text = new StringWriter();
			using (JsonTextWriter writer = new JsonTextWriter(text)) Write(writer, obj);
			return text.ToString();
		}

		static void Write(JsonWriter writer, object value)
		{
			if (value == null) writer.WriteNull();
			else if (value is string || value is char) writer.WriteValue(value.ToString());
			else if (value is bool) writer.WriteValue((bool)value);
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry e in (IDictionary)value)
				{
					writer.WritePropertyName(e.Key.ToString());
					Write(writer, e.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IList)
			{
				writer.WriteStartArray();
				foreach (object item in (IList)value) Write(writer, item);
				writer.WriteEndArray();
			}
			else if (value is float) writer.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture));
			else if (value is double || value is decimal) writer.WriteRawValue(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
			else if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort || value is ulong)
				writer.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
			else writer.WriteValue(value.ToString());
		}
	}
}
