/*
 * Generic wrappers over JsonFx: API clients turn request DTOs into the JSON POST body and parse
 * the server's reply into response DTOs.
 */
using JsonFx.Json;

public class JsonUtil
{
	/// <summary>
	/// JSON変換
	/// </summary>
	public static string GetSerialize<T>(T objectValue) {
		string jsonString = JsonWriter.Serialize (objectValue);
		return jsonString;
	}

	/// <summary>
	/// JSONパース機能
	/// </summary>
	public static T GetDeserialize<T>(string jsonString) {
		T objectValue = JsonReader.Deserialize<T> (jsonString);
		return objectValue;
	}
}
