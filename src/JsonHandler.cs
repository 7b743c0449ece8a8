using JsonFx.Json;

/// <summary>
/// The single instance is created on first access, with no locking.
/// </summary>
public class JsonHandler
{
	//======================================================================
	//  変数(static)
	//======================================================================
	static JsonHandler instance;

	private JsonHandler ()
	{
	}
	
	public static JsonHandler Instance {
		get{
			if (instance == null)
				instance = new JsonHandler ();
			return instance;
		}
	}

	// ---------------------------------------------------------------------
	/// <summary>
	/// Serializes the specified data. JsonFx JSONに変換する
	/// </summary>
	/// <returns>JSON文字列</returns>
	/// <param name="data">Data.</param>
	// ---------------------------------------------------------------------
	public string Serialize<T> (T data) where T : class
	{
		// Thin wrapper over JsonFx. The type argument must be a class.
		return JsonWriter.Serialize (data);
	}
	
	// ---------------------------------------------------------------------
	/// <summary>
	/// Deserializes the specified json. JsonFx JSONを引数指定クラスに変換する
	/// </summary>
	/// <returns>変換されたデータ</returns>
	/// <param name="json">Json.</param>
	// ---------------------------------------------------------------------
	public T Deserialize<T> (string json) where T : class
	{
		// JsonFx fills a new T from the JSON.
		return JsonReader.Deserialize<T> (json);
	}
}
