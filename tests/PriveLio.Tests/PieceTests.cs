/*
 * The piece side of the board: special pieces made by match shapes and what they clear, every
 * combination of two swapped specials, bonus time, piece blockers, collectibles, the time bomb,
 * mystery, chameleon and climbing penguins, played by dragging as a touch does. Orange (5) never
 * comes in from the top on the test level, so orange pieces are the set ones; a shaded layer under
 * a cell is lost when a piece breaks there, which tells the cells a power reached.
 */
using System;
using System.Linq;
using Data;
using UnityEngine.Hosting;
using Xunit;
using static TestGame;

public class PieceTests
{
	const int O = 5;

	// A level array of 81 cells of one value, then (x, y, value) changes with y = 0 the bottom row.
	static int[] Cells(int value, params int[] changes)
	{
		int[] a = Enumerable.Repeat(value, 81).ToArray();
		for (int i = 0; i < changes.Length; i += 3)
			a[changes[i] + (8 - changes[i + 1]) * 9] = changes[i + 2];
		return a;
	}

	// The test level with a goal nothing reaches, every cell shaded once, the pieces given.
	static GameManager Play(Action<Level> setup, int[] pieces, params int[] colors)
	{
		return TestGame.Play(level =>
		{
			level.numToGet = new[] { 0, 0, 0, 0, 0, 99 };
			level.backlayers = Cells(0);
			level.pieces = pieces;
			if (setup != null) setup(level);
		}, colors);
	}

	static void Swipe(GameManager gm, int x1, int y1, int x2, int y2)
	{
		Drag(gm, x1, y1, x2, y2);
		RunUntil(() => gm.IsStable && gm.CanMove && gm.IsFinishDropAndMatch && GameManager.howManyFlyingTwotwo == 0 || gm.State != JMF_GAMESTATE.PLAY, 15);
	}

	static bool WasHit(GameManager gm, int x, int y) { return gm[x, y].ShadedDurability < 0; }

	static bool Is<T>(GameManager gm, int x, int y) { return gm[x, y].PD is T; }

	#region SPECIAL PIECES
	// Four in a column make the piece that clears its row, four in a row the one that clears its
	// column; matching it again fires it.
	[Theory]
	[InlineData(new[] { 3, 0, O, 4, 1, O, 4, 2, O, 4, 3, O, 5, 1, O, 6, 0, O }, new[] { 3, 0, 4, 0, 5, 1, 5, 0 }, "HorizontalPiece", 8, 0, 2, 4)]
	[InlineData(new[] { 0, 0, O, 1, 0, O, 3, 0, O, 2, 1, O, 1, 2, O, 2, 2, O }, new[] { 2, 1, 2, 0, 1, 1, 2, 1 }, "VerticalPiece", 2, 8, 8, 0)]
	public void AStraightFourMakesALinePieceThatClearsItsLine(int[] colors, int[] swipes, string made, int hitX, int hitY, int missX, int missY)
	{
		GameManager gm = Play(null, null, colors);
		Swipe(gm, swipes[0], swipes[1], swipes[2], swipes[3]);
		Assert.Equal(made, gm[swipes[2], swipes[3]].PD.GetType().Name);
		Swipe(gm, swipes[4], swipes[5], swipes[6], swipes[7]);
		Assert.True(WasHit(gm, hitX, hitY));
		Assert.False(WasHit(gm, missX, missY));
		Assert.Empty(Host.Errors);
	}

	// An L makes a bomb, runs crossing at a centred cell an X, five in a row a rainbow, a 2x2 square
	// a twotwo where the level allows them.
	[Theory]
	[InlineData(new[] { 2, 4, O, 3, 4, O, 4, 3, O, 4, 2, O }, "BombPiece")]
	[InlineData(new[] { 3, 4, O, 5, 4, O, 4, 3, O, 4, 2, O }, "XPiece")]
	[InlineData(new[] { 2, 4, O, 3, 4, O, 5, 4, O, 6, 4, O }, "SpecialFive")]
	[InlineData(new[] { 3, 4, O, 3, 3, O, 4, 3, O }, "TwotwoPiece")]
	public void MatchShapesMakeTheirSpecials(int[] colors, string made)
	{
		GameManager gm = Play(level => level.isTwoTwoGame = true, null, colors.Concat(new[] { 4, 5, O }).ToArray());
		Swipe(gm, 4, 5, 4, 4);
		Assert.Single(gm.Boards, bd => bd.IsFilled && bd.PD.GetType().Name == made);
		Assert.Empty(Host.Errors);
	}

	// A bomb clears two steps round it, an X its diagonals; each is fired by a match through it.
	[Theory]
	[InlineData(3, 4, 2, 4, 1)]
	[InlineData(5, 1, 1, 2, 1)]
	public void ASpecialClearsItsArea(int kind, int hitX, int hitY, int missX, int missY)
	{
		GameManager gm = Play(null, Cells(0, 4, 4, kind), 4, 4, O, 3, 4, O, 5, 5, O);
		Swipe(gm, 5, 5, 5, 4);
		Assert.True(WasHit(gm, hitX, hitY));
		Assert.False(WasHit(gm, missX, missY));
	}

	[Fact]
	public void ARainbowFromFiveClearsTheColourItIsSwappedWith()
	{
		GameManager gm = Play(null, null, 2, 4, O, 3, 4, O, 5, 4, O, 6, 4, O, 4, 5, O, 4, 3, O, 0, 0, O, 8, 8, O);
		Swipe(gm, 4, 5, 4, 4);
		Assert.True(Is<SpecialFive>(gm, 4, 4));
		Swipe(gm, 4, 4, 4, 3);
		Assert.DoesNotContain(gm.Boards, bd => bd.IsFilled && bd.ColorIndex == O);
		Assert.True(WasHit(gm, 0, 0) && WasHit(gm, 8, 8));
		Assert.Empty(Host.Errors);
	}

	// A fired twotwo flies to what the level's goal wants broken: the one spiral snow.
	[Fact]
	public void ATwotwoFliesToTheGoalsTarget()
	{
		GameManager gm = Play(level => { level.isClearBlockerGame = true; level.blockers = new[] { 2, 0, 0, 0 }; },
			Cells(0, 4, 4, 6, 8, 8, 15), 4, 4, O, 3, 4, O, 5, 5, O);
		Swipe(gm, 5, 5, 5, 4);
		Assert.Equal(1, gm.BlockerCounts[0]);
		Assert.Equal(0, GameManager.howManyFlyingTwotwo);
	}

	// Two specials swapped together (the first dragged onto the second, whose cell is the target):
	// a cell the pair's power reaches and one it leaves. A twotwo's flight goes to the spiral snow
	// at (8,8) and spreads its partner's power there, the partner's own power silenced.
	[Theory]
	[InlineData(1, 2, 5, 0, 4, 0)]    // line + line: the row and the column through the target
	[InlineData(1, 3, 4, 0, 3, 0)]    // line + bomb: three rows and three columns
	[InlineData(3, 3, 5, 1, 5, 0)]    // bomb + bomb: three steps round the target
	[InlineData(5, 1, 1, 0, 0, 0)]    // X with a line, a bomb or an X: diagonals, row and column
	[InlineData(5, 3, 1, 0, 0, 0)]
	[InlineData(5, 5, 1, 0, 0, 0)]
	[InlineData(4, 4, 0, 0, -1, -1)]  // rainbow + rainbow: the whole board
	[InlineData(6, 1, 0, 8, 0, 7)]    // twotwo + line: the row of the flight's target
	[InlineData(6, 2, 8, 0, 7, 0)]
	[InlineData(1, 6, 0, 8, 0, 4)]
	[InlineData(6, 5, 6, 6, 6, 7)]    // twotwo + X: its diagonals
	[InlineData(5, 6, 6, 6, 2, 6)]
	[InlineData(6, 3, 8, 6, 8, 5)]    // twotwo + bomb: two steps round it
	[InlineData(3, 6, 8, 6, 4, 2)]
	[InlineData(6, 6, -1, -1, -1, -1)]  // twotwo + twotwo: three flights
	public void TwoSpecialsSwappedTogetherCombine(int a, int b, int hitX, int hitY, int missX, int missY)
	{
		GameManager gm = Play(level => { level.isClearBlockerGame = true; level.blockers = new[] { 2, 0, 0, 0 }; },
			Cells(0, 4, 4, a, 5, 4, b, 8, 8, 15), 4, 4, O, 5, 4, O);
		Swipe(gm, 4, 4, 5, 4);
		Assert.Equal(1, gm.Moves);
		if (hitX >= 0) Assert.True(WasHit(gm, hitX, hitY)); else Assert.Equal(1, gm.BlockerCounts[0]);
		if (missX >= 0) Assert.False(WasHit(gm, missX, missY));
		Assert.Empty(Host.Errors);
	}

	// A rainbow swapped with a special turns every normal piece of the special's colour into one
	// of its kind (a line, a bonus bomb or X, a twotwo), which then goes off.
	[Theory]
	[InlineData(1, "HorizontalPiece", "VerticalPiece")]
	[InlineData(3, "RainbowBombPiece", "")]
	[InlineData(5, "RainbowXPiece", "")]
	[InlineData(6, "TwotwoPiece", "")]
	public void ARainbowSwappedWithASpecialSpreadsItOverItsColour(int b, string made, string orMade)
	{
		GameManager gm = Play(null, Cells(0, 4, 4, 4, 5, 4, b), 5, 4, O, 0, 0, O);
		Drag(gm, 4, 4, 5, 4);
		Assert.True(RunUntil(() => gm[0, 0].IsFilled && (gm[0, 0].PD.GetType().Name == made || gm[0, 0].PD.GetType().Name == orMade), 3));
		Assert.True(RunUntil(() => Is<NormalPiece>(gm, 0, 0), 6));
		Assert.Empty(Host.Errors);
	}

	// The hint asks every pair beside each other whether they combine: a bomb beside a twotwo must
	// not silence another bomb.
	[Fact]
	public void ABombBesideATwotwoStillGoesOffElsewhere()
	{
		GameManager gm = Play(null, Cells(0, 4, 4, 3, 0, 0, 3, 1, 0, 6), 4, 4, O, 3, 4, O, 5, 5, O);
		Host.RunSeconds(1);
		Swipe(gm, 5, 5, 5, 4);
		Assert.True(WasHit(gm, 4, 2));
	}

	// Moves left when the goal is reached become specials, lines when five or fewer are left, and
	// all go off before the win.
	[Fact]
	public void BonusTimeTurnsTheMovesLeftIntoSpecials()
	{
		int conversions = 0, lines = 0;
		bool? won = null;
		GameManager gm = TestGame.Play(level => { level.numToGet = new[] { 0, 3, 0, 0, 0, 0 }; level.allowedMoves = 3; }, 2, 0, 1);
		gm.OnChangeNormalToSpecial += position => { conversions++; lines = gm.Boards.Count(bd => bd.PD is LinePiece); };
		JMFRelay.OnGameOver += (isWin, grade, score) => { won = isWin; return 0; };
		Drag(gm, 3, 1, 3, 0);
		RunUntil(() => won != null, 20);
		Assert.Equal(2, conversions);
		Assert.Equal(2, lines);
		Assert.True(won);
		Assert.DoesNotContain(gm.Boards, bd => bd.PD is LinePiece);
	}
	#endregion

	#region PIECE BLOCKERS
	// A blocker at (4,3) takes the splash of a match above it, then of one below it: what is there
	// after each, and the blocker goal it counted for (-1: none).
	[Theory]
	[InlineData(15, "NormalPiece", "NormalPiece", 0)]       // spiral snow
	[InlineData(26, "NormalPiece", "NormalPiece", 1)]       // jollyfish
	[InlineData(27, "JollyfishPiece", "NormalPiece", 1)]    // second jollyfish: one layer a hit
	[InlineData(28, "CaramelPanel", "NormalPiece", 2)]      // chocolate caramel leaves caramel
	[InlineData(29, "NormalPiece", "NormalPiece", 3)]       // sugar cookie turns normal
	[InlineData(7, "NormalPiece", "NormalPiece", -1)]       // cocoa marshmallow
	public void APieceBlockerTakesHitsUntilItIsGone(int kind, string first, string second, int goal)
	{
		GameManager gm = Play(level => { level.isClearBlockerGame = true; level.blockers = new[] { 5, 5, 5, 5 }; level.isMovingMoleGame = true; level.movingMoleTargetCount = 5; },
			Cells(0, 4, 3, kind), 3, 4, O, 5, 4, O, 4, 5, O, 3, 2, O, 5, 2, O, 4, 1, O);
		Swipe(gm, 4, 5, 4, 4);
		Assert.Equal(first, gm[4, 3].IsFilled ? gm[4, 3].PD.GetType().Name : gm[4, 3].PND.GetType().Name);
		if (first == "NormalPiece") Assert.Equal(kind == 29, gm[4, 3].ColorIndex == O);
		Swipe(gm, 4, 1, 4, 2);
		Assert.Equal(second, gm[4, 3].PD.GetType().Name);
		Assert.Equal(goal < 0 ? 0 : 1, gm.BlockerCounts.Sum());
		Assert.Equal(goal < 0 ? 1 : 0, gm.movingMoleCount);
		if (goal >= 0) Assert.Equal(1, gm.BlockerCounts[goal]);
		Assert.Empty(Host.Errors);
	}

	// A blocker comes in from the top once the level's moves for it have passed: the second
	// jollyfish counting them while fewer multi-blockers than its most are out (a spiral snow is),
	// the spiral snow in any column when the level has a spiral creator.
	[Theory]
	[InlineData(1, 27, 1, 0, 1)]
	[InlineData(0, 15, 2, 13, 2)]
	public void ABlockerComesInWhenItsMovesHavePassed(int info, int kind, int most, int creator, int count)
	{
		GameManager gm = Play(level =>
		{
			level.blockerInfos = Enumerable.Range(0, 4).Select(i => new ImpressionInfo { enable = i == info, interval = 1, maxCount = most, spawnCount = 1 }).ToArray();
			level.blockerSpawnColumn = creator > 0 ? new int[0] : null;
			level.panels = Cells(0, 8, 8, creator);
		}, Cells(0, 4, 4, 15), 2, 0, 1);
		Swipe(gm, 3, 1, 3, 0);
		Assert.Equal(count, gm.Boards.Count(bd => bd.PD == gm.PieceTypes[kind]));
	}

	// Two rainbows hit every cell with no colour: a sugar cookie still turns into a coloured piece.
	[Fact]
	public void ASugarCookieHitByAColourlessPowerTurnsIntoAColouredPiece()
	{
		GameManager gm = Play(null, Cells(0, 4, 4, 4, 5, 4, 4, 0, 0, 29));
		Swipe(gm, 4, 4, 5, 4);
		Assert.True(Is<NormalPiece>(gm, 0, 0));
		Assert.InRange(gm[0, 0].ColorIndex, 0, 5);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AGlazedPieceHasTwoLives()
	{
		GameManager gm = Play(null, Cells(0, 4, 3, 30), 4, 3, O, 3, 3, O, 5, 4, O, 4, 2, O, 3, 1, O);
		Swipe(gm, 5, 4, 5, 3);
		Assert.True(Is<NormalPiece>(gm, 4, 3));
		Assert.Equal(O, gm[4, 3].ColorIndex);
		Swipe(gm, 3, 1, 4, 1);
		Assert.NotEqual(O, gm[4, 3].ColorIndex);
	}

	// A line's ray breaks the booster-effect absorber and stops there.
	[Fact]
	public void TheAbsorberStopsARay()
	{
		GameManager gm = Play(null, Cells(0, 0, 4, 1, 4, 4, 16), 0, 4, O, 2, 4, O, 1, 5, O);
		Swipe(gm, 1, 5, 1, 4);
		Assert.True(WasHit(gm, 3, 4));
		Assert.False(Is<BoosterEffectAbsorberPiece>(gm, 4, 4));
		Assert.False(WasHit(gm, 5, 4) || WasHit(gm, 8, 4));
	}
	#endregion

	#region COLLECTIBLES AND GIMMICKS
	// A collectible that falls onto a goal cell drops out of the board and counts for its kind.
	[Fact]
	public void ACollectibleDropsOutAtTheGoalCell()
	{
		const int kind = 8;
		GameManager gm = Play(level => { level.isCollectSinkerGame = true; level.sinkers = new[] { 2, 2, 2, 2, 2, 0 }; level.sinkerGoal = new[] { 4, 0 }; },
			Cells(0, 4, 1, kind), 3, 0, O, 5, 0, O, 6, 0, O);
		Swipe(gm, 3, 0, 4, 0);
		Assert.Equal(1, gm.TreasureCounts[kind - 8]);
		Assert.Equal(1, gm.TreasureCounts.Sum());
		Assert.DoesNotContain(gm.Boards, bd => bd.PD is TreasurePiece);
	}

	// The last collectible of a kind's goal clears that goal.
	[Fact]
	public void TheLastCollectibleOfAKindClearsItsGoal()
	{
		GameManager gm = Play(level => { level.isCollectSinkerGame = true; level.sinkers = new[] { 1, 2, 0, 0, 0, 0 }; level.sinkerGoal = new[] { 4, 0 }; },
			Cells(0, 4, 1, 8), 3, 0, O, 5, 0, O, 6, 0, O);
		Swipe(gm, 3, 0, 4, 0);
		Host.RunSeconds(2);
		Assert.True(Mission.missionInfoList.Single(m => m.missionType == MISSION_TYPE.SINKER1).isCleared);
		Assert.False(Mission.missionInfoList.Single(m => m.missionType == MISSION_TYPE.SINKER2).isCleared);
	}

	[Fact]
	public void ATimeBombAtZeroFailsTheLevel()
	{
		bool? won = null;
		GameManager gm = Play(level => level.fallBackTime = Cells(0, 0, 8, 2), Cells(0, 0, 8, 14), 2, 0, 1, 6, 5, O, 7, 5, O, 8, 6, O);
		JMFRelay.OnGameOver += (isWin, grade, score) => { won = isWin; return 0; };
		Swipe(gm, 3, 1, 3, 0);
		Assert.Equal(1, gm[0, 8].Piece.FallBackTime);
		Assert.Null(won);
		Swipe(gm, 8, 6, 8, 5);
		RunUntil(() => won != null, 3);
		Assert.False(won);
		Assert.Equal(GAMEOVER_REASON.TIMEBOMB, gm.GameoverReason);
	}

	// A broken mystery piece reveals what the level's table draws, here always a bomb.
	[Fact]
	public void AMysteryPieceRevealsAPiece()
	{
		GameManager gm = Play(level => level.randomchangerConvertProbability = new[] { 0, 0, 0, 1 }, Cells(0, 3, 4, 20), 3, 4, O, 5, 4, O, 4, 5, O);
		Swipe(gm, 4, 5, 4, 4);
		Assert.True(Is<BombPiece>(gm, 3, 4));
		Assert.Equal(O, gm[3, 4].ColorIndex);
		Assert.Equal(0, Block.TotalCount_RandomChanger);
	}

	[Fact]
	public void AChameleonChangesColourEachMove()
	{
		GameManager gm = Play(null, Cells(0, 0, 8, 21), 2, 0, 1);
		int before = gm[0, 8].ColorIndex;
		Swipe(gm, 3, 1, 3, 0);
		Assert.True(Is<ChameleonPiece>(gm, 0, 8));
		Assert.NotEqual(before, gm[0, 8].ColorIndex);
		Assert.Equal(1, Block.TotalCount_Chameleon);
		Assert.Equal(0, Block.TotalCount_RandomChanger);
	}

	// A penguin climbs a cell each move, leaves at the top as a normal piece, and new ones come in
	// at the level's climber spawn, the one that left coming back in its colour.
	[Fact]
	public void PenguinsClimbLeaveAndComeBack()
	{
		GameManager gm = Play(level => { level.climberSpawn = new[] { 8, 0 }; level.climberMaxOnScreen = 3; level.climberGenerateInterval = 1; },
			Cells(0, 0, 7, 19), 2, 0, 1, 5, 6, O, 6, 6, O, 7, 7, O);
		int colour = gm[0, 7].ColorIndex;
		Swipe(gm, 3, 1, 3, 0);
		Assert.True(Is<PenguinPiece>(gm, 0, 8) && Is<PenguinPiece>(gm, 8, 0));
		Assert.False(Is<PenguinPiece>(gm, 0, 7));
		Swipe(gm, 7, 7, 7, 6);
		Assert.True(Is<NormalPiece>(gm, 0, 8));
		Assert.Equal(colour, gm[0, 8].ColorIndex);
		Assert.True(Is<PenguinPiece>(gm, 8, 1) && Is<PenguinPiece>(gm, 8, 0));
		Assert.Equal(colour, gm[8, 0].ColorIndex);
		Assert.Empty(Host.Errors);
	}
	#endregion
}
