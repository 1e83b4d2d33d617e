/*
 * The play scene, the game scene of "PlayScene", entered with the level to play: the board starts
 * after the level's ribbon, under the play overlay, with the level-start tutorial if one is due.
 * A win writes the level's record (the next level opens with it) and shows SoSweet, then Clear;
 * a loss offers Continue (five more moves) before Fail. Clear's next and replay, and Fail's
 * replay, go back to the map with that level's ready popup; the back key pauses.
 */
using Data;
using PriveLio;
using PriveLio.Diagnostics;
using UnityEngine;

public class PlaySceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{
	Level level;
	Theme theme;

	public void DoDataExchange()
	{
	}

	public void OnEnterScene(object param)
	{
		Debugger.Assert(param is Level, "PlaySceneHandler.OnEnterScene : Param is wrong.");
		level = (Level)param;
		theme = DataContainer<Root>.Data.currentTheme;
		Director.currentPlayedThemeIndex = theme.Index;
		Director.currentPlayedLevelIndex = level.Index;

		JMFRelay.OnGameOver += OnGameOver;
		Scene.ShowOverlay("PlayOverlay", null);

		JMFUtils.GM.Reset(level);
		JMFUtils.GM.playOverlayHandler.OnGameReady(level.ViewIndex);

		Scene.ShowPopup("RibbonPopup", level, result =>
		{
			JMFUtils.GM.StartGame();

			string tutorial = TutorialOverlayHandler.GetAvailable(level.GlobalIndex, 0);
			if (tutorial != null)
				TutorialOverlayHandler.Activate(tutorial);
		});
	}

	public void OnLeaveScene()
	{
		JMFRelay.OnGameOver -= OnGameOver;
		Scene.CloseOverlay("TutorialOverlay");
		Scene.CloseOverlay("PlayOverlay");
	}

	int OnGameOver(bool isWin, int grade, int score)
	{
		if (isWin)
		{
			int prevGrade = level.record.Grade;
			SaveRecord(true, Mathf.Max(prevGrade, grade));

			var info = new ClearInfo { level = level, prevGrade = prevGrade, currGrade = grade, score = score, levelNumber = level.ViewIndex, fromScene = "PlayScene" };
			Scene.ShowPopup("SoSweetPopup", null, _ => Scene.ShowPopup("ClearPopup", info, OnClear));
		}
		else
		{
			Scene.ShowPopup("ContinuePopup", level, OnContinue);
		}
		return 0;
	}

	void SaveRecord(bool cleared, int grade)
	{
		level.record.Cleared |= cleared;
		level.record.Grade = grade;
		level.record.StraightFailCount = cleared ? 0 : level.record.StraightFailCount + 1;
		level.SaveContext();

		// A theme opens with its first level.
		Theme nextTheme;
		Level next = NextLevel(out nextTheme);
		if (next != null && next.Opened && !nextTheme.record.IsOpened)
		{
			nextTheme.record.IsOpened = true;
			nextTheme.SaveContext();
		}
	}

	void OnClear(object result)
	{
		switch ((CLEAR_RESULT)result)
		{
		case CLEAR_RESULT.NEXT_LEVEL:
			Theme nextTheme;
			Level next = NextLevel(out nextTheme);
			if (next != null)
				DataContainer<Root>.Data.currentTheme = nextTheme;
			ToMap(next);
			break;
		case CLEAR_RESULT.REPLAY: ToMap(level); break;
		default: ToMap(null); break;
		}
	}

	void OnContinue(object result)
	{
		if ((CONTINUE_RESULT)result == CONTINUE_RESULT.CONTINUE)
		{
			JMFUtils.GM.CountinueCount++;
			JMFUtils.GM.ContinueGame();
			return;
		}

		SaveRecord(false, level.record.Grade);
		Scene.ShowPopup("FailPopup", new FailInfo { level = level, score = (int)JMFUtils.GM.Score }, fail =>
			ToMap((FAIL_RESULT)fail == FAIL_RESULT.REPLAY ? level : null));
	}

	void OnEscape()
	{
		if (JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
			return;

		JMFUtils.GM.Pause();
		Scene.ShowPopup("PausePopup", null, result =>
		{
			switch ((PAUSE_RESULT)result)
			{
			case PAUSE_RESULT.RESUME:
				JMFUtils.GM.Resume();
				break;
			case PAUSE_RESULT.RESTART:
				JMFUtils.GM.EndGame(GAMEOVER_REASON.RESTART);
				Scene.ChangeUnityScene("PlayScene", "PlayScene", level, "Loading");
				break;
			case PAUSE_RESULT.QUIT:
				JMFUtils.GM.EndGame(GAMEOVER_REASON.QUIT);
				ToMap(null);
				break;
			}
		});
	}

	void MarkOnUseItem(string item)
	{
		DWATTHelper.logEvent("UseItem", item, "Theme" + (theme.Index + 1) + "_" + level.ViewIndex);
	}

	/// <summary>
	/// Back to the world map; with a level, its ready popup opens there.
	/// </summary>
	void ToMap(Level ready)
	{
		Scene.ChangeUnityScene("MainScene", "MainScene", ready, "Loading");
	}

	/// <summary>
	/// The level after this one: in its theme, else the first of the next theme, else none.
	/// </summary>
	Level NextLevel(out Theme nextTheme)
	{
		Theme[] themes = DataContainer<Root>.Data.themes;
		nextTheme = level.Index + 1 < theme.levels.Length ? theme : theme.Index + 1 < themes.Length ? themes[theme.Index + 1] : null;
		if (nextTheme == null)
			return null;
		return nextTheme == theme ? theme.levels[level.Index + 1] : nextTheme.levels[0];
	}
}
