// Stand-in for JsonFx's JsonWriter and JsonReader: hands on to Newtonsoft.Json (public fields and properties, dictionaries).
using Newtonsoft.Json;

namespace JsonFx.Json {
	static class JsonFxSettings {
		// Replace: a constructor that fills a list must not have the saved items appended to it.
		// JsonFx writes non-ASCII characters as \uXXXX escapes (the save files are ASCII).
		public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			StringEscapeHandling = StringEscapeHandling.EscapeNonAscii
		};
	}

	public class JsonWriter {
		public static string Serialize(object value) {
			return JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
		}
	}

	public class JsonReader {
		public static T Deserialize<T>(string value) {
			return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Settings);
		}
	}
}
