/*
 * How one kind of blocker spawns during a level (Level.blockerInfos, one per BLOCKER_TYPE).
 */
namespace Data
{
	public class ImpressionInfo
	{
		public bool enable;
		public int interval;
		public int minCount;
		public int maxCount;
		public int spawnCount;
	}
}
