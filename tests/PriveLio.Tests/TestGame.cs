/*
 * Shared by the tests that play: a fresh start on the play scene (its overlay shown) with a level
 * of the shipped data on a board of set colours, and the Player's drag; and a Player session from
 * the start on a save of its own, the world map shown.
 */
using System;
using System.IO;
using Data;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	// Colour c(x, y) = (x + 2y) % 4: no match and no move anywhere.
	public static int Pattern(int x, int y) { return (x + 2 * y) % 4; }

	/// <summary>
	/// A fresh start on the play scene with the first shipped level, its cells coloured by the
	/// pattern, then the changes given as (x, y, colour) with y = 0 the bottom row.
	/// </summary>
	public static GameManager Play(Action<Level> setup, params int[] changes)
	{
		Level level = Fresh().themes[0].levels[0];
		level.colors = new int[81];
		for (int i = 0; i < 81; i++)
			level.colors[i] = Pattern(i % 9, 8 - i / 9) + 1;
		for (int i = 0; i < changes.Length; i += 3)
			level.colors[changes[i] + (8 - changes[i + 1]) * 9] = changes[i + 2] + 1;
		if (setup != null)
			setup(level);
		return Start(level);
	}

	/// <summary>A fresh start, as a new process with no save: the shipped data read.</summary>
	public static Root Fresh()
	{
		Player.SceneTable.Fill();
		Host.Reset(typeof(GameManager).Assembly);
		PlayerPrefs.DeleteAll();
		DataContainer<Root>.SetPostfix("A");
		Root root = DataContainer<Root>.Data;
		root.Initialize();
		return root;
	}

	/// <summary>That level started on the play scene (its overlay shown), half a second on.</summary>
	public static GameManager Start(Level level)
	{
		SceneManager.LoadScene("PlayScene");
		Host.Step();
		Scene.ShowOverlay("PlayOverlay", null);
		GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
		gm.Reset(level);
		gm.playOverlayHandler.OnGameReady(level.ViewIndex);
		gm.StartGame();
		Host.RunSeconds(0.5f);
		return gm;
	}

	// The Player's drag: press on a piece, move over six frames, release.
	public static void Drag(GameManager gm, int x1, int y1, int x2, int y2)
	{
		Vector3 from = gm[x1, y1].Position, to = gm[x2, y2].Position;
		Host.MouseDown(from);
		Host.Step();
		for (int i = 1; i <= 6; i++)
		{
			Host.MouseMove(Vector3.Lerp(from, to, i / 6f));
			Host.Step();
		}
		Host.MouseUp(to);
		Host.Step();
	}

	/// <summary>A new save folder, holding these PlayerPrefs (a JSON object) if given.</summary>
	public static string NewSave(string prefs = null)
	{
		string dir = Path.Combine(Path.GetTempPath(), "privelio-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		if (prefs != null) File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), prefs);
		return dir;
	}

	/// <summary>The Player from the start on that save, one second on: the world map is shown.</summary>
	public static Player.Session Map(string dir)
	{
		var s = new Player.Session(dir);
		s.Start();
		s.Run("frames 60");
		return s;
	}

	// Runs frames until the condition holds, for at most the given seconds; tells whether it held.
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (int n = (int)(seconds * 60); n > 0 && !condition(); n--)
			Host.Step();
		return condition();
	}

	public static bool AllFilledAndStable(GameManager gm)
	{
		for (int i = 0; i < 81; i++)
			if (gm[i].Panel.IsFillable() && (!gm[i].IsFilled || !gm[i].IsStable))
				return false;
		return true;
	}
}
