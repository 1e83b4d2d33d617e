/*
 * The panel side of the board: blockers that take hits until they are gone, and the gimmick
 * cells that act at the end of a turn. Levels start on the set board of TestGame (the move: drag
 * (3,1) to (3,0) matches yellows at (1..3,0), splashing (0,0), (4,0) and (1..3,1)); the setup puts
 * the panels on the level's arrays.
 */
using System;
using System.Linq;
using Data;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using static TestGame;

public class PanelTests
{
	// Puts a panel on cell (x, y), y = 0 the bottom row, with its strength and info.
	static void Set(Level level, int x, int y, PANELS panel, int strength = 1, string info = "")
	{
		// The three arrays are created together on the first call only, so later calls in the same
		// setup add to them; strengths start at -1 and infos at "" in every cell no call touches.
		if (level.panels == null)
		{
			level.panels = new int[81];
			level.strengths = Enumerable.Repeat(-1, 81).ToArray();
			level.panelInfos = Enumerable.Repeat("", 81).ToArray();
		}
		// Level arrays run top row first, so row y is stored as array row 8 - y; for example,
		// (6,6) gives 6 + 2 * 9 = 24, the index the gold test writes to directly.
		int cell = x + (8 - y) * 9;
		level.panels[cell] = (int)panel;
		level.strengths[cell] = strength;
		level.panelInfos[cell] = info;
	}

	// A 2x2 of parts A-D (or of a plate's indices 0-3) with its root at (x, y).
	static void Set2x2(Level level, int x, int y, PANELS a, int strength, bool isPlate = false)
	{
		// i % 2 and i / 2 walk (x,y), (x+1,y), (x,y+1), (x+1,y+1); parts take consecutive PANELS
		// values from a, while a plate repeats a and carries its index 0-3 in the info.
		for (int i = 0; i < 4; i++)
			Set(level, x + i % 2, y + i / 2, isPlate ? a : a + i, strength, isPlate ? "{\"Index\":" + i + "}" : "");
	}

	// The move, and the rest of its turn.
	static void Move(GameManager gm)
	{
		Drag(gm, 3, 1, 3, 0);
		// Waits for the idle pump with drops and matches finished, within the limit of 6 given to
		// RunUntil, so later asserts see the whole turn.
		Assert.True(RunUntil(() => gm.Pump == gm.idlePump && gm.IsFinishDropAndMatch, 6));
		Assert.Equal(1, gm.Moves);
		// Errors the host logged fail the test with their text.
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	static GameManager PlayAndMove(Action<Level> setup, params int[] changes)
	{
		// The triple 2, 0, 1 puts yellow at (2,0), which makes the set move possible; each test's
		// own (x, y, colour) triples follow it.
		GameManager gm = Play(setup, new[] { 2, 0, 1 }.Concat(changes).ToArray());
		Move(gm);
		return gm;
	}

	#region blockers
	[Theory]
	[InlineData(PANELS.CAGE, 3, true)]
	[InlineData(PANELS.LOCK, 1, true)]
	[InlineData(PANELS.COVERED_BLOCKER, 2, true)]
	[InlineData(PANELS.HIDDEN_BLOCKER, 3, true)]
	[InlineData(PANELS.FIXED_MULTI_BLOCKER, 6, false)]
	[InlineData(PANELS.INCREASER, 3, false)]
	[InlineData(PANELS.COLOR_MATCH_BLOCKER, 2, false)]
	public void ABlockerTakesHitsUntilItIsGoneAndACoverLeavesItsPiece(PANELS panel, int strength, bool covers)
	{
		// Only the panel and the yellow at (2,0) are set; no move is played, and hits come
		// straight from Hit.
		GameManager gm = Play(level => Set(level, 6, 6, panel, strength), 2, 0, 1);
		PanelDefinition pnd = gm[6, 6].PND;
		// A covering blocker holds a piece from the start, while the others leave their cell
		// empty.
		Assert.Equal(covers, gm[6, 6].IsFilled);
		for (int i = 0; i < strength; i++)
		{
			// The same definition must survive every hit but the last, so strength 3 means two
			// hits leave it and the third clears it.
			Assert.Same(pnd, gm[6, 6].PND);
			gm[6, 6].Hit();
		}
		Assert.IsType<BasicPanel>(gm[6, 6].PND);
		Assert.Equal(covers, gm[6, 6].IsFilled);
		// After a second of running, an uncovered cell has been refilled from above.
		Host.RunSeconds(1);
		Assert.True(gm[6, 6].IsFilled);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(2, false)]
	public void IcingBreaksOnlyByAMatchOfItsColourBesideIt(int colour, bool breaks)
	{
		// The colour triple recolours the piece at (2,1), which the move's yellow match splashes;
		// only yellow (1) breaks it.
		GameManager gm = PlayAndMove(level => Set(level, 2, 1, PANELS.COLOR_MATCH_BLOCKER), 2, 1, colour);
		Assert.Equal(breaks, !(gm[2, 1].PND is ColorIcingPanel));
		Assert.Equal(breaks ? 0 : 1, ColorIcingPanel.TotalCount);
	}

	[Fact]
	public void CaramelSpreadsInATurnThatBreaksNone()
	{
		GameManager gm = Play(level => Set(level, 7, 7, PANELS.INCREASER), 2, 0, 1);
		// The flag is static, so the turn starts with no caramel marked as made.
		CaramelPanel.IsCreatedThisTurn = false;
		Move(gm);
		// The placed caramel plus one spread beside it; the move's splash reaches nowhere near
		// (7,7), so none breaks.
		Assert.Equal(2, CaramelPanel.TotalCount);
		Assert.Contains(gm[7, 7].Neighbours, bd => bd.PND is CaramelPanel);
	}

	[Fact]
	public void ACakeLosesAToppingAHitAndGoesWholeWithTheLast()
	{
		GameManager gm = Play(level => { Set2x2(level, 5, 5, PANELS.BIG_BLOCKER_A, 2); level.isClearBigBlokcerGame = true; }, 2, 0, 1);
		Assert.Equal(4, gm.CakeCount);
		gm[5, 5].Hit();
		gm[5, 5].Hit();
		gm[6, 5].Hit();
		gm[5, 6].Hit();
		Assert.Equal(1, gm.CakeCount);
		// A loss now offers to go on for the one cake left.
		Scene.ShowPopup("ContinuePopup", gm.CurrentLevel);
		Transform cakeGoal = UnityEngine.Object.FindObjectOfType<ContinuePopupHandler>().missions.Select(m => m.transform)
			.Single(m => m.Find("Icon").GetComponent<tk2dSprite>().spriteName == "icon_goal_icecreamcake");
		Assert.Equal("1", cakeGoal.Find("Text").GetComponent<TMPro.TextMeshPro>().text);
		Assert.False(cakeGoal.Find("CompleteIcon").gameObject.activeSelf);
		// After those four hits all four parts are still cake panels; only the hit on (6,6) clears
		// the whole 2x2.
		Assert.Equal(4, gm.GetBoards<CakePanelA>().Count + gm.GetBoards<CakePanelB>().Count + gm.GetBoards<CakePanelC>().Count + gm.GetBoards<CakePanelD>().Count);
		gm[6, 6].Hit();
		for (int i = 0; i < 4; i++)
			Assert.IsType<BasicPanel>(gm[5 + i % 2, 5 + i / 2].PND);
	}

	[Fact]
	public void ABurstCakeTakesEachHitOnAllItsParts()
	{
		GameManager gm = Play(level => Set2x2(level, 5, 5, PANELS.BIG_BURST_BLOCKER_A, 2), 2, 0, 1);
		Assert.Equal(4, gm.BurstCakeCount);
		// A single hit on one part takes the count from 4 to 0, yet the root part stays a burst
		// cake until one more hit.
		gm[6, 6].Hit();
		Assert.Equal(0, gm.BurstCakeCount);
		Assert.IsType<BurstCakePanelA>(gm[5, 5].PND);
		gm[5, 6].Hit();
		for (int i = 0; i < 4; i++)
			Assert.IsType<BasicPanel>(gm[5 + i % 2, 5 + i / 2].PND);
	}

	[Fact]
	public void LandHidesGoldThatIsCollectedWhenTheLandBreaks()
	{
		GameManager gm = Play(level =>
		{
			Set(level, 6, 6, PANELS.HIDDEN_BLOCKER, 2);
			// 6 + 2 * 9 is cell (6,6), the cell under the land.
			level.pieces = new int[81];
			level.pieces[6 + 2 * 9] = (int)PIECES.HIDDEN_BLOCK;
			level.isClearHiddenPiece = true;
			level.hiddnePieceTargetCount = 1;
		}, 2, 0, 1);
		Assert.IsType<GoldPiece>(gm[6, 6].PD);
		// A piece under land cannot be swapped.
		Assert.False(gm[6, 6].Panel.IsSwitchable());
		gm[6, 6].Hit();
		Assert.IsType<GoldPiece>(gm[6, 6].PD);
		gm[6, 6].Hit();
		Assert.Equal(1, gm.collectHiddenBlockCount);
		Assert.False(gm[6, 6].IsGold());
		Host.RunSeconds(1);
		Assert.IsType<NormalPiece>(gm[6, 6].PD);
	}

	[Fact]
	public void ACookieCutterTakesThePieceOfItsColourAboveItAndGoes()
	{
		// (6,5) is colour 0, (4,5) colour 2: the cutters at (6,4) and (4,4) are both coloured 2.
		GameManager gm = Play(level => { Set(level, 4, 4, PANELS.UPPER_SAME_COLOR_BLOCK_ABSORB_N_CHANGER); Set(level, 6, 4, PANELS.UPPER_SAME_COLOR_BLOCK_ABSORB_N_CHANGER); },
			2, 0, 1, 4, 4, 2, 6, 4, 2);
		// (4,5)'s colour-2 piece matched the cutter at (4,4), which is gone; (6,4)'s piece above
		// is colour 0, so that cutter stays and is the one left in the pump.
		Assert.IsType<BasicPanel>(gm[4, 4].PND);
		Assert.IsType<CookieCutterPanel>(gm[6, 4].PND);
		Assert.Equal(1, gm.cookieCutterPump.cookieCutters.Count);
	}

	[Fact]
	public void AJamJarTakesThreePiecesOfItsColourFromAboveAndBursts()
	{
		// Column 4 from y = 4: the jar (2), then 2, 2, 0, 2; the 0 falls between the 0s at (5,5)
		// and (6,5), matches, and lets the third 2 down.
		GameManager gm = Play(level => Set(level, 4, 4, PANELS.COLOR_BLOCK_COLLECTOR),
			2, 0, 1, 4, 4, 2, 4, 5, 2, 4, 6, 2, 4, 7, 0, 4, 8, 2, 5, 5, 0, 6, 5, 0);
		Assert.Equal(2, gm[4, 4].Panel.GO.GetComponent<JamJar>().Durability);
		Assert.True(RunUntil(() => gm[4, 4].PND is BasicPanel, 8));
		Assert.Empty(gm.jamJarPump.jamjars);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AColourPieBurstsWhenEveryColourIsMatchedBesideItAndClearsTheBoard()
	{
		GameManager gm = Play(level => Set(level, 2, 1, PANELS.FIVE_COLOR_BLOCKER), 2, 0, 1);
		// Every colour but yellow, then red again; the repeat adds nothing, and the move's yellow
		// match beside it completes the set.
		foreach (int c in gm.ColorIndices.Where(c => c != 1))
			gm[2, 1].SplashHit(c);
		gm[2, 1].SplashHit(0);
		// A changed piece in the far corner shows the burst reached the whole board.
		GamePiece far = gm[8, 8].Piece;
		Assert.IsType<ColorPie5>(gm[2, 1].PND);
		Drag(gm, 3, 1, 3, 0);
		Assert.True(RunUntil(() => gm[8, 8].Piece != far, 4));
		Assert.IsType<BasicPanel>(gm[2, 1].PND);
		Assert.True(gm.Score >= 5000);
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region gimmicks
	[Fact]
	public void AColourChangerRecoloursItsPieceAfterAMove()
	{
		int[] cells = { 5, 6, 6, 6, 7, 6, 8, 6 };
		GameManager gm = Play(level => { for (int i = 0; i < 8; i += 2) Set(level, cells[i], cells[i + 1], PANELS.COLOR_CHANGER); }, 2, 0, 1);
		int[] before = Enumerable.Range(0, 4).Select(i => gm[cells[2 * i], cells[2 * i + 1]].ColorIndex).ToArray();
		Move(gm);
		// The test passes if any one of the four cells changed colour, not necessarily all of
		// them.
		Assert.Contains(Enumerable.Range(0, 4), i => gm[cells[2 * i], cells[2 * i + 1]].ColorIndex != before[i]);
	}

	[Fact]
	public void SwitchersPassTheirPiecesOnInTheirOrderAfterAMove()
	{
		GameManager gm = Play(level => { for (int i = 0; i < 3; i++) Set(level, 6 + i, 8, PANELS.POSITION_SWITCHER, 1, "{\"GroupIndex\":1,\"Index\":" + i + "}"); }, 2, 0, 1);
		GamePiece[] before = { gm[6, 8].Piece, gm[7, 8].Piece, gm[8, 8].Piece };
		Move(gm);
		// With indices 0-2 along row 8, each piece moves one switcher on, and the last one's piece
		// wraps to index 0.
		Assert.Same(before[2], gm[6, 8].Piece);
		Assert.Same(before[0], gm[7, 8].Piece);
		Assert.Same(before[1], gm[8, 8].Piece);
	}

	[Fact]
	public void AGlazerGlazesTheNormalPieceOnItAfterAMove()
	{
		GameManager gm = Play(level => Set(level, 6, 6, PANELS.DOUBLE_LIFE_PANEL), 2, 0, 1);
		Assert.IsType<NormalPiece>(gm[6, 6].PD);
		Move(gm);
		Assert.IsType<GlazedPiece>(gm[6, 6].PD);
	}

	[Fact]
	public void ALavaCakeFilledByAHitATurnSpreadsTheLevelsPieces()
	{
		GameManager gm = Play(level => { Set2x2(level, 4, 0, PANELS.BLOCK_SPREADER_AFTER_4_MATCH, 1, true); level.blockSpreaderGeneratePiece = (int)PIECES.BOMB; level.blockSpreaderGenerateColor = 6; }, 2, 0, 1);
		LavaCake cake = gm[4, 0].Panel.GO.GetComponent<Panel>()._4matchSpreader;
		// Lowered to 1 so that the move's splash on (4,0) fills the cake within this turn.
		Assert.Equal(4, cake.Durability);
		cake.Durability = 1;
		Move(gm);
		Assert.Equal(4, gm.GetPieces<BombPiece>().Count);
		// Once it has spread, the cake is back at 4; the test expects it still at 4 after a
		// further hit on its (5,1) part outside a move.
		Assert.Equal(4, cake.Durability);
		gm[5, 1].Hit();
		Assert.Equal(4, cake.Durability);
		Assert.IsType<LavaCakePlatePanel>(gm[4, 0].PND);
	}

	[Fact]
	public void APancakeFountainHitGivesUpAPancakeForTheSnowGoal()
	{
		GameManager gm = PlayAndMove(level => { Set2x2(level, 4, 0, PANELS.MULTI_BLOCKER_DISPENSER, 1, true); level.isClearFixedMultiBlocker = true; level.fixedMultiBlockerTargetCount = 5; });
		Assert.Equal(1, gm.fixedMultiBlockerCount);
		Assert.IsType<PancakeFountainPlatePanel>(gm[4, 0].PND);
	}

	[Fact]
	public void PiecesFallThroughAPortalIntoItsPair()
	{
		// The out portal at (2,1) is fed by the in portal at (6,3), not by (2,2).
		GameManager gm = Play(level =>
		{
			level.portalTypes = new int[81];
			level.portalIndices = new int[81];
			// By the top-row-first layout, 6 + 5 * 9 is (6,3) and 2 + 7 * 9 is (2,1); the shared
			// index 1 pairs them.
			level.portalTypes[6 + 5 * 9] = (int)PORTAL_TYPE.IN;
			level.portalTypes[2 + 7 * 9] = (int)PORTAL_TYPE.OUT;
			level.portalIndices[6 + 5 * 9] = level.portalIndices[2 + 7 * 9] = 1;
		}, 2, 0, 1);
		GamePiece fromPortal = gm[6, 3].Piece;
		GamePiece above = gm[2, 2].Piece;
		Move(gm);
		Assert.Same(fromPortal, gm[2, 1].Piece);
		// The piece at (2,2), above the out portal, stays where it is.
		Assert.Same(above, gm[2, 2].Piece);
	}

	[Fact]
	public void AConveyorMovesItsPiecesOnACellAfterAMove()
	{
		// A belt along row 7 from (5,7) to (8,7); what rolls off the end comes back at the start.
		GameManager gm = Play(level =>
		{
			level.conveyorInfos = Enumerable.Repeat("", 81).ToArray();
			// Index x + 9 is row y = 7; type 0 marks the start at (5,7), 2 the end at (8,7) and 1
			// the cells between.
			for (int x = 5; x < 9; x++)
				level.conveyorInfos[x + 9] = "{\"Type\":" + (x == 5 ? 0 : x == 8 ? 2 : 1) + ",\"ImageType\":0,\"PortalIndex\":0,\"In\":3,\"Out\":1}";
		}, 2, 0, 1);
		int[] before = Enumerable.Range(5, 4).Select(x => gm[x, 7].ColorIndex).ToArray();
		Move(gm);
		// Each colour moves one cell along the belt, and (8,7)'s colour wraps to (5,7).
		Assert.Equal(new[] { before[3], before[0], before[1], before[2] }, Enumerable.Range(5, 4).Select(x => gm[x, 7].ColorIndex));
	}

	[Fact]
	public void APuzzleIsCollectedWhenTheShadeUnderItIsGone()
	{
		GameManager gm = PlayAndMove(level =>
		{
			level.backlayers = Enumerable.Repeat(-1, 81).ToArray();
			// Shades (2,0) and (3,0), both cleared by the move's yellow match.
			level.backlayers[2 + 8 * 9] = level.backlayers[3 + 8 * 9] = 0;
			level.puzzleInfos = new[] { "{\"CellIndex\":2,\"Rotate\":0,\"ImageType\":0}" };
		});
		Assert.Equal(0, gm.PuzzleCount);
		Assert.Empty(gm.puzzlePump.puzzles);
	}

	[Fact]
	public void ASpecialOfferTurnsAPieceOfItsColourIntoItsSpecialOnceEnoughAreCollected()
	{
		GameManager gm = PlayAndMove(level =>
		{
			level.isSpecialItemOfferGame = true;
			// One piece counts as collected already and three are needed, so the move's matched
			// pieces are enough.
			level.collectedBlockForSpecialOffer = 1;
			level.howManyTargetBlockForSpecialOffer = 3;
			level.specialOfferBlock = 2;
		});
		// The counter goes back to 0 once the offer fires, and a yellow piece becomes a bomb.
		Assert.Equal(0, gm.currentCollectingBlockNumberForSpecialOffer);
		Assert.Contains(gm.GetPieces<BombPiece>(), gp => gp.ColorIndex == 1);
	}
	#endregion
}
