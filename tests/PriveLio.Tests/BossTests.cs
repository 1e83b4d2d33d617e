/*
 * Boss levels: a boss placed through the level's panels (or its piece) on the play scene, hit by
 * matches beside it, attacking on its move count, turning angry at its threshold, beaten or
 * outlasted; and the random-cell search of the bosses that jump.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Data;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using static TestGame;

public class BossTests
{
	static int Cell(int x, int y) { return x + (8 - y) * 9; }

	/// <summary>
	/// The boss of that panel (or piece 31, the piece boss) with its root at (3,4): 2x2 cells up
	/// and right, 3x2 for the cave, one cell for boss 4; attack tables of 5-tuples.
	/// </summary>
	static Action<Level> BossLevel(int type, int health, int angry, int[] attack = null, int[] angryAttack = null)
	{
		return level => {
			level.isClearNormalBlockGame = false;
			level.isBossGame = true;
			level.allowedMoves = 3;
			level.bossHealth = health;
			level.bossAngryHealth = angry;
			level.bossAttackPerMove = level.bossAngryAttackPerMove = 1;
			level.bossAttackCount = level.bossAngryAttackCount = 2;
			level.maxBossAttackCountOnScreen = 2;
			level.bossAttackProbability = attack ?? new[] { 0, 9, 0, 0, 1 };
			level.bossAngryAttackProbability = angryAttack ?? level.bossAttackProbability;
			level.panels = new int[81];
			level.panelInfos = Enumerable.Repeat("", 81).ToArray();
			if (type == 31)
			{
				level.pieces = new int[81];
				level.pieces[Cell(3, 4)] = 31;
				return;
			}
			int size = type == 43 ? 1 : type == 11 ? 6 : 4;
			int[] dx = { 0, 1, 0, 1, 2, 2 }, dy = { 0, 0, 1, 1, 0, 1 };
			for (int i = 0; i < size; i++)
			{
				level.panels[Cell(3 + dx[i], 4 + dy[i])] = type;
				level.panelInfos[Cell(3 + dx[i], 4 + dy[i])] = "{\"Index\":" + i + "}";
			}
		};
	}

	static Func<bool?> Outcome()
	{
		bool? won = null;
		JMFRelay.OnGameOver += (isWin, grade, score) => { won = isWin; return 0; };
		return () => won;
	}

	[Fact]
	public void MatchesBesideA2x2BossTakeAHealthAMoveTheBarShowsItAndItsDefeatWins()
	{
		// Column 2 beside the boss gets yellows at (2,4), (2,5) for the one at (1,6) to swap right;
		// column 5 beside it gets greens at (5,4), (5,5) and (6,6) to swap left.
		GameManager gm = Play(BossLevel(40, 2, 0), 2, 4, 1, 2, 5, 1, 5, 4, 2, 5, 5, 2, 6, 6, 2);
		Func<bool?> won = Outcome();
		BossProgress bar = UnityEngine.Object.FindObjectOfType<BossProgress>();
		Host.RunSeconds(1);
		// Each of the boss's four views listens to the moves once.
		Assert.Equal(4, JMFRelay.OnPlayerMove.GetInvocationList().Count(d => d.Target is Panel));
		Drag(gm, 1, 6, 2, 6);
		Host.RunSeconds(3);
		Assert.Equal(1, gm.BossHealth);
		Assert.Equal(4.09f / 2, bar.progressMask.size.x, 3);
		Drag(gm, 6, 6, 5, 6);
		RunUntil(() => won() != null, 20);
		Assert.Equal(0, gm.BossHealth);
		Assert.True(won());
		Assert.DoesNotContain(gm.Boards, bd => bd.PND is BossPanel);
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	/// <summary>
	/// The attack kinds as the level editor's table numbers them (pieces: 2 line, 15 doughnut, 20
	/// mystery, 14 time bomb; panels: 9 cage, 6 pancake of strength 0..5), colour 6 (orange, which
	/// the level never drops, so a thrown piece cannot be matched away); the cage also thrown by the
	/// piece boss, the tallest pancake by the treasure cave. Two land on a move: the attack count,
	/// under the quota left on screen.
	/// </summary>
	[Theory]
	[InlineData(BOSS_ATTACK_TYPE.LINE_BOMB, 40, 1, 2, 0)]
	[InlineData(BOSS_ATTACK_TYPE.DOUNUT, 40, 1, 15, 0)]
	[InlineData(BOSS_ATTACK_TYPE.CAGE, 40, 0, 9, 0)]
	[InlineData(BOSS_ATTACK_TYPE.CAGE, 31, 0, 9, 0)]
	[InlineData(BOSS_ATTACK_TYPE.PANCAKE_1, 40, 0, 6, 0)]
	[InlineData(BOSS_ATTACK_TYPE.PANCAKE_6, 11, 0, 6, 5)]
	[InlineData(BOSS_ATTACK_TYPE.MYSTERY_HAT, 40, 1, 20, 0)]
	[InlineData(BOSS_ATTACK_TYPE.MOVE_BOMB, 40, 1, 14, 0)]
	public void TheBossAttacksOnItsMoveCountAndTheAttackLandsOnTheBoard(BOSS_ATTACK_TYPE kind, int boss, int isPiece, int number, int strength)
	{
		GameManager gm = Play(BossLevel(boss, 5, 2, new[] { isPiece, number, 6, strength, 1 }), 2, 0, 1);
		Func<int> landed = () => gm.Boards.Count(bd => isPiece == 1 ? bd.PD == gm.PieceTypes[number]
			: bd.PND == gm.PanelTypes[number] && bd.Panel.Durability == strength);
		Host.RunSeconds(1);
		Assert.Equal(0, landed());
		Drag(gm, 3, 1, 3, 0);
		RunUntil(() => landed() > 0, 10);
		Assert.True(landed() == 2, kind + " landed " + landed());
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	// Two cages already on the board fill the quota of two on screen: the move's attack throws none.
	[Fact]
	public void AFullQuotaOnScreenStopsTheAttack()
	{
		GameManager gm = Play(level => {
			BossLevel(40, 5, 2, new[] { 0, 9, 0, 0, 1 })(level);
			level.panels[Cell(0, 0)] = level.panels[Cell(8, 0)] = 9;
		}, 2, 0, 1);
		Host.RunSeconds(1);
		Drag(gm, 3, 1, 3, 0);
		Host.RunSeconds(6);
		Assert.Equal(2, gm.Boards.Count(bd => bd.PND == gm.PanelTypes[9]));
	}

	[Fact]
	public void AtItsAngryHealthTheBossThrowsItsAngryBlockersThenAttacksFromItsAngryTable()
	{
		// Health 3, angry at 2: the yellows beside the boss hit it once; the yellow swapped into row
		// 0 then makes a move away from it. Two cages on the board fill the calm table's quota, so
		// only the angry table's own count on screen lets its line pieces through.
		GameManager gm = Play(level => {
			BossLevel(40, 3, 2, new[] { 0, 9, 0, 0, 1 }, new[] { 1, 2, 6, 0, 1 })(level);
			level.angryBlockers = new[] { 8 * 9, 8 + 8 * 9 }; // board indices, bottom row first
			level.panels[Cell(0, 0)] = level.panels[Cell(8, 0)] = 9;
		}, 2, 4, 1, 2, 5, 1, 2, 0, 1);
		Host.RunSeconds(1);
		Drag(gm, 1, 6, 2, 6);
		Host.RunSeconds(3);
		Assert.Equal(2, gm.BossHealth);
		Assert.Equal(Boss.STATE.ANGRY_IDLE, Boss.Current.State);
		Assert.IsType<SnowPanel>(gm[0, 8].PND);
		Assert.IsType<SnowPanel>(gm[8, 8].PND);
		Drag(gm, 3, 1, 3, 0);
		RunUntil(() => gm.Boards.Any(bd => bd.PD is VerticalPiece), 6);
		Assert.Equal(2, gm.Boards.Count(bd => bd.PD is VerticalPiece));
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	[Fact]
	public void RunningOutOfMovesWithTheBossAliveLoses()
	{
		GameManager gm = Play(level => { BossLevel(40, 5, 2)(level); level.allowedMoves = 1; }, 2, 0, 1);
		Func<bool?> won = Outcome();
		Host.RunSeconds(1);
		Drag(gm, 3, 1, 3, 0);
		RunUntil(() => won() != null, 10);
		Assert.False(won());
		Assert.Equal(GAMEOVER_REASON.MOVE, gm.GameoverReason);
	}

	[Fact]
	public void Boss3WalksAlongItsRowWhenItAppears()
	{
		GameManager gm = Play(BossLevel(42, 5, 2));
		Host.RunSeconds(1);
		Board root = gm.bossPump.bossBds[0];
		Assert.NotEqual(3, root.X);
		Assert.Equal(4, root.Y);
		Assert.All(new[] { root.Right, root.Top, root.Top.Right }, bd => Assert.IsType<Boss3Panel>(bd.PND));
		Assert.Equal(4, gm.bossPump.bossBds.Count);
	}

	/// <summary>
	/// Boss 4 (panel and piece) jumps to a random free cell and boss 5 to a free 2x2; on a board of
	/// walls there is none, and the search must end with the boss where it was.
	/// </summary>
	[Theory]
	[InlineData(43)]
	[InlineData(44)]
	[InlineData(31)]
	public void AJumpingBossWithNowhereToGoStaysAndCallsBack(int boss)
	{
		GameManager gm = Play(level => {
			BossLevel(boss, 5, 2)(level);
			for (int i = 0; i < 81; i++)
				if (level.panels[i] == 0 && (boss != 31 || i != Cell(3, 4)))
					level.panels[i] = 2;
		});
		Host.RunSeconds(1);
		Assert.True(Boss.Current.bossForm.gameObject.activeSelf); // shown by its start
		Board[] bossBds = gm.bossPump.bossBds.ToArray();
		Board root = bossBds[0];
		Boss.Current.State = Boss.STATE.ANGRY_IDLE;
		bool calledBack = false;
		Task jump = Task.Run(() => {
			if (boss == 31)
				(root.PD as BossPiece).OnAttackAction(() => calledBack = true);
			else
				(root.PND as BossPanel).OnAttackAction(() => calledBack = true);
			Host.RunSeconds(0.5f);
		});
		Assert.True(jump.Wait(10000), "the search for a cell does not end");
		Assert.True(calledBack);
		Assert.Equal(bossBds, gm.bossPump.bossBds);
	}
}
