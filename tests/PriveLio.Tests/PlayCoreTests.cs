/*
 * The play core: a level of the shipped data started on the play scene's GameManager, with a
 * board of set colours, played by dragging pieces as a touch does (PieceTracker); then the rules
 * the game loop rests on. The set board has no move until a test changes a cell or two.
 */
using System;
using Data;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

public class PlayCoreTests
{
	[Fact]
	public void ASwapThatMatchesClearsRefillsScoresAndCountsAMove()
	{
		// Yellow at (2,0) makes row 0 "0 1 1 3"; the yellow above (3,0) completes it.
		GameManager gm = Play(null, 2, 0, 1);
		Drag(gm, 3, 1, 3, 0);
		Host.RunSeconds(3);
		Assert.Equal(1, gm.Moves);
		Assert.True(gm.Score > 0);
		Assert.True(gm.JewelMatchCounts[1] >= 3);
		Assert.True(AllFilledAndStable(gm));
		Assert.Same(gm.idlePump, gm.Pump);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASwapThatMatchesNothingSwapsBackAndCountsNoMove()
	{
		GameManager gm = Play(null, 2, 0, 1);
		Drag(gm, 4, 4, 5, 4);
		Host.RunSeconds(1);
		Assert.Equal(0, gm.Moves);
		Assert.Equal(Pattern(4, 4), gm[4, 4].ColorIndex);
		Assert.Equal(Pattern(5, 4), gm[5, 4].ColorIndex);
		Assert.Equal(gm[4, 4].Position, gm[4, 4].Piece.GO.transform.position);
	}

	[Fact]
	public void ReachingTheGoalWins()
	{
		int grade = -1;
		GameManager gm = Play(level => { level.numToGet = new[] { 0, 3, 0, 0, 0, 0 }; level.allowedMoves = 2; }, 2, 0, 1);
		JMFRelay.OnGameOver += (isWin, g, score) => { grade = isWin ? g : 0; return 0; };
		Drag(gm, 3, 1, 3, 0);
		Host.RunSeconds(20);
		Assert.Equal(JMF_GAMESTATE.OVER, gm.State);
		Assert.True(grade >= 1);
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	[Fact]
	public void RunningOutOfMovesLoses()
	{
		bool? won = null;
		GameManager gm = Play(level => { level.numToGet = new[] { 0, 50, 0, 0, 0, 0 }; level.allowedMoves = 1; }, 2, 0, 1);
		JMFRelay.OnGameOver += (isWin, g, score) => { won = isWin; return 0; };
		Drag(gm, 3, 1, 3, 0);
		Host.RunSeconds(5);
		Assert.Equal(GAMEOVER_REASON.MOVE, gm.GameoverReason);
		Assert.False(won);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ThreeInAColumnMatch()
	{
		// Yellow at (0,1) beside column 1's "1 3 1" (bottom up) completes it when swapped in.
		GameManager gm = Play(null, 0, 1, 1);
		Drag(gm, 0, 1, 1, 1);
		Host.RunSeconds(3);
		Assert.Equal(1, gm.Moves);
		Assert.True(gm.JewelMatchCounts[1] >= 3);
	}

	[Fact]
	public void PiecesFallingIntoAMatchMatchAgain()
	{
		// The green match in column 2 (rows 1-3) brings reds down onto the red at (2,0).
		int combo = 0;
		GameManager gm = Play(level => JMFRelay.OnIncreaseCombo += c => combo = Math.Max(combo, c), 2, 0, 0, 2, 1, 2);
		Drag(gm, 2, 4, 2, 3);
		Host.RunSeconds(4);
		Assert.True(combo >= 3);
		Assert.True(gm.JewelMatchCounts[0] >= 3);
	}

	[Fact]
	public void PiecesFallThroughAHoleIntoTheCellsBelowIt()
	{
		GameManager gm = Play(level =>
		{
			level.panels = new int[81];
			level.startPieces = new bool[81];
			for (int i = 0; i < 81; i++)
				level.startPieces[i] = i % 9 != 4 || i / 9 < 2;
			level.panels[4 + 2 * 9] = (int)PANELS.INVISIBLE_PANEL;
		}, 2, 0, 1);
		Host.RunSeconds(3);
		Assert.False(gm[4, 6].IsFilled);
		for (int y = 0; y < 6; y++)
			Assert.True(gm[4, y].IsFilled);
	}

	[Fact]
	public void AColumnUnderAFixedCoverRefillsBySliding()
	{
		// (4,3) and (4,2) start empty under a cage at (4,4), which their line cannot pass.
		GameManager gm = Play(level =>
		{
			level.panels = new int[81];
			level.startPieces = new bool[81];
			for (int i = 0; i < 81; i++)
				level.startPieces[i] = i % 9 != 4 || i / 9 < 5 || i / 9 > 6;
			level.panels[4 + 4 * 9] = (int)PANELS.CAGE;
		}, 2, 0, 1);
		Assert.True(RunUntil(() => AllFilledAndStable(gm) && gm.Pump == gm.idlePump, 2));
		Assert.IsType<CagePanel>(gm[4, 4].PND);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LevelArraysRunTopRowFirst()
	{
		GameManager gm = Play(null, 0, 8, 4);
		Assert.Equal(4, gm[0, 8].ColorIndex);
		Assert.Equal(Pattern(0, 0), gm[0, 0].ColorIndex);
		Assert.Equal(Pattern(8, 0), gm[8, 0].ColorIndex);
	}

	[Fact]
	public void ABoardWithNoMoveIsShuffled()
	{
		int shuffles = 0;
		GameManager gm = Play(level => JMFRelay.OnShuffle += () => shuffles++);
		Host.RunSeconds(3);
		Assert.Equal(1, shuffles);
		Assert.True(gm.IsSuggestablePieces());
		Assert.Equal(JMF_GAMESTATE.PLAY, gm.State);
		Assert.Empty(Host.Errors);
	}
}
