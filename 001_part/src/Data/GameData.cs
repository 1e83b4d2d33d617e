/*
 * Game-wide progress: unlocked items, counters and flags, all in its record.
 */
namespace Data
{
	public class GameData : RecordContext<GameRecord>
	{
		public string key;
	}
}
