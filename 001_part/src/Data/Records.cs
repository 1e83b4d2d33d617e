/*
 * The saved progress of the Data objects: each record is kept as a JSON context under its owner's
 * key (see RecordContext) and read back when the data loads. Plain public fields, written and read
 * by name, so a field added later reads back as its default from an older save.
 */
namespace Data
{
	public class GameRecord
	{
		public bool HammerUnlocked;
		public bool HoneyBrushUnlocked;
		public bool HoneyStickUnlocked;
		public bool MagicWandUnlocked;
		public bool ChangeLollipopUnlocked;
		public bool MysticPowderUnlocked;
		public bool RainbowUnlocked;
		public bool BombLollipopUnlocked;
		public bool ExtraMoveUnlocked;
		public bool Rated;
		public int BestCombo;
		public int RainbowLollipopCount;
		public int BombLollipopCount;
		public int ADFreeDailyExposeCount;
		public int ADFreeTotalExposeCount;
	}

	public class ThemeRecord
	{
		public bool IsOpened;
		public bool GainedRewardHalfStarCount;
		public bool GainedRewardFullStarCount;
	}

	public class EpisodeRecord
	{
		public bool GainedReward;
	}

	public class LevelRecord
	{
		public bool Cleared;
		// Stars 0..3.
		public int Grade;
		// Fails in a row since the last clear; the colour weights get easier with it.
		public int StraightFailCount;
	}
}
