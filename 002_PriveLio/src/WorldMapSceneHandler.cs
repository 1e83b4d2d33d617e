/*
 * The world map, the game scene of "MainScene": a WorldMapTheme per theme of the data, stacked
 * upward, with a level ball ("Level" from the pool) on each level position, and the world overlay
 * over it. The map camera starts at the last opened level and scrolls to a theme or back to that
 * level. A tapped ball opens LevelReadyPopup; Play changes to the play scene with the level. Back
 * from play the map shows what the records imply: the clear's coins flying to the overlay, the
 * reward of an episode just finished, then HavingFun and ADFree where their gates allow, and the
 * ready popup of the level the play scene asked for (next or replay).
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using Holoville.HOTween;
using PriveLio;
using UnityEngine;

public class WorldMapSceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{
	// The map is scrolling: the overlay's buttons and the balls wait.
	public static bool isMove;
	// Global number of the last opened level.
	public static int lastLevel;

	List<WorldMapTheme> themes = new List<WorldMapTheme>();
	Dictionary<Level, LevelItem> items = new Dictionary<Level, LevelItem>();
	float mapTop;

	public void DoDataExchange()
	{
	}

	public void OnEnterScene(object param)
	{
		isMove = false;
		BuildMap();
		Scene.ShowOverlay("WorldOverlay", null);
		MoveTo(LevelY(lastLevel), false);
		ShowAfterGame();

		Level ready = param as Level;
		if (ready != null)
			Scene.QueuePopup("LevelReadyPopup", ready, result => OnReady(ready, result));
	}

	public void OnLeaveScene()
	{
		Scene.CloseOverlay("WorldOverlay");
	}

	#region Map
	void BuildMap()
	{
		Root root = DataContainer<Root>.Data;
		float y = 0f;

		for (int t = 0; t < root.themes.Length; ++t)
		{
			Theme theme = root.themes[t];
			WorldMapTheme map = BMPool.GetItem<WorldMapTheme>("WorldMapTheme", transform);
			map.themeIndex = t;
			map.transform.localPosition = new Vector3(0f, y, 0f);
			map.Init();
			map.SetFire(theme.episodes[theme.episodes.Length - 1].record.GainedReward);
			themes.Add(map);

			for (int i = 0; i < theme.levels.Length; ++i)
			{
				Level level = theme.levels[i];
				LevelItem item = BMPool.GetItem<LevelItem>("Level", map.transform);
				item.transform.localPosition = map.levelPositions[i];
				item.UpdateItem(theme, level);
				item.name = "Level" + level.ViewIndex;
				items[level] = item;

				if (level.Opened)
					lastLevel = level.GlobalIndex;
			}
			y += map.top.transform.localPosition.y;
		}
		mapTop = y;
	}

	float LevelY(int globalIndex)
	{
		foreach (LevelItem item in items.Values)
			if (item.level.GlobalIndex == globalIndex)
				return item.transform.position.y;
		return 0f;
	}

	/// <summary>
	/// The map camera to that height, kept on the map; animated moves mark the map moving.
	/// </summary>
	void MoveTo(float y, bool animate)
	{
		Transform cam = Scene.SceneCamera.transform;
		Vector3 to = new Vector3(cam.localPosition.x, Mathf.Clamp(y, 0f, mapTop), cam.localPosition.z);
		HOTween.Kill(cam);

		if (!animate)
		{
			cam.localPosition = to;
			return;
		}
		isMove = true;
		HOTween.To(cam, 0.5f, new TweenParms().Prop("localPosition", to).Ease(EaseType.EaseOutQuad).OnComplete(() => isMove = false));
	}

	/// <summary>
	/// The map moves the next frame: the badge that sends this closes the milestone panel right
	/// after, which a moving map would hold back.
	/// </summary>
	void GoToTheme(int themeIndex)
	{
		DataContainer<Root>.Data.currentTheme = DataContainer<Root>.Data.themes[themeIndex];
		StartCoroutine(CoMoveTo(themes[themeIndex].transform.position.y));
	}

	IEnumerator CoMoveTo(float y)
	{
		yield return null;
		MoveTo(y, true);
	}

	void GoToLastLevel()
	{
		MoveTo(LevelY(lastLevel), true);
	}
	#endregion

	#region Levels
	void OnClickLevel(object[] param)
	{
		// A popup's curtain covers the map.
		if (isMove || Scene.IsPopupOpen())
			return;

		BMSoundHelper.Play("button_click");
		Level level = (Level)param[2];
		DataContainer<Root>.Data.currentTheme = (Theme)param[1];
		Scene.ShowPopup("LevelReadyPopup", level, result => OnReady(level, result));
	}

	void OnReady(Level level, object result)
	{
		if ((READY_RESULT)result == READY_RESULT.PLAY)
			Scene.ChangeUnityScene("PlayScene", "PlayScene", level, "Loading");
	}

	/// <summary>
	/// After a played level: its coins fly to the overlay, a finished episode not yet rewarded
	/// shows its popup (the overlay gives the coins), then HavingFun and ADFree where allowed.
	/// </summary>
	void ShowAfterGame()
	{
		if (Director.currentPlayedThemeIndex < 0)
			return;

		Root root = DataContainer<Root>.Data;
		Theme theme = root.themes[Director.currentPlayedThemeIndex];
		Level level = theme.levels[Director.currentPlayedLevelIndex];

		if (Director.TempGetCoinAfterGame > 0)
			Scene.SendMessage<WorldOverlayHandler>("SendCoinFromMapToOverlay", items[level].gameObject);

		Episode episode = root.GetEpisode(theme, level);
		if (level.record.Cleared && level == episode.levels[episode.levels.Count - 1] && !episode.record.GainedReward)
		{
			bool isLastLevel = episode == theme.episodes[theme.episodes.Length - 1];
			var info = new Dictionary<string, object> { { "isLastLevel", isLastLevel }, { "fromTheme", theme }, { "fEpisode", episode } };
			Scene.QueuePopup("EpisodeClearPopup", info, result =>
			{
				info["levelObj"] = items[level];
				info["themeObj"] = themes[theme.Index];
				Scene.SendMessage<WorldOverlayHandler>("ShowEpisodeClear", info);
			});
		}

		// Once a run, after a won game (a loss counts in StraightFailCount), until rated.
		if (level.record.Cleared && level.record.StraightFailCount == 0 && !root.gameData.record.Rated && !Director.ExposuredRate)
		{
			Director.ExposuredRate = true;
			Scene.QueuePopup("HavingFunPopup");
		}

		if (ADFreePopupHandler.IsChanceOfADFreePopup())
			Scene.QueuePopup("ADFreePopup");
	}
	#endregion
}
