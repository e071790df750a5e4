// Stand-in for JsonFx (JsonFx.Json.JsonReader / JsonWriter), which no package registry serves:
// hands on to Newtonsoft.Json (public fields; initialisers kept for absent keys; unknown keys
// ignored; a JSON number read into a string field; strings are never turned into dates).
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value);
		}
	}

	public class JsonReader
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

		public static T Deserialize<T>(string value)
		{
			if (value == null) return default(T);
			return JsonConvert.DeserializeObject<T>(value, settings);
		}
	}
}
