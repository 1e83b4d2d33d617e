/*
 * A world of the map: its levels (all of them, in play order) and the episodes that divide them.
 * Index, stars and level count are computed; Root.Initialize sets the index.
 */
namespace Data
{
	public class Theme : RecordContext<ThemeRecord>
	{
		public string key;
		public string id;
		public string name;
		public Level[] levels;
		public Episode[] episodes;

		internal int index;

		// Position in Root.themes.
		public int Index { get { return index; } }

		public int LevelCount { get { return levels == null ? 0 : levels.Length; } }

		public int StarCount
		{
			get
			{
				int stars = 0;
				for (int i = 0; i < LevelCount; ++i)
					stars += levels[i].record.Grade;
				return stars;
			}
		}
	}
}
