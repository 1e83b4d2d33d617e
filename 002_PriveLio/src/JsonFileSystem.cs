/*
 * The file system every context loads from and saves to. The cloud save swaps in its own for a
 * moment and then sets a ResourceFileSystem back.
 */
public static class JsonFileSystem
{
	static IJsonFileSystem instance = new ResourceFileSystem();

	public static IJsonFileSystem Instance
	{
		get { return instance; }
	}

	public static void SetFileSystem(IJsonFileSystem fileSystem)
	{
		instance = fileSystem;
	}
}
