/*
 * A blocker that spawns from set columns under the level's blocker rules and leaves a caramel
 * panel when cleared. Player moves advance interval while the number of these blockers on the
 * board is below maxCount. CanSpawn allows a spawn once interval reaches the configured gap, using
 * up spawnableCount. When the board settles after a spawn, OnBoardStable restarts the interval and
 * refills spawnableCount, and OnGameReady resets all of it when a game starts.
 */
using Holoville.HOTween;
using UnityEngine;

// Interval
// 초콜릿 스폰 간격.
public class ChocolateCaramelPiece : BlockerPiece {
    private bool spawned;
    [System.NonSerialized]
    private int interval;
    [System.NonSerialized]
    private int spawnableCount;

    public override BLOCKER_TYPE Type { get { return BLOCKER_TYPE.INCREASER_HOLDER; } }
    public override int AfterPieceIndex { get { return -1; } }

    private void OnEnable () {
        JMFRelay.OnGameReady += OnGameReady;
        JMFRelay.OnPlayerMove += OnPlayerMove;
        JMFRelay.OnBoardStable += OnBoardStable;
    }

    private void OnDisable () {
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnPlayerMove -= OnPlayerMove;
        JMFRelay.OnBoardStable -= OnBoardStable;
    }

    private void OnGameReady () {
        if (JMFUtils.GM.CurrentLevel.blockerInfos == null) {
            return;
        }
        spawned = false;
        interval = 0;
        // Configured spawn counts of 0 or less are treated as 1, so at least one spawn is allowed
        // each time the count is refilled.
        spawnableCount = Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[(int)Type].spawnCount) ;
    }

    private void OnPlayerMove () {
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null) {
			return;
		}
		if (Block.TotalCount_IncreaseHolder < JMFUtils.GM.CurrentLevel.blockerInfos[(int) Type].maxCount) {
			interval++;
		}
	}

    private void OnBoardStable () {
        if (JMFUtils.GM.CurrentLevel.blockerInfos == null) {
            return;
        }
        spawnableCount = Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[(int)Type].spawnCount);
        if (spawned) {
            interval = 0;
            spawned = false;
        }
    }

    public override float ShowDestroyEffect (GamePiece gp, PieceDefinition hitPD) {
        // Only a non-special hit leaves a caramel panel, which pops in from quarter scale; line
        // and bomb hits only crush the blocker.
        if (!(hitPD is VerticalPiece || hitPD is HorizontalPiece || hitPD is XPiece || hitPD is BombPiece)) {
            gp.Owner.ResetPanel(JMFUtils.GM.GetPanelType<CaramelPanel>(), 0, null);
            Vector3 originalScale = gp.Owner.Panel.GO.transform.localScale;
            gp.Owner.Panel.GO.transform.localScale = originalScale * 0.25f;
            TweenParms tweenParms = new TweenParms().Prop("localScale", originalScale).Ease(EaseType.EaseOutBack);
            HOTween.To(gp.Owner.Panel.GO.transform, 0.5f, tweenParms);
            CaramelPanel.IsCreatedThisTurn = true;
        }
        BMSoundHelper.Play("dounut_destroy");
        EffectManager.ins.CrushIncreaserHolder(gp.Position);
        return 0.2f;
    }

    /// <summary>
    /// Checks in order: blockers are enabled, interval is reached, the total is below maxCount (0
    /// counts as 1), and the cell lies on a listed spawn line.
    /// </summary>
    public override bool CanSpawn (Point pt) {
        int i = (int)Type;

        if (JMFUtils.GM.CurrentLevel.blockerInfos == null) {
            return false;
        }
        if (!JMFUtils.GM.CurrentLevel.blockerInfos[i].enable) {
            return false;
        }
        if (interval < JMFUtils.GM.CurrentLevel.blockerInfos[i].interval) {
            return false;
        }
        if (Block.TotalCount_IncreaseHolder >= Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[i].maxCount)) {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.blockerSpawnColumn == null) {
            // A missing spawn column list falls back to the level default and is written back into
            // the level.
            JMFUtils.GM.CurrentLevel.blockerSpawnColumn = JMFUtils.GM.CurrentLevel.defaultSpawnColumn;
        }
        bool onSpawnLine = false;
        JMF_DIRECTION dropDirection = JMFUtils.GM[pt].dropDirection;
        foreach(var num in JMFUtils.GM.CurrentLevel.blockerSpawnColumn) {
            // Up or down drops compare the list with the column (X); sideways drops compare it
            // with the row (Y).
            if (dropDirection == JMF_DIRECTION.UP || dropDirection == JMF_DIRECTION.DOWN) {
                if (num == pt.X) {
                    onSpawnLine = true;
                    break;
                }
            } else {
                if (num == pt.Y) {
                    onSpawnLine = true;
                    break;
                }
            }
        }
        if (!onSpawnLine) {
            return false;
        }
        
        // 초콜릿 갯수가 스폰 최소 갯수보다 작은 경우. 스폰.
        if (Block.TotalCount_IncreaseHolder < Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[i].minCount)) {
            // A spawn below minCount happens whatever spawnableCount holds and still lowers it.
            // For example, minCount 2 with one blocker on the board always spawns.
            spawnableCount--;
            spawned = true;
            return true;
        }
        // 갯수가 허용치보다 크지 못하다면.
        if (spawnableCount > 0) {
            spawnableCount--;
            spawned = true;
            return true;
        }
        return false;
    }
}
