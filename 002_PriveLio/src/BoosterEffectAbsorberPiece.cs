/*
 * Decides when a booster-effect absorber may spawn, using counters driven by game relay events.
 * Player moves raise a move counter while fewer absorbers than the level maximum are on the board.
 * Each stable board refills the per-settle spawn allowance and, after a spawn, resets the move
 * counter. Destroying any absorber blocks spawning through the static flag until the next stable
 * board. GetSpawnableDefinition returns this definition only when the level enables absorbers and
 * IsChanceOfSpawn passes.
 */
using UnityEngine;

public class BoosterEffectAbsorberPiece : PieceDefinition
{
    /// <summary>
    /// Static, so it is shared by every instance. OnPieceDestroy sets it, and OnGameReady and
    /// OnBoardStable clear it.
    /// </summary>
    public static bool DestroyedThisTurn { get; private set; }

    bool spawned;
    /// <summary>
    /// Counts moves only while the live absorber total is below the level maximum. It resets to 0
    /// at game start and at the first stable board after a spawn.
    /// </summary>
    int moveForSpiralSnow;
    /// <summary>
    /// The number of spawns still allowed before the board next settles.
    /// </summary>
    int spawnableCount;

    public override int GetColorIndex()
    {
        return 0;
    }

    void OnEnable()
    {
        // Subscriptions are added here and removed in OnDisable, so handlers do not pile up across
        // enable cycles.
        JMFRelay.OnGameReady    += OnGameReady;
        JMFRelay.OnPlayerMove   += OnPlayerMove;
        JMFRelay.OnBoardStable  += OnBoardStable;
    }

    void OnDisable()
    {
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnPlayerMove -= OnPlayerMove;
        JMFRelay.OnBoardStable -= OnBoardStable;
    }

    void OnGameReady()
    {
        spawned = false;
        moveForSpiralSnow = 0;
        DestroyedThisTurn = false;
        // Mathf.Max keeps at least one spawn per settle even when the level's generate count is 0.
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.effectAbsorberGenerateCount);
    }

    void OnPlayerMove()
    {
        if (Block.TotalCount_BoosterEffectAbsorber < JMFUtils.GM.CurrentLevel.effectAbsorberMaxNumber)
            moveForSpiralSnow++;
    }

    void OnBoardStable()
    {
        DestroyedThisTurn = false;
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.effectAbsorberGenerateCount);

        if (spawned)
        {
            moveForSpiralSnow = 0;
            spawned = false;
        }
    }

    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        DestroyedThisTurn = true;
        if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
            BMSoundHelper.Play("spiralsnow_destroy");
        return destroyScore;
    }

    public override PieceDefinition GetSpawnableDefinition(Point pt)
    {
        if (!JMFUtils.GM.CurrentLevel.effectAbsorberEnable)
            return null;
        return IsChanceOfSpawn() ? this : null;
    }

    public override bool IsChanceOfSpawn()
    {
        // Checks run in order: recent destruction, move interval, then the maximum. While the
        // board holds fewer than the minimum, a spawn is granted even when spawnableCount is
        // already 0, and the count may go negative. For example, with interval 3, minimum 1 and no
        // absorbers present, the fourth call after three counted moves still spawns.
        if (DestroyedThisTurn) return false;
        if (moveForSpiralSnow < JMFUtils.GM.CurrentLevel.effectAbsorberGenerateInterval) return false;
        if (Block.TotalCount_BoosterEffectAbsorber >= Mathf.Max(1, JMFUtils.GM.CurrentLevel.effectAbsorberMaxNumber)) return false;
        if (Block.TotalCount_BoosterEffectAbsorber < Mathf.Max(1, JMFUtils.GM.CurrentLevel.effectAbsorberMinNumber))
        {
            spawnableCount--;
            spawned = true;
            return true;
        }
        if (spawnableCount > 0)
        {
            spawnableCount--;
            spawned = true;
            return true;
        }
        return false;
    }

    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
    {
        // A fixed 0.2-second destroy effect.
        return 0.2f;
    }
}
