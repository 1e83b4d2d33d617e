/*
 * A run of consecutive levels of a theme: `count` (a number, kept as text) says how many, and the
 * theme's episodes take its levels in order. Root.Initialize fills `levels` from the theme.
 */
using System.Collections.Generic;

namespace Data
{
	public class Episode : RecordContext<EpisodeRecord>
	{
		public string key;
		public int Index;
		public string count;
		public int requireStarCount;
		public int rewardCoin;

		internal List<Level> _levels;

		public List<Level> levels { get { return _levels; } }
	}
}
