/*
 * Base class for boss panels that cover several cells, where each cell's Info.Index locates the
 * root cell whose Panel component handles destruction. An attack flows through these members in
 * order. GetBossAttackInfo draws a weighted entry from the level's probability table. AttackCount
 * caps the number of throws by what is already on screen, and ThrowBlock picks random normal,
 * matchable cells. GetAttackBlock takes a pooled block, AnimateThrowBlock flies it from above the
 * boss, and ConvertBoard applies it to the cell when the tween completes. Subclasses supply the
 * abstract traits and may override the attack hooks and throw logic.
 */
using System;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using Holoville.HOTween.Core;
using PriveLio.Extensions;
using SeltaVex;
using Holoville.HOTween;
using UnityEngine;

public abstract class BossPanel : PanelDefinition
{
    public class Info
    {
        /// <summary>
        /// Read from JSON by ConvertToPanelInfo. It gives the cell's position relative to the root
        /// cell of the boss footprint.
        /// </summary>
        public int Index { get; set; }
    }

    public abstract BOSS_TYPE Type { get; }
    public abstract bool HasBackground();
    public abstract bool CanDemageBySplashHit();
    public abstract bool CanDemageBySpecialPiece();
    public abstract bool IsDestroyAfterDie();

    public void SetAvailableDestroy(BoardPanel bp)
    {
        BoardPanel rootBP = GetRootBoardPanel(bp);
        Panel panel = rootBP.GO.GetComponent<Panel>();
        panel.SetBossPanelDestroyAvailbility();
    }

    public void DestroyPanel(BoardPanel bp, Point hitPoint, int matchColor, bool force, Action onComplete)
    {
        // 루트 Panel bp
        BoardPanel rootBP = GetRootBoardPanel(bp);
        Panel panel = rootBP.GO.GetComponent<Panel>();
        panel.DestroyBossPanel(bp, hitPoint, matchColor, force, onComplete);
    }

    /// <summary>
    /// Indices 1 to 5 map to the root at left, below, below-left, two left, and two left then
    /// below. This implies a footprint three wide and two tall with the root at its lower-left. Any
    /// other index, including 0, makes the cell its own root.
    /// </summary>
    public BoardPanel GetRootBoardPanel(BoardPanel bp)
    {
        BossPanel.Info info = bp.info as BossPanel.Info;
        switch (info.Index)
        {
            case 1: Debugger.Assert(bp.Owner.Left != null,                  "BossPanel.GetRootCake : L board is null.");                return bp.Owner.Left.Panel;
            case 2: Debugger.Assert(bp.Owner.Bottom != null,                "BossPanel.GetRootCake : B board is null.");                return bp.Owner.Bottom.Panel;
            case 3: Debugger.Assert(bp.Owner.Bottom != null,                "BossPanel.GetRootCake : B board is null.");
                    Debugger.Assert(bp.Owner.Bottom.Left != null,           "BossPanel.GetRootCake : BL board is null.");               return bp.Owner.Bottom.Left.Panel;
            case 4: Debugger.Assert(bp.Owner.Left.Left != null,             "BossPanel.GetRootCake : LL board is null.");               return bp.Owner.Left.Left.Panel;
            case 5: Debugger.Assert(bp.Owner.Left.Left.Bottom != null,      "BossPanel.GetRootCake : LLB board is null.");              return bp.Owner.Left.Left.Bottom.Panel;
        }
        return bp;
    }

    #region Behaviour

    public virtual bool CanStartAttack()
    {
        return false;
    }

    public virtual bool CanAngryAttack()
    {
        return false;
    }

    public virtual void OnStartAction(Action callback)
    {
        if (callback != null)
            callback();
    }

    public virtual void OnAngryModeAction(Action callback)
    {
        if (callback != null)
            callback();
    }

    public virtual void OnAttackAction(Action callback)
    {
        if (callback != null)
            callback();
    }

    /// <summary>
    /// For example, with bossAttackCount 4, a screen maximum of 6 and 3 attack blocks already
    /// present, the offset is 3 and 3 throws happen. When the screen count exceeds the maximum,
    /// Mathf.Max clamps the result to 0.
    /// </summary>
    int AttackCount()
    {
        int attackCount;
        if (Boss.Current.IsAngryIdleMode)
            attackCount = GM.CurrentLevel.bossAngryAttackCount;
        else
            attackCount = GM.CurrentLevel.bossAttackCount;
        int offsetAttackCount = Mathf.Max(0, GM.CurrentLevel.maxBossAttackCountOnScreen - GetAttackCountOnScreen());
        attackCount = Mathf.Min(offsetAttackCount, attackCount);

        return attackCount;
    }

    public virtual bool IsCustomThrowBlock()
    {
        return false;
    }

    public virtual void ThrowBlock(Dictionary<string, int> attackInfo, Action callback = null)
    {
        if (callback != null)
            callback();
    }

    public virtual void ThrowBlock(List<Board> targetBoards, int attackCount, Dictionary<string, int> attackInfo, Action callback = null)
    {
        // Only a null list is filled here. Candidates are basic-panel cells holding a matchable
        // NormalPiece. The random iteration stops once attackCount reaches 0, so each candidate is
        // picked at most once.
        if (targetBoards == null)
        {
            targetBoards = new List<Board>();
            List<Board> candidates = new List<Board>();
            foreach (Board bd in GM.Boards)
            {
                if (!(bd.PND is BasicPanel))
                    continue;
                if (!bd.IsFilled)
                    continue;
                if (!(bd.PD is NormalPiece))
                    continue;
                if (!bd.Piece.IsMatchable())
                    continue;

                candidates.Add(bd);
            }
            BMTool.ExecuteForEachRandomIndex(0, candidates.Count - 1, (index) =>
            {
                if (attackCount <= 0)
                    return false;
                targetBoards.Add(candidates[index]);
                attackCount--;
                return attackCount > 0;
            });
        }

        // With no targets, the callback fires at once, yet the move is still recorded and the
        // attack animation and sound still play before the method returns.
        if (targetBoards.Count == 0 && callback != null)
            callback();

        // 효과 빈도 조정
        Boss.Current.PrevAttackMove = GM.Moves;

        Boss.Current.ShowAnimation("attack");
        BMSoundHelper.Play("yeti_attack");

        // In the table, colour 0 asks for a random colour from GM.colorIndices. Any other value is
        // one-based and shifted down, so 3 becomes 2.
        int color = attackInfo["color"];
        if (color == 0)
            color = GM.colorIndices[BMTool.Rand(0, GM.colorIndices.Count)];
        else
            color = Mathf.Max(color - 1, 0);

        if (targetBoards.Count == 0)
            return;

        // The callback is invoked from the completion handler of the last listed target only, not
        // from each throw.
        Board lastBoard = targetBoards[targetBoards.Count - 1];
        for (int i = 0; i < targetBoards.Count; ++i)
        {
            Board board = targetBoards[i];
            GameObject attackBlock = GetAttackBlock(attackInfo, color, board.Panel[BoardPanel.TYPE.DEFAULT].transform.localScale);
            AnimateThrowBlock(attackInfo, attackBlock, board, color, (param) =>
            {
                Dictionary<string, object> paramMap = (Dictionary<string, object>)param;
                Board target = (Board)paramMap["board"];

                ConvertBoard(target, attackInfo, color);

                if (target.IsFilled && target.PD is TimeBombPiece)
                {
                    // A thrown time bomb gets the level's default fallback time when positive,
                    // otherwise 9, and its cell is flagged for a match check.
                    if (GM.CurrentLevel.defaultFallBackTime > 0)
                        target.Piece.FallBackTime = GM.CurrentLevel.defaultFallBackTime;
                    else
                        target.Piece.FallBackTime = 9;

                    target.IsNeedMatchCheck = true;
                }

                if(lastBoard == target)
                {
                    if(callback != null)
                        callback();
                }
            });
        }
    }

    public void ThrowBlock(List<Board> targetBoards, Dictionary<string, int> attackInfo, Action callback = null)
    {
        // A null list lets ThrowBlock choose targets with the capped AttackCount. A given list is
        // used as is, so the count of -1 is never read.
        if(targetBoards == null)
            ThrowBlock(targetBoards, AttackCount(), attackInfo, callback);
        else
            ThrowBlock(targetBoards, -1, attackInfo, callback);
    }

    public void AnimateThrowBlock(Dictionary<string, int> attackInfo, GameObject block, Board target, int color, Action<object> onComplete)
    {
        Debugger.Assert(block != null, "GameManager.AnimateThrowBlock : Block is null.");
        Debugger.Assert(target != null, "GameManager.AnimateThrowBlock : Board is null.");

        // The block starts 3 units above the boss and 2 nearer on z, at half scale. It moves for
        // 0.5 s while growing back to full scale in parallel, overshoots to 1.15 in 0.2 s, and
        // settles back in 0.2 s, for 0.9 s in all. On completion the block is returned to the pool
        // before onComplete runs.
        Vector3 scale = block.transform.localScale;
        Vector3 bossPos = Boss.Current.transform.position;
        bossPos.y += 3f;
        bossPos.z -= 2f;
        block.transform.position = bossPos;
        block.transform.localScale = scale * 0.5f;

        Holoville.HOTween.Sequence seq = new Holoville.HOTween.Sequence(new SequenceParms().OnComplete(() =>
        {
            BMPool.Abandon(block);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("board", target);
            param.Add("color", color);

            if (onComplete != null)
                onComplete(param);
        }));

        TweenParms posParms = new TweenParms().Prop("position", target.Position).Ease(EaseType.EaseInQuad);
        seq.Append(HOTween.To(block.transform, 0.5f, posParms));

        TweenParms scaleParms = new TweenParms().Prop("localScale", scale).Ease(EaseType.EaseInQuad);
        seq.Insert(0.0f, HOTween.To(block.transform, 0.5f, scaleParms));

        scaleParms = new TweenParms().Prop("localScale", scale * 1.15f).Ease(EaseType.EaseOutQuad);
        seq.Append(HOTween.To(block.transform, 0.2f, scaleParms));

        scaleParms = new TweenParms().Prop("localScale", scale).Ease(EaseType.EaseInQuad);
        seq.Append(HOTween.To(block.transform, 0.2f, scaleParms));

        seq.Play();
    }

    public Dictionary<string, int> GetBossAttackInfo()
    {
        int total = 0;
        int sum = 0;
        int[] attackProbabilities;
        if (Boss.Current.IsAngryIdleMode)
            attackProbabilities = GM.CurrentLevel.bossAngryAttackProbability;
        else
            attackProbabilities = GM.CurrentLevel.bossAttackProbability;

        // Entries are five ints each: isPiece, number, color, strength and weight. The draw takes
        // the first entry whose running weight sum exceeds rand. For example, with weights 30 and
        // 70 and a rand of 45, the sums are 30 and then 100, so the second entry wins.
        for (int i = 0, cnt = attackProbabilities.Length; i < cnt; i += 5)
            total += attackProbabilities[i + 4];

        int rand = BMTool.Rand(0, total);

        // These defaults are returned unchanged when no entry is chosen.
        int isPiece = 1;
        int number = -1;
        int color = -1;
        int strength = -1;
        for (int i = 0, cnt = attackProbabilities.Length; i < cnt; i += 5)
        {
            sum += attackProbabilities[i + 4];
            if (rand < sum)
            {
                isPiece = attackProbabilities[i];
                number = attackProbabilities[i + 1];
                color = attackProbabilities[i + 2];
                strength = attackProbabilities[i + 3];
                break;
            }
        }

        Dictionary<string, int> attackInfo = new Dictionary<string, int>();           
        attackInfo.Add("isPiece", isPiece);
        attackInfo.Add("number", number);
        attackInfo.Add("color", color);
        attackInfo.Add("strength", strength);

        return attackInfo;
    }

    public void ConvertBoard(Board bd, Dictionary<string, int> attackInfo, int color)
    {
        Debugger.Assert(bd != null, "GameManager.ConvertBlockByBoss : Board is null.");
        
        // A piece attack removes any existing piece before resetting the cell. A panel attack
        // removes the piece only when the new panel cannot hold one.
        if (attackInfo["isPiece"] == 1)
        {
            if (bd.Piece != null && bd.Piece.GO != null)
                bd.RemovePiece();
            PieceDefinition pNext = GM.PieceTypes[attackInfo["number"]];
            bd.ResetPiece(pNext, color);
        }
        else
        {
            PanelDefinition pNext = GM.PanelTypes[attackInfo["number"]];
            if (!pNext.IsFillable(null) && bd.Piece != null && bd.Piece.GO != null)
                bd.RemovePiece();

            if (bd.PND == pNext)
            {
                // The same panel type stacks durability, capped at the last image index. For
                // example, durability 1, strength 0 and 4 images give min(2, 3) = 2. A different
                // panel type starts at strength.
                int durability = Mathf.Min(bd.Panel.Durability + attackInfo["strength"] + 1, pNext.imageNames.Length - 1);
                bd.ResetPanel(pNext, durability, null, color);
            }
            else
                bd.ResetPanel(pNext, attackInfo["strength"], null, color);
        }
    }

    public GameObject GetAttackBlock(Dictionary<string, int> attackInfo, int color, Vector3 scale)
    {
        GameObject attackBlock = null;

        if (attackInfo["isPiece"] == 1)
        {
            PieceDefinition pNext = GM.PieceTypes[attackInfo["number"]];
            PIECETYPE pType = GamePiece.GetPieceType(pNext);
            // Pooled items are parented to GM.transform. They are sized from the target cell's
            // default panel scale, which AnimateThrowBlock then halves.
            attackBlock = BMPool.GetItem("Piece", GM.transform);
            attackBlock.GetComponent<Block>().Init(pType, color);

            if (pNext as TimeBombPiece != null)
            {
                // The fallback rule matches ThrowBlock, so the flying bomb shows the same time it
                // receives on landing.
                if (GM.CurrentLevel.defaultFallBackTime > 0)
                    attackBlock.GetComponent<Block>().TimeBombFallBackTime = GM.CurrentLevel.defaultFallBackTime;
                else
                    attackBlock.GetComponent<Block>().TimeBombFallBackTime = 9;
            }
        }
        
        else
        {
            PanelDefinition pNext = GM.PanelTypes[attackInfo["number"]];
            PANELTYPE tType = BoardPanel.GetPanelType(pNext);
            attackBlock = BMPool.GetItem("Panel", GM.transform);
            int durability = attackInfo["strength"];
            int pieceColorIndex = color;            
            attackBlock.GetComponent<Panel>().Init(tType, durability, pieceColorIndex, null);
        }

        attackBlock.transform.localScale = scale;

        return attackBlock;
    }

    public int GetAttackCountOnScreen()
    {
        int[] attackProbabilities;
        if (Boss.Current.IsAngryIdleMode)
            attackProbabilities = GM.CurrentLevel.bossAngryAttackProbability;
        else
            attackProbabilities = GM.CurrentLevel.bossAttackProbability;
        
        int attackCount = 0;
        // For each table entry, every board whose piece or panel definition equals that entry's
        // type is counted. A type listed in several entries is counted once per entry.
        for (int i = 0, cnt = attackProbabilities.Length; i < cnt; i += 5)
        {
            if (attackProbabilities[i] == 1)
            {
                PieceDefinition pNext = GM.PieceTypes[attackProbabilities[i + 1]];
                foreach (var bd in GM.Boards)
                {
                    if (bd.PD == pNext)
                        attackCount++;
                }
            }
            else
            {
                PanelDefinition pNext = GM.PanelTypes[attackProbabilities[i + 1]];
                foreach (var bd in GM.Boards)
                {
                    if (bd.PND == pNext)
                        attackCount++;
                }
            }
        }

        return attackCount;
    }

    /// <summary>
    /// A random cell that isValid accepts, each cell tried once; null when none does, so a board
    /// with no room for the boss cannot hang the search.
    /// </summary>
    public static Board GetRandomBoard(Func<Board, bool> isValid)
    {
        Board found = null;
        // Each try overwrites found, so it stays non-null only when the search stopped on an
        // accepted cell.
        BMTool.ExecuteForEachRandomIndex(0, 80, (index) =>
        {
            Board bd = JMFUtils.GM[index % GameManager.WIDTH, index / GameManager.WIDTH];
            found = isValid(bd) ? bd : null;
            return found == null;
        });
        return found;
    }

    public bool IsValidBoard(Board bd)
    {
        // Exact type checks exclude the empty, creator and invisible panels, while the `as` test
        // rejects every BossPanel subclass.
        if (bd.PND.GetType().Equals(typeof(EmptyPanel))
            || bd.PND.GetType().Equals(typeof(CreatorPanel))
            || bd.PND.GetType().Equals(typeof(CreatorSpiralPanel))
            || bd.PND.GetType().Equals(typeof(CreatorPiecePanel))
            || bd.PND as BossPanel != null
            || bd.PND.GetType().Equals(typeof(InvisibleObstructionPanel)))
            return false;

        return true;
    }
    #endregion

    public override object ConvertToPanelInfo(string data)
    {
        // The data must be non-empty JSON describing a BossPanel.Info.
        Debugger.Assert(!string.IsNullOrEmpty(data));

        return JsonFx.Json.JsonReader.Deserialize<BossPanel.Info>(data);
    }
}
