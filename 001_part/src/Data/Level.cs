/*
 * One level: its 9x9 board (81-entry arrays, top row first), goals, spawners and boss. The public
 * fields are the level file format and DataBuilder's wire fields (names kept as they are spelled
 * there). Root.Initialize places the level (Index, GlobalIndex, the level before it) and reads its
 * record; the members below the fields are computed and, being get-only, stay out of level files.
 */
namespace Data
{
	/// <summary>
	/// Opened and StraightFailCount read this level's LevelRecord. A level that is never registered
	/// keeps the fresh record it was built with, so it reads as not cleared and with no fails.
	/// </summary>
	public class Level : RecordContext<LevelRecord>
	{
		#region Level file fields
		public string key;
		/// <summary>
		/// Panel kind per cell, compared as PANELS values. IncreaserCount and
		/// ColorMatchblockerCount count matching entries, and CakeCount pairs each entry with the
		/// strength at the same index.
		/// </summary>
		public int[] panels;
		/// <summary>
		/// Per-cell strength, read next to panels by index. CakeCount adds strength - 1 for each
		/// cake cell, so a cake of strength 1 adds nothing to the goal.
		/// </summary>
		public int[] strengths;
		/// <summary>
		/// Shade durability per cell, -1 where there is no shade. backlayersCount adds durability +
		/// 1 per shaded cell, so 0 still means one layer to clear.
		/// </summary>
		public int[] backlayers;
		/// <summary>
		/// Piece kind per cell as PIECES values. MoveBombCount and RandomChangerCount count the
		/// cells equal to their kind.
		/// </summary>
		public int[] pieces;
		public int[] colors;
		public string[] panelInfos;
		public bool[] startPieces;
		public bool isMaxMovesGame;
		/// <summary>
		/// When set, each shade layer a board cell loses is also handed to MissionCollectManager as
		/// an under-layer collection.
		/// </summary>
		public bool isClearUnderLayerGame;
		public bool isClearIncreaserGame;
		public bool isClearNormalBlockGame;
		public bool isCollectSinkerGame;
		public bool isCollectBoosterGame;
		public bool isClearClimberGame;
		public bool isSpecialItemOfferGame;
		public bool isTwoTwoGame;
		public int allowedMoves;
		public int[] scoreToReach;
		public int[] numToGet;
		public bool sinkerEnable;
		public int sinkerMaxOnScreen;
		public int[] sinkerGoal;
		public int[] easyProbability;
		public int[] normalProbability;
		public int[] hardProbability;
		public bool moveBombEnable;
		public int moveBombGenerateInterval;
		public int moveBombMinNumber;
		public int moveBombMaxNumber;
		public int defaultFallBackTime;
		public int[] fallBackTime;
		public int collectedBlockForSpecialOffer;
		public int howManyTargetBlockForSpecialOffer;
		public int specialOfferBlock;
		public int[] specialPieces;
		public int climberMaxOnScreen;
		public int climberTargetCount;
		public int[] climberSpawn;
		public int climberGenerateInterval;
		public bool randomchangerEnable;
		public int randomchangerGenerateInterval;
		public int randomchangerMinNumber;
		public int randomchangerMaxNumber;
		public int[] randomchangerConvertProbability;
		public bool chameleonEnable;
		public int chameleonGenerateInterval;
		public int chameleonMinNumber;
		public int chameleonMaxNumber;
		public int[] chameleonSpawnColumn;
		public int twoTwoPieceCount;
		public int[] portalTypes;
		public int[] portalIndices;
		/// <summary>
		/// Board.IsSpawnPoint only makes new pieces at the top of a line whose number is listed
		/// here. That number is the column for up or down drops and the row for sideways drops.
		/// </summary>
		public int[] defaultSpawnColumn;
		public int sinkerGenerateInterval;
		public int sinkerGenerateCount;
		public int moveBombGenerateCount;
		public int randomChangerGenerateCount;
		public int chameleonGenerateCount;
		public bool isClearBlockerGame;
		public bool isClearCageGame;
		public bool isClearFixedMultiBlocker;
		public bool isClearColorMatchBlocker;
		public bool isClearMoveBombGame;
		public bool isClearRandomChangerGame;
		public int[] sinkers;
		public int[] blockers;
		public ImpressionInfo[] blockerInfos;
		public int[] treasureSpawnColumn;
		public bool isClearBigBlokcerGame;
		public bool isClearChameleonGame;
		public int chameleonTargetCount;
		public bool isClearMultiColorBlocker;
		public int multiColorBlockerTargetCount;
		public int blockSpreaderGeneratePiece;
		public int blockSpreaderGenerateColor;
		public int[] blockerSpawnColumn;
		public int difficulty;
		public int[] specificBlockGenerate;
		public int fixedMultiBlockerTargetCount;
		public bool doubleLifeEnable;
		public int doubleLifeGenerateInterval;
		public int doubleLifeMinNumber;
		public int doubleLifeMaxNumber;
		public int doubleLifeGenerateCount;
		public int[] doubleLifeSpawnColumn;
		public int[] dropDirections;
		public string[] conveyorInfos;
		public bool isClearHiddenPiece;
		public int hiddnePieceTargetCount;
		/// <summary>
		/// Board.ShadedDurability checks whether this is null to choose the crush shown when a
		/// shade layer is lost. Non-null shows the glass or ice crush; null shows the chocolate
		/// crush with the layers left.
		/// </summary>
		public string[] puzzleInfos;
		public bool isBossGame;
		public int[] startBlockers;
		public int[] angryBlockers;
		public int bossHealth;
		public int bossAngryHealth;
		public int bossAttackPerMove;
		public int bossAttackCount;
		public int[] bossAttackProbability;
		public int bossAngryAttackPerMove;
		public int bossAngryAttackCount;
		public int[] bossAngryAttackProbability;
		public int maxBossAttackCountOnScreen;
		public bool isHardLevel;
		public bool isMovingMoleGame;
		public int movingMoleTargetCount;
		public bool isTimerGame;
		public bool isMissionNormalGame;
		public bool iscaveBossGame;
		public float givenTime;
		public bool scoreRequiredWin;
		public bool scoreEndsGame;
		public bool shadesRequiredWin;
		public bool shadesEndsGame;
		public bool chocolateRequiredWin;
		public bool chocolateEndsGame;
		public bool typesRequiredWin;
		public bool typesEndsGame;
		public bool treasureRequiredWin;
		public bool treasureEndsGame;
		public int sinker1;
		public int sinker2;
		public int sinkerChanceToSpawn;
		public bool useTypeProbability;
		public bool effectAbsorberEnable;
		public int effectAbsorberGenerateInterval;
		public int effectAbsorberMinNumber;
		public int effectAbsorberMaxNumber;
		public int cavebossHealth;
		public int cavebossAttackInterval;
		public int cavebossAttackerDropProbability;
		public int cavebossAttackerMinNumber;
		public int cavebossAttackerMaxNumber;
		public int cavebossAttackMinNumber;
		public int cavebossAttackMaxNumber;
		public int[] cavebossAttackProbability;
		public int[] cavebossAttackerSpawnColumn;
		public int episodeIdx;
		public int effectAbsorberGenerateCount;
		public int missionNormalTargetCount;
		public int missionNormalGenerateCount;
		public int missionNormalGenerateInterval;
		public int missionNormalMinNumber;
		public int missionNormalMaxNumber;
		public bool missionNormalEnable;
		public int witchbossType;
		public int minwitchBossAttackCount;
		public int maxwitchBossAttackCount;
		public int witchbossActionPerMove;
		public int witchbossHealCount;
		public int[] witchbossAttackConvertProbability;
		public bool isFixedMultiBlocker;
		public bool isCageGame;
		public bool isEffectAbsorberGame;
		public int effectAbsorberTargetCount;
		public bool[] bossAttackBlocks;
		public int effectAbsorber2GenerateCount;
		public bool effectAbsorber2Enable;
		public int effectAbsorber2GenerateInterval;
		public int effectAbsorber2MinNumber;
		public int effectAbsorber2MaxNumber;
		public bool isClearBoosterEffectAbsorberGame;
		public int[] pieceStrengths;
		public int effectAbsorber2CollectGoal;
		public bool isClearColorMatchningBlockerGame;
		public int colorMatchBlockerTargetCount;
		public int sinker3;
		public int sinker4;
		public int[] blockerDirections;
		public int bombJumperFillingCount;
		public bool openerEnable;
		public int openerGenerateInterval;
		public int openerMinNumber;
		public int openerMaxNumber;
		public int openerGenerateCount;
		public bool isClearBoosterAffectedBlockerGame;
		public int boosterAffectedBlockerTargetNumber;
		public bool isClearBoosterEffectAbsorber2Game;
		public bool effectAbsorber3Enable;
		public int effectAbsorber3Interval;
		public int effectAbsorber3MinNumber;
		public int effectAbsorber3MaxNumber;
		public int effectAbsorber3GenerateCount;
		public int effectAbsorber3TargetNumber;
		public int sinker5;
		public int sinker6;
		public bool isClearBigBurstBlockerGame;
		public int[] puzzleTypes;
		public bool isClearHiddenGame;
		public int blockSpreaderCount;
		public int[] spreader;
		public bool isSpreaderGame;
		public bool[] isSelectedMice;
		public int[] puzzleGroupNumbers;
		public bool isClearPuzzleGame;
		public int puzzleTargetNumber;
		public int climberspawnInterval;
		public bool isScoreGame;
		#endregion

		#region Placement and progress
		/// <summary>
		/// Set by Root.Initialize: 1 for the first level of the first theme, then one more than the
		/// level before. It keeps counting across theme boundaries instead of restarting per theme.
		/// </summary>
		internal int globalIndex;
		/// <summary>
		/// The level just before in play order, which may belong to the previous theme. It is null
		/// only for the very first level, which is why Opened treats a null previous as open.
		/// </summary>
		internal Level previous;

		// Position in the theme's levels (0-based).
		public int Index { get; set; }

		// 1-based over all themes, in play order.
		public int GlobalIndex { get { return globalIndex; } }

		// The number shown as "Level n".
		public int ViewIndex { get { return globalIndex; } }

		// The first level is open, every other one once the level before it is cleared.
		public bool Opened { get { return previous == null || previous.record.Cleared; } }

		/// <summary>
		/// Passes the record's value straight through, so a level with a fresh record reads 0.
		/// </summary>
		public int StraightFailCount { get { return record.StraightFailCount; } }
		#endregion

		#region Goal counts from the board
		// Shade layers to clear: durability + 1 per shaded cell (-1 = none).
		public int backlayersCount
		{
			// Recomputed on every read; nothing is cached, so edits to backlayers show at once.
			get
			{
				// Example: backlayers {-1, 0, 2} gives 0 + 1 + 3 = 4 layers to clear.
				int count = 0;
				// A level with no backlayers array counts 0 rather than failing.
				if (backlayers != null)
					foreach (int durability in backlayers)
						if (durability > -1) count += durability + 1;
				return count;
			}
		}

		/// <summary>
		/// Each of these four counts the cells equal to one enum value. A null array gives 0.
		/// </summary>
		public int IncreaserCount { get { return Count(panels, (int)PANELS.INCREASER); } }
		public int ColorMatchblockerCount { get { return Count(panels, (int)PANELS.COLOR_MATCH_BLOCKER); } }
		public int MoveBombCount { get { return Count(pieces, (int)PIECES.MOVEBOMB); } }
		public int RandomChangerCount { get { return Count(pieces, (int)PIECES.RANDOM_CHANGER); } }

		// Durability of every cake cell (a panel's durability is its strength - 1).
		public int CakeCount
		{
			get
			{
				int count = 0;
				// Only indices present in both arrays are read, so a shorter strengths array
				// limits the count. Any panel value from BIG_BLOCKER_A to BIG_BLOCKER_D inclusive
				// counts, so the enum order decides which kinds are cakes. For example, two cake
				// cells of strengths 3 and 2 give 2 + 1 = 3.
				if (panels != null && strengths != null)
					for (int i = 0; i < panels.Length && i < strengths.Length; ++i)
						if (panels[i] >= (int)PANELS.BIG_BLOCKER_A && panels[i] <= (int)PANELS.BIG_BLOCKER_D)
							count += strengths[i] - 1;
				return count;
			}
		}

		/// <summary>
		/// Shared counter behind the per-kind goal counts. It compares raw ints, so callers cast
		/// their enum value first.
		/// </summary>
		static int Count(int[] cells, int value)
		{
			int count = 0;
			if (cells != null)
				foreach (int cell in cells)
					if (cell == value) ++count;
			return count;
		}
		#endregion
	}
}
