/*
 * Holds the level editor's board, tool and spawn-setting references, and turns Level objects into
 * trimmed JSON level text. CustomSerialize first resets the fields that the level's mode flags or
 * board contents leave unused. It then serializes the Level with JsonWriter and strips the lines
 * that still carry those default values out of the text. DataMigration reads each listed level
 * from the A set, passes it through CustomSerialize and writes it under a shifted number in the B
 * set.
 */
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Data;

/// <summary>
/// Entering the scene builds the board of LECells and shows the level given; DoDataExchange
/// writes the board back into that level.
/// </summary>
public class LevelEditorSceneHandler : SingletonMonoBehaviour<LevelEditorSceneHandler>, IGameScene, IHandlerBase
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    private List<LECell> cells = new List<LECell>();
    private const float CELL_GAP_DISTANCE = 66.6f;
    /// <summary>
    /// The board is 9 by 9, which matches the fixed 81-entry scans of pieces and panels in
    /// CustomSerialize.
    /// </summary>
    private readonly Point boardSize = new Point(9, 9);
    public Transform cellContainer;
    public LECell cellMold;

    private List<LEItem> tools = new List<LEItem>();
    private Level level;
    private int levelIdx;

    public UnityEngine.UI.Toggle[] defaultSpawnToggles;
    public UnityEngine.UI.Toggle[] treasureSpawnToggles;
    public UnityEngine.UI.Toggle[] chameleonSpawnToggles;
    public UnityEngine.UI.Toggle[] blockerSpawnToggles;
    public UnityEngine.UI.Toggle[] glazerSpawnToggles;

    public LEItem[] pieces;
    public LEItem[] panels;
    public LEItem[] puzzles;
    public LEItem shade;
    public LEItem etc;
    public LEItem dropDirectionRoot;
    public LEItem[] bossBlockerRoot;
    public LEItem[] portal;
    public EditLevelConditions conditions;
    public EditWinningConditions winningConditions;

    public Text levelInfoLabel;
    public Text modifedLabel;

    private const float KEYBOARD_INPUT_DELAY = 0.4f;

    private bool needContinuousKey;
    private bool isClicked;
    private float inputHoldSec;

    /// <summary>
    /// Setting LevelIdx also copies the value into conditions.levelIndex and logs it; assigning the
    /// levelIdx field directly skips both.
    /// </summary>
    private int LevelIdx
    {
        get { return levelIdx; }
        set
        {
            levelIdx = value;
            this.conditions.levelIndex = levelIdx;
            Debug.Log("LevelIdx : "+value);
        }
    }
    #region IGameScene implementation

    /// <summary>
    /// Writes the cells into the level's arrays (cell k to array index ConvertFlipYIndex(k));
    /// puzzles, sinker goals, climber spawns and boss blockers become the lists the game reads.
    /// </summary>
    public void DoDataExchange()
    {
        int n = cells.Count;
        level.panels = new int[n];
        level.strengths = new int[n];
        level.backlayers = new int[n];
        level.pieces = new int[n];
        level.colors = new int[n];
        level.panelInfos = new string[n];
        level.conveyorInfos = new string[n];
        level.startPieces = new bool[n];
        level.dropDirections = new int[n];
        level.fallBackTime = new int[n];
        level.portalTypes = new int[n];
        level.portalIndices = new int[n];
        List<string> puzzleInfos = new List<string>();
        List<int> sinkerGoal = new List<int>(), climberSpawn = new List<int>(), startBlockers = new List<int>(), angryBlockers = new List<int>();

        foreach (LECell cell in cells)
        {
            int i = global::CustomSerialize.ConvertFlipYIndex(cell.Index);
            level.panels[i] = cell.panelIndex;
            level.strengths[i] = cell.pStrength;
            level.backlayers[i] = cell.backlayers;
            level.pieces[i] = cell.pieceIndex;
            level.colors[i] = cell.colorIndex;
            level.panelInfos[i] = cell.panelInfo;
            level.conveyorInfos[i] = cell.conveyorInfo;
            level.startPieces[i] = cell.startPiece;
            level.dropDirections[i] = cell.dropDirection;
            level.fallBackTime[i] = cell.FallbackTime;
            level.portalTypes[i] = cell.portalType;
            level.portalIndices[i] = cell.PortalIndex;

            if (!string.IsNullOrEmpty(cell.puzzleInfo))
                puzzleInfos.Add(cell.puzzleInfo);
            if (cell.hasTreaserGoal)
                sinkerGoal.AddRange(new[] { cell.X, cell.Y });
            if (cell.hasPenguinSpawn)
                climberSpawn.AddRange(new[] { cell.X, cell.Y });
            if (cell.isBossStartBlocker)
                startBlockers.Add(cell.Index);
            if (cell.isBossAngryBlocker)
                angryBlockers.Add(cell.Index);
        }

        level.puzzleInfos = puzzleInfos.Count > 0 ? puzzleInfos.ToArray() : null;
        level.sinkerGoal = sinkerGoal.Count > 0 ? sinkerGoal.ToArray() : null;
        level.climberSpawn = climberSpawn.Count > 0 ? climberSpawn.ToArray() : null;
        level.startBlockers = startBlockers.Count > 0 ? startBlockers.ToArray() : null;
        level.angryBlockers = angryBlockers.Count > 0 ? angryBlockers.ToArray() : null;
    }

    /// <summary>
    /// Builds the board once, then shows the Level given as param (a new, empty level when param
    /// is none).
    /// </summary>
    public void OnEnterScene(object param)
    {
        if (cells.Count == 0)
            MakeCells();

        LoadLevel(param as Level ?? new Level());
    }

    public void OnLeaveScene()
    {
    }

    #endregion

    /// <summary>
    /// One copy of cellMold per cell under cellContainer, CELL_GAP_DISTANCE apart around its
    /// centre, in board order (index x + 9y, y = 0 the bottom row), shared through LEHelper.Cells.
    /// </summary>
    private void MakeCells()
    {
        LEHelper.Cells = cells;

        for (int y = 0; y < boardSize.y; y++)
        {
            for (int x = 0; x < boardSize.x; x++)
            {
                LECell cell = Instantiate(cellMold, cellContainer);
                cell.name = "Cell" + cells.Count;
                cell.transform.localPosition = new Vector3(x - (boardSize.x - 1) * 0.5f, y - (boardSize.y - 1) * 0.5f, 0.0f) * CELL_GAP_DISTANCE;
                cells.Add(cell);
                cell.Init(cells.Count - 1);
                cell.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows lv on the board: each cell takes its entries of the level's arrays (array index
    /// ConvertFlipYIndex(k) for cell k; a missing array leaves the game's default) and then draws
    /// itself, once every cell holds its data, as a puzzle draws over its neighbours.
    /// </summary>
    private void LoadLevel(Level lv)
    {
        level = lv;
        LevelIdx = lv.GlobalIndex;
        conditions.Repaint();

        foreach (LECell cell in cells)
        {
            int i = global::CustomSerialize.ConvertFlipYIndex(cell.Index);
            cell.ResetAll();
            cell.panelIndex = At(lv.panels, i, 0);
            cell.pStrength = At(lv.strengths, i, -1);
            cell.backlayers = At(lv.backlayers, i, -1);
            cell.pieceIndex = At(lv.pieces, i, 0);
            cell.colorIndex = At(lv.colors, i, 0);
            cell.panelInfo = At(lv.panelInfos, i, null) ?? string.Empty;
            cell.conveyorInfo = At(lv.conveyorInfos, i, null) ?? string.Empty;
            cell.startPiece = At(lv.startPieces, i, true);
            cell.dropDirection = At(lv.dropDirections, i, 0);
            cell.FallbackTime = At(lv.fallBackTime, i, 0);
            cell.portalType = At(lv.portalTypes, i, 0);
            cell.PortalIndex = At(lv.portalIndices, i, 0);
            cell.hasTreaserGoal = HasPoint(lv.sinkerGoal, cell);
            cell.hasPenguinSpawn = HasPoint(lv.climberSpawn, cell);
            cell.isBossStartBlocker = lv.startBlockers != null && System.Array.IndexOf(lv.startBlockers, cell.Index) >= 0;
            cell.isBossAngryBlocker = lv.angryBlockers != null && System.Array.IndexOf(lv.angryBlockers, cell.Index) >= 0;
        }

        if (lv.puzzleInfos != null)
        {
            foreach (string info in lv.puzzleInfos)
                cells[PuzzleControl.ConvertToPuzzleInfo(info).CellIndex].puzzleInfo = info;
        }

        foreach (LECell cell in cells)
            cell.UpdateForLoadedLevelData();
    }

    private static T At<T>(T[] values, int i, T none)
    {
        return values != null && i < values.Length ? values[i] : none;
    }

    /// <summary>
    /// Whether the list of (x, y) pairs names the cell.
    /// </summary>
    private static bool HasPoint(int[] pairs, LECell cell)
    {
        for (int i = 0; pairs != null && i + 1 < pairs.Length; i += 2)
        {
            if (pairs[i] == cell.X && pairs[i + 1] == cell.Y)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The save button: the board goes into the level, and the level's trimmed JSON into its
    /// file of the A set, where DataMigration reads levels (the folder is made when missing).
    /// </summary>
    private void Save()
    {
        DoDataExchange();
        string file = string.Format("Assets/Data/text/A/split/{0}.txt", LevelIdx);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, this.CustomSerialize(level));
        Debug.Log("Saved " + file);
    }

    /// <summary>
    /// Changes lv in place before serializing, so the caller's Level keeps the resets after the
    /// call. Fields turned off by a flag get the defaults written here, and those defaults must
    /// match the literal text patterns stripped further down. For example, sinkerMaxOnScreen is set
    /// to 1 and later the line ending in ': 1,' is removed; if one side changes without the other,
    /// the line stays in the output.
    /// </summary>
    private string CustomSerialize(Level lv)
    {
        // numToGet is kept only for clear-normal-block levels.
        if(!lv.isClearNormalBlockGame)
        {
            lv.numToGet = null;
        }

        if(!lv.isCollectSinkerGame)
        {
            lv.sinkerEnable = false;
            lv.sinkerMaxOnScreen = 1;
            lv.sinkerGenerateInterval = 0;
            lv.sinkerGenerateCount = 0;
            lv.sinkerGoal = null;
            lv.sinkers = null;
            lv.treasureSpawnColumn = null;
        }

        if(!lv.moveBombEnable)
        {
            lv.moveBombGenerateInterval = 0;
            lv.moveBombMinNumber = 1;
            lv.moveBombMaxNumber = 1;
            lv.moveBombGenerateCount = 0;
        }

        // The scans below read exactly 81 entries, so pieces and panels must each hold at least a
        // full 9 by 9 board; a shorter array throws IndexOutOfRangeException.
        bool includeGlazer = false;

        // defaultFallBackTime is kept when any piece is a move bomb, when a boss level has a boss 3
        // panel, or when move bombs are on; otherwise it is zeroed and later stripped from
        // the text.
        if(lv.pieces != null)
        {
            for(int i = 0; i < 81; i++)
            {
                if(lv.pieces[i] == (int)PIECES.MOVEBOMB)
                {
                    includeGlazer = true;
                    break;
                }
            }
        }

        if(!includeGlazer && lv.isBossGame && lv.panels != null)
        {
            for(int i = 0; i < 81; i++)
            {
                if(lv.panels[i] == (int)PANELS.BOSS_3)
                {
                    includeGlazer = true;
                    break;
                }
            }
        }

        if(!includeGlazer && !lv.moveBombEnable)
        {
            lv.defaultFallBackTime = 0;
        }

        if(!lv.isCollectBoosterGame)
        {
            lv.specialPieces = null;
        }

        // A null or empty climberSpawn clears every climber setting and normalizes the array to
        // null, and the text stripping below tests for that null.
        if(lv.climberSpawn == null || lv.climberSpawn.Length <= 0)
        {
            lv.climberGenerateInterval = 0;
            lv.climberMaxOnScreen = 0;
            lv.climberTargetCount = 0;
            lv.climberSpawn = null;
        }

        if(!lv.randomchangerEnable)
        {
            lv.randomchangerGenerateInterval = 0;
            lv.randomchangerMinNumber = 1;
            lv.randomchangerMaxNumber = 1;
            lv.randomChangerGenerateCount = 0;
        }

        bool includeRandomChanger = false;

        if(lv.pieces != null)
        {
            for(int i = 0; i < 81; i++)
            {
                if(lv.pieces[i] == (int)PIECES.RANDOM_CHANGER)
                {
                    includeRandomChanger = true;
                    break;
                }
            }
        }

        // randomchangerConvertProbability survives if any one of these holds: boss mode, random
        // changer spawning, or a random changer piece on the board.
        if(!lv.isBossGame && !lv.randomchangerEnable && !includeRandomChanger)
        {
            lv.randomchangerConvertProbability = null;
        }

        if(!lv.chameleonEnable)
        {
            lv.chameleonGenerateInterval = 0;
            lv.chameleonMinNumber = 1;
            lv.chameleonMaxNumber = 1;
            lv.chameleonGenerateCount = 0;
            lv.chameleonSpawnColumn = null;
        }

        if(!lv.isBossGame)
        {
            lv.startBlockers = null;
            lv.angryBlockers = null;

            lv.bossHealth = 0;
            lv.bossAngryHealth = 0;
            lv.bossAttackPerMove = 1;
            lv.bossAttackCount = 1;
            lv.bossAttackProbability = null;

            lv.bossAngryAttackPerMove = 1;
            lv.bossAngryAttackCount = 1;
            lv.bossAngryAttackProbability = null;

            lv.maxBossAttackCountOnScreen = 1;
        }

        if(!lv.isClearBlockerGame)
        {
            lv.blockers = null;
        }

        if(!lv.isClearChameleonGame)
        {
            lv.chameleonTargetCount = 0;
        }

        if(!lv.isClearMultiColorBlocker)
        {
            lv.multiColorBlockerTargetCount = 0;
        }

        if(!lv.isClearHiddenPiece)
        {
            lv.hiddnePieceTargetCount = 0;
        }

        if(!lv.isClearFixedMultiBlocker)
        {
            lv.fixedMultiBlockerTargetCount = 0;
        }

        if(!lv.isMovingMoleGame)
        {
            lv.movingMoleTargetCount = 0;
        }

        if(!lv.doubleLifeEnable)
        {
            lv.doubleLifeGenerateInterval = 0;
            lv.doubleLifeMinNumber = 0;
            lv.doubleLifeMaxNumber = 0;
            lv.doubleLifeGenerateCount = 0;
            lv.doubleLifeSpawnColumn = null;
        }

        if(!lv.isSpecialItemOfferGame)
        {
            lv.collectedBlockForSpecialOffer = 0;
            lv.howManyTargetBlockForSpecialOffer = 0;
            lv.specialOfferBlock = 0;
        }

        // A list naming all nine columns is dropped; a shorter list is written out as given.
        if(lv.defaultSpawnColumn != null && lv.defaultSpawnColumn.Length == 9)
        {
            lv.defaultSpawnColumn = null;
        }

        if(!lv.isTwoTwoGame)
        {
            lv.twoTwoPieceCount = 0;
        }

        bool includeBlockSpreader = false;

        if(lv.panels != null)
        {
            for(int i = 0; i < 81; i++)
            {
                if(lv.panels[i] == (int)PANELS.BLOCK_SPREADER_AFTER_4_MATCH)
                {
                    includeBlockSpreader = true;
                    break;
                }
            }
        }

        if(!includeBlockSpreader)
        {
            lv.blockSpreaderGeneratePiece = 0;
            lv.blockSpreaderGenerateColor = 0;
        }

        bool includeSpecificBlock = false;

        if(lv.panels != null)
        {
            for(int i = 0; i < 81; i++)
            {
                if(lv.panels[i] == (int)PANELS.SPECIFIC_BLOCK_CREATOR_PANEL)
                {
                    includeSpecificBlock = true;
                    break;
                }
            }
        }

        if(!includeSpecificBlock)
        {
            lv.specificBlockGenerate = null;
        }

        // One enabled entry keeps the whole blockerInfos array, including its disabled entries;
        // only when none is enabled are blockerInfos and blockerSpawnColumn dropped.
        bool includeBlocker = false;

        if(lv.blockerInfos != null)
        {
            for(int i = 0; i < lv.blockerInfos.Length; i++)
            {
                if(lv.blockerInfos[i].enable)
                {
                    includeBlocker = true;
                    break;
                }
            }
        }

        if(!includeBlocker)
        {
            lv.blockerInfos = null;
            lv.blockerSpawnColumn = null;
        }

        // From here the JsonWriter output is edited as plain text, so every pattern below depends
        // on the writer's exact layout.
        string fileContents = JsonWriter.Serialize(lv);

        // These remove the two-character escape sequences backslash-n and backslash-t inside
        // string values. Real newline and tab characters in the layout are left alone, and the
        // per-line patterns below need them.
        fileContents = fileContents.Replace("\\n", string.Empty);
        fileContents = fileContents.Replace("\\t", string.Empty);

        // Each pattern matches one whole property line: a leading tab, the quoted name, the
        // default value, a comma and a newline. A line matches only when the writer uses one tab
        // of indent and one property per line; otherwise it stays in place. A property written
        // last in its object has no trailing comma and is not matched.
        if(!lv.isCollectSinkerGame)
        {
            fileContents = fileContents.Replace("\t\"sinkerEnable\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"sinkerMaxOnScreen\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"sinkerGenerateInterval\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"sinkerGenerateCount\": 0,\n", string.Empty);
        }

        if(!lv.moveBombEnable)
        {
            fileContents = fileContents.Replace("\t\"moveBombEnable\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"moveBombGenerateInterval\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"moveBombMinNumber\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"moveBombMaxNumber\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"moveBombGenerateCount\": 0,\n", string.Empty);
        }

        if(!includeGlazer && !lv.moveBombEnable)
        {
            fileContents = fileContents.Replace("\t\"defaultFallBackTime\": 0,\n", string.Empty);
        }

        if(lv.climberSpawn == null)
        {
            fileContents = fileContents.Replace("\t\"climberMaxOnScreen\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"climberTargetCount\": 0,\n", string.Empty);
        }

        if(!lv.randomchangerEnable)
        {
            fileContents = fileContents.Replace("\t\"randomchangerEnable\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"randomchangerGenerateInterval\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"randomchangerMinNumber\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"randomchangerMaxNumber\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"randomChangerGenerateCount\": 0,\n", string.Empty);
        }

        if(!lv.chameleonEnable)
        {
            fileContents = fileContents.Replace("\t\"chameleonEnable\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"chameleonGenerateInterval\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"chameleonMinNumber\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"chameleonMaxNumber\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"chameleonGenerateCount\": 0,\n", string.Empty);
        }

        if(!lv.isBossGame)
        {
            fileContents = fileContents.Replace("\t\"isBossGame\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"bossHealth\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"bossAngryHealth\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"bossAttackPerMove\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"bossAttackCount\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"bossAngryAttackPerMove\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"bossAngryAttackCount\": 1,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"maxBossAttackCountOnScreen\": 1,\n", string.Empty);
        }

        if(lv.climberSpawn == null)
        {
            fileContents = fileContents.Replace("\t\"climberGenerateInterval\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"climberMaxOnScreen\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"climberTargetCount\": 0,\n", string.Empty);
        }

        if(!lv.isClearChameleonGame)
        {
            fileContents = fileContents.Replace("\t\"isClearChameleonGame\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"chameleonTargetCount\": 0,\n", string.Empty);
        }

        if(!lv.isClearMultiColorBlocker)
        {
            fileContents = fileContents.Replace("\t\"isClearMultiColorBlocker\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"multiColorBlockerTargetCount\": 0,\n", string.Empty);
        }

        if(!lv.isClearHiddenPiece)
        {
            fileContents = fileContents.Replace("\t\"isClearHiddenPiece\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"hiddnePieceTargetCount\": 0,\n", string.Empty);
        }

        if(!lv.isClearFixedMultiBlocker)
        {
            fileContents = fileContents.Replace("\t\"isClearFixedMultiBlocker\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"fixedMultiBlockerTargetCount\": 0,\n", string.Empty);
        }

        if(!lv.isMovingMoleGame)
        {
            fileContents = fileContents.Replace("\t\"isMovingMoleGame\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"movingMoleTargetCount\": 0,\n", string.Empty);
        }

        if(!lv.doubleLifeEnable)
        {
            fileContents = fileContents.Replace("\t\"doubleLifeEnable\": false,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"doubleLifeGenerateInterval\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"doubleLifeMinNumber\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"doubleLifeMaxNumber\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"doubleLifeGenerateCount\": 0,\n", string.Empty);
        }

        if(!includeBlockSpreader)
        {
            fileContents = fileContents.Replace("\t\"blockSpreaderGeneratePiece\": 0,\n", string.Empty);
            fileContents = fileContents.Replace("\t\"blockSpreaderGenerateColor\": 0,\n", string.Empty);
        }

        if(!lv.isHardLevel)
        {
            fileContents = fileContents.Replace("\t\"isHardLevel\": false,\n", string.Empty);
            // This second pattern covers isHardLevel written as the last property, which has no
            // trailing comma.
            fileContents = fileContents.Replace(",\n\t\"isHardLevel\": false\n", "\n");
        }

        // These lines are stripped whenever the value is false or zero, whatever the other flags
        // say.
        fileContents = fileContents.Replace("\t\"isMaxMovesGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isClearUnderLayerGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isClearIncreaserGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isClearNormalBlockGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isCollectSinkerGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isCollectBoosterGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isClearClimberGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"allowedMoves\": 0,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isClearBlockerGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isClearBigBlokcerGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isClearCageGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isClearColorMatchBlocker\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isClearMoveBombGame\": false,\n", string.Empty);
        fileContents = fileContents.Replace("\t\"isClearRandomChangerGame\": false,\n", string.Empty);

        return fileContents;
    }

    /// <summary>
    /// For each level number a in levelA, finds the first position j in levelB where a + j &lt;
    /// levelB[j], then writes A/a.txt to B/(a + j).txt through CustomSerialize. Traced: a = 16
    /// fails at j = 0 (16 &lt; 16 is false) and passes at j = 1, giving 17; a = 31 passes at j = 2,
    /// giving 33; a = 416 passes only at j = 23, giving 439.
    /// </summary>
    void DataMigration()
    {
        List<int> levelA = new List<int>() { 16, 31, 61, 76, 91, 106, 136, 156, 216, 236, 256, 296, 336, 376,
            416, 456
        };

        List<int> levelB = new List<int>() { 16, 32, 48, 64, 80, 96, 112, 128, 144, 165, 186, 207, 228, 249,
            270, 291, 312, 333, 354, 375, 396, 417, 438, 459
        };

        // These relative paths resolve against the process working directory.
        string pathB = @"Assets/Data/text/B/split";
        string pathA = @"Assets/Data/text/A/split";
        int max = levelB.Count - 1;

        for(int i = 0; i < levelA.Count; i++)
        {
            int index = -1;

            for(int j = 0; j < levelB.Count; j ++)
            {
                if(levelA[i] + j < levelB[j])
                {
                    index = j;
                    break;
                }
            }

            // When no position passes, the level is skipped; for a = 456 the last check, 479 <
            // 459, fails, so nothing is written.
            if(index > -1)
            {
                string fileA = string.Format("{0}/{1}.txt", pathA, levelA[i]);
                string fileB = string.Format("{0}/{1}.txt", pathB, levelA[i] + index);

                // A missing source file makes File.ReadAllText throw, which stops the remaining
                // levels; an existing target file is overwritten by WriteAllText.
                Level lv = JsonReader.Deserialize<Level>(System.IO.File.ReadAllText(fileA));
                string fileContents = this.CustomSerialize(lv);

                System.IO.File.WriteAllText(fileB, fileContents);
                Debug.Log(fileA+" -> "+fileB);
            }
        }
    }
}
