/*
 * The whole level data: the game-wide record and the themes. One Root is loaded (DataContainer)
 * and Initialize, called once at start, links it up: theme indices, each episode's slice of its
 * theme's levels, level numbers and the level before each one, the records read from the saved
 * contexts, the themes opened so far and the current theme.
 */
using System.Collections.Generic;

namespace Data
{
	public class Root
	{
		public GameData gameData;
		public Theme[] themes;

		public static Root Data { get { return DataContainer<Root>.Data; } }

		public Theme currentTheme { get; set; }

		public int TotalStarCount
		{
			get
			{
				int stars = 0;
				foreach (Theme theme in themes)
					stars += theme.StarCount;
				return stars;
			}
		}

		public void Initialize()
		{
			if (gameData == null)
				gameData = new GameData { key = "GameData" };
			gameData.Register(gameData.key);

			Level previous = null;
			for (int t = 0; t < themes.Length; ++t)
			{
				Theme theme = themes[t];
				theme.index = t;
				theme.Register(theme.key);
				for (int i = 0; i < theme.levels.Length; ++i)
				{
					Level level = theme.levels[i];
					level.Index = i;
					level.globalIndex = previous == null ? 1 : previous.globalIndex + 1;
					level.previous = previous;
					level.Register(level.key);
					previous = level;
				}

				int first = 0;
				foreach (Episode episode in theme.episodes)
				{
					int count = int.Parse(episode.count);
					episode._levels = new List<Level>(theme.levels).GetRange(first, count);
					episode.Register(episode.key);
					first += count;
				}

				// A theme opens with its first level: the first theme at once, a later one when the
				// last level of the theme before it is cleared.
				if (theme.levels.Length > 0 && theme.levels[0].Opened)
					theme.record.IsOpened = true;
				if (theme.record.IsOpened)
					currentTheme = theme;
			}
		}

		// The episode of the theme that holds the level.
		public Episode GetEpisode(Theme theme, Level lv)
		{
			foreach (Episode episode in theme.episodes)
				if (episode.levels.Contains(lv))
					return episode;
			return null;
		}
	}
}
