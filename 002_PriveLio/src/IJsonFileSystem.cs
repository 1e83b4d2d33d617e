/*
 * Where JSON contexts (saved records, under a key) and text data (under a path) are kept.
 * ResourceFileSystem is the device's store; PlaytomicFileSystem the cloud's.
 */
public interface IJsonFileSystem
{
	string LoadContext(string key);
	void SaveContext(string key, string json);
	string Read(string path);
	void Write(string path, string content);
}
