/*
 * Base of the Data objects that keep a saved record (GameData, Theme, Episode, Level). The record
 * is a JSON context stored under the object's key through JsonFileSystem.Instance; Root.Initialize
 * registers each object with ContextPoolAdapter and reads its record, so the cloud save can load
 * and save every record at once. `record` is get-only: JsonFx writes public fields and get+set
 * properties only, so it never enters a level file.
 */
using JsonFx.Json;

namespace Data
{
	public abstract class RecordContext<T> : IContext where T : class, new()
	{
		string contextKey;
		// A fresh record until Register reads the saved one (a level read from a file has none).
		T _record = new T();

		public T record { get { return _record; } }

		internal void Register(string key)
		{
			contextKey = key;
			ContextPoolAdapter.Add(this);
			LoadContext();
		}

		// A key never saved reads as a fresh record.
		public void LoadContext()
		{
			string json = JsonFileSystem.Instance.LoadContext(contextKey);
			_record = json == null ? new T() : JsonReader.Deserialize<T>(json);
		}

		// An object never registered (a level read from a file) has nowhere to save.
		public void SaveContext()
		{
			if (contextKey == null) return;
			JsonFileSystem.Instance.SaveContext(contextKey, JsonWriter.Serialize(_record));
		}
	}
}
