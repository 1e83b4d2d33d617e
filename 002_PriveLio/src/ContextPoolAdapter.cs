/*
 * The pool of every saved context (the records of the Data objects, added when the data loads).
 * LoadAllContext and SaveAllContext move all of them through JsonFileSystem.Instance at once, so
 * the cloud save can copy them between the device and the cloud.
 */
using System.Collections.Generic;

public interface IContext
{
	void LoadContext();
	void SaveContext();
}

public static class ContextPoolAdapter
{
	static List<IContext> pool = new List<IContext>();

	public static void Add(IContext context)
	{
		pool.Add(context);
	}

	public static void LoadAllContext()
	{
		foreach (IContext context in pool)
			context.LoadContext();
	}

	public static void SaveAllContext()
	{
		foreach (IContext context in pool)
			context.SaveContext();
	}
}
