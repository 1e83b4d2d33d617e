/*
 * Tracks hits on the boss for each player move, lowers boss health through the game manager, and
 * runs the boss attack that throws pieces or panels onto random board cells. Relay events reset
 * the counters when a game starts and advance the move count on every player move. An attack first
 * picks a weighted record with GetBossAttackInfo. ThrowBlock then chooses the target boards,
 * builds a block for each with GetAttackBlock and flies it from the boss with AnimateThrowBlock.
 * ConvertBoard changes each target when its block lands. Subclasses supply the boss type, spawn,
 * move and shield rules, and can override the attack hooks, which do nothing by default.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

    public abstract class BossPiece : PieceDefinition {
        // 이동 횟수
        public int moveCount;
        /// <summary>
        /// Splash hits in the current streak. It is static, so every boss piece instance shares it.
        /// It resets on game ready, on damage, on a direct hit, or when a move passes without a
        /// splash hit.
        /// </summary>
        public static int continuousHitCount = 0;

        /// <summary>
        /// Cleared once the boss takes a point of damage, so further hits in the same move are
        /// ignored; set again on the next player move or by SetAvailableDestroy.
        /// </summary>
        private bool canDestroy = false;
        /// <summary>
        /// Set on damage so the next player move skips the idle animation once.
        /// </summary>
        private bool isSkipIdleAni = false;
        /// <summary>
        /// moveCount at the last splash hit.
        /// </summary>
        private int prevMoveBySplashHit;

        public abstract BOSS_TYPE Type { get; }

        public abstract bool CanSpawn (Point pt);

        // 보스 방어막 관련
        public abstract bool CanDemageBySplashHit ();  // 보스 방패 기능 사용시 이 값 수정

        public abstract bool CanDemageBySpecialPiece ();    // 보스 방패 기능 사용시 이 값 수정

        public abstract bool CanMove (Point pt);

        /// <summary>
        /// Subscribes to relay events only while enabled, so a disabled definition stops counting
        /// moves.
        /// </summary>
        private void OnEnable () {
            JMFRelay.OnGameReady += OnGameReady;
            JMFRelay.OnPlayerMove += OnPlayerMove;
        }

        private void OnDisable () {
            JMFRelay.OnGameReady -= OnGameReady;
            JMFRelay.OnPlayerMove -= OnPlayerMove;
        }

        private void OnGameReady () {
            continuousHitCount = 0;
            prevMoveBySplashHit = 0;
            moveCount = 0;
            canDestroy = true;
            isSkipIdleAni = false;
        }

        /// <summary>
        /// Does nothing while no boss exists. Otherwise counts the move, allows damage again for
        /// the new move, and plays idle unless a damaging hit asked to skip it once.
        /// </summary>
        private void OnPlayerMove () {
            if (Boss.Current == null) {
                return;
            }
            moveCount++;
            canDestroy = true;
            // The streak survives one move: a splash hit at move 3 keeps the count at move 4 (3 +
            // 1 < 4 is false) and loses it at move 5.
            if (prevMoveBySplashHit + 1 < moveCount) {
                continuousHitCount = 0;
            }
            if (isSkipIdleAni) {
                isSkipIdleAni = false;
            } else {
                Boss.Current.ShowAnimation ("idle");
            }
        }

        public void SetAvailableDestroy () {
            canDestroy = true;
        }

        /// <summary>
        /// Calls onComplete exactly once on every path. A non-splash hit deals one damage at once.
        /// Splash hits deal damage only when the streak reaches continuousHitCountForDemage: with
        /// 2, the first splash hit plays blackout and the second lowers health by one and restarts
        /// the streak.
        /// </summary>
        public void DestroyPiece (bool isSplashHit, int continuousHitCountForDemage, int matchColor,
            System.Action onComplete) {
            if (Boss.Current == null || Boss.Current.Dead) {
                if (onComplete != null) {
                    onComplete ();
                }
                return;
            }

            if (canDestroy) {
                if (isSplashHit) {
                    prevMoveBySplashHit = moveCount;
                    continuousHitCount++;
                    // 숫자로 연속 비교로 바귐
                    if (continuousHitCount >= continuousHitCountForDemage) {
                        continuousHitCount = 0;
                        canDestroy = false;
                        isSkipIdleAni = true;
                        // Health is never pushed below zero here.
                        if (JMFUtils.GM.BossHealth > 0) {
                            JMFUtils.GM.SetBossHealth (JMFUtils.GM.BossHealth - 1, matchColor);
                        }
                    } else {
                        Boss.Current.ShowAnimation ("blackout");
                    }
                } else {
                    continuousHitCount = 0;
                    canDestroy = false;
                    isSkipIdleAni = true;
                    if (JMFUtils.GM.BossHealth > 0) {
                        JMFUtils.GM.SetBossHealth (JMFUtils.GM.BossHealth - 1, matchColor);
                    }
                }
            }
            if (onComplete != null) {
                onComplete ();
            }
        }

        /// <summary>
        /// Caps the level's attack count (angry or normal) by the room left under
        /// maxBossAttackCountOnScreen. For example, 3 attacks, a cap of 5 and 4 blocks already on
        /// screen give min(1, 3) = 1; a board already over the cap gives 0.
        /// </summary>
        private int AttackCount () {
            int attackCount;
            if (Boss.Current.IsAngryIdleMode) {
                attackCount = GM.CurrentLevel.bossAngryAttackCount;
            } else {
                attackCount = GM.CurrentLevel.bossAttackCount;
            }
            int max = Mathf.Max (0, GM.CurrentLevel.maxBossAttackCountOnScreen - GetAttackCountOnScreen ());
            attackCount = Mathf.Min (max, attackCount);
            return attackCount;
        }

        // 새 판정을 끼워 넣고 싶을 때
        public virtual bool IsCustomThrowBlock () {
            return false;
        }

        /// <summary>
        /// By default this does no attack and only invokes the callback.
        /// </summary>
        public virtual void ThrowBlock (Dictionary<string, int> attackInfo, System.Action callback = null) {
            if (callback != null) {
                callback ();
            }
        }

        /// <summary>
        /// When targetBoards is null, targets are drawn at random from cells that have a basic
        /// panel and a matchable normal piece, up to attackCount. With no targets the callback runs
        /// at once. Otherwise the method records the attack move, plays the attack animation and
        /// sound, and throws one block per target.
        /// </summary>
        public virtual void ThrowBlock (List<Board> targetBoards, int attackCount, Dictionary<string, int> attackInfo, System.Action callback = null) {
            // 보드 가져오기
            if (targetBoards == null) {
                targetBoards = new List<Board> ();
                List<Board> candidates = new List<Board> ();
                foreach (Board board in GM.Boards) {
                    if (!(board.PND is BasicPanel)) {
                        continue;
                    }
                    if (!board.IsFilled) {
                        continue;
                    }
                    if (!(board.PD is NormalPiece)) {
                        continue;
                    }
                    if (!board.Piece.IsMatchable ()) {
                        continue;
                    }
                    candidates.Add (board);
                }
                // Each call adds the candidate at the given index and returns false once
                // attackCount runs out, signalling that no more targets are wanted.
                SeltaVex.BMTool.ExecuteForEachRandomIndex (0, candidates.Count - 1, (int index) => {
                    if (attackCount <= 0) {
                        return false;
                    }
                    targetBoards.Add (candidates[index]);
                    attackCount--;
                    return attackCount > 0;
                });
            }

            if (targetBoards.Count == 0) {
                if (callback != null) {
                    callback ();
                }
                return;
            }

            Boss.Current.PrevAttackMove = GM.Moves;
            Boss.Current.ShowAnimation ("attack");
            BMSoundHelper.Play ("yeti_attack");

            // color value 1이 RED
            int color = attackInfo["color"];
            // A color of 0 picks a random color from the level's color list. Otherwise the 1-based
            // level color becomes a 0-based index: 3 becomes 2, and 1 (red) becomes 0.
            if (color == 0) {
                color = GM.colorIndices[SeltaVex.BMTool.Rand (0, GM.colorIndices.Count)];
            } else {
                color = Mathf.Max (color - 1, 0);
            }

            // 블록 생성
            Board lastBoard = targetBoards[targetBoards.Count - 1];
            for (int i = 0; i < targetBoards.Count; i++) {
                Board target = targetBoards[i];

                GameObject attackBlock = GetAttackBlock (attackInfo, color, target.Panel[BoardPanel.TYPE.DEFAULT].transform.localScale);
				AnimateThrowBlock(attackBlock, target, (Board _bd) => {
                    ConvertBoard (_bd, attackInfo, color);
                    // A time bomb placed by the attack gets the level's default fall-back time, or
                    // 9 when the level sets none, and is flagged for a match check.
                    if (_bd.IsFilled && _bd.PD is TimeBombPiece) {
                        if (GM.CurrentLevel.defaultFallBackTime > 0) {
                            _bd.Piece.FallBackTime = GM.CurrentLevel.defaultFallBackTime;
                        } else {
                            _bd.Piece.FallBackTime = 9;
                        }
                        _bd.IsNeedMatchCheck = true;
                    }

                    if (lastBoard == _bd) {
                        if (callback != null) {
                            callback ();
                        }
                    }
                });
            }

        }

        /// <summary>
        /// With no targets the count comes from AttackCount; with explicit targets the count is
        /// unused and -1 is passed.
        /// </summary>
        public void ThrowBlock (List<Board> targetBoards, Dictionary<string, int> attackInfo, System.Action callback = null) {
            if (targetBoards == null) {
                ThrowBlock (targetBoards, AttackCount(), attackInfo, callback);
            } else {
                ThrowBlock (targetBoards, -1, attackInfo, callback);
            }
        }

        /// <summary>
        /// The block starts 3 units above the boss and 1 unit lower on z, at half scale. It flies
        /// to the target in 0.5 s while growing back to full scale in parallel (inserted at 0),
        /// then swells to 1.15 and back over 0.4 s. It stays on the ThrowBlock layer in flight. On
        /// completion it returns to Default and is handed back to BMPool, and only then is
        /// onComplete called with the target.
        /// </summary>
        public void AnimateThrowBlock (GameObject block, Board target, System.Action<Board> onComplete) {
            PriveLio.Diagnostics.Debugger.Assert (block != null, "GameManager.AnimateThrowBlock : Block is null.");
            PriveLio.Diagnostics.Debugger.Assert (target != null, "GameManager.AnimateThrowBlock : Board is null.");

            Vector3 originalScale = block.transform.localScale;
            Vector3 position = Boss.Current.transform.position;
            position.y += 3f;
            position.z -= 1f;
            block.transform.position = position;
            block.transform.localScale = originalScale * 0.5f;
            LayerMask throwBlockLayer = LayerMask.NameToLayer ("ThrowBlock");
            block.gameObject.layer = throwBlockLayer;
            Sequence sequence = new Sequence (new SequenceParms ().OnComplete (delegate {
                LayerMask defaultLayer = LayerMask.NameToLayer ("Default");
                block.gameObject.layer = defaultLayer;
                BMPool.Abandon (block);
                if (onComplete != null) {
                    onComplete (target);
                }
            }));
            TweenParms tweenParms = new TweenParms ().Prop ("position", target.Position).Ease (EaseType.EaseInQuad);
            sequence.Append(HOTween.To(block.transform, 0.5f, tweenParms));
            tweenParms = new TweenParms ().Prop ("localScale", originalScale)
                .Ease (EaseType.EaseInQuad);
            sequence.Insert(0, HOTween.To(block.transform, 0.5f, tweenParms));

            tweenParms = new TweenParms ().Prop ("localScale", originalScale * 1.15f).Ease (EaseType.EaseOutQuad);
            sequence.Append (HOTween.To (block.transform, 0.2f, tweenParms));

            tweenParms = new TweenParms ().Prop ("localScale", originalScale).Ease (EaseType.EaseInQuad);
            sequence.Append (HOTween.To (block.transform, 0.2f, tweenParms));

            sequence.Play();
        }

        // {"isPiece" : 0 or 1, "number" : number index, "color" : 0 or 1~5, "strength" : 0~3}
        public Dictionary<string, int> GetBossAttackInfo () {
            int sum = 0;
            int accrue = 0;

            int[] attackProbabilities;
            if (Boss.Current.IsAngryIdleMode) {
                attackProbabilities = GM.CurrentLevel.bossAngryAttackProbability;
            } else {
                attackProbabilities = GM.CurrentLevel.bossAttackProbability;
            }

            for (int i = 0, len = attackProbabilities.Length; i < len; i += 5) {
                sum += attackProbabilities[i + 4];
            }
            int rand = SeltaVex.BMTool.Rand (0, sum);
            int isPiece = 1;
            int number = -1;
            int color = -1;
            int strength = -1;
            for (int i = 0, len = attackProbabilities.Length; i < len; i += 5) {
                accrue += attackProbabilities[i + 4];
                if (rand < accrue) {
                    isPiece = attackProbabilities[i];
                    number = attackProbabilities[i + 1];
                    color = attackProbabilities[i + 2];
                    strength = attackProbabilities[i + 3];
                    break;
                }
            }
            Dictionary<string, int> resultData = new Dictionary<string, int> ();

            resultData.Add ("isPiece", isPiece);
            resultData.Add ("number", number);
            resultData.Add ("color", color);
            resultData.Add ("strength", strength);
            return resultData;
        }


        // 지정한 비트 판을 정해진 효과에 맞게 전환시켜줌
        public void ConvertBoard (Board bd, Dictionary<string, int> attackInfo, int color) {
            PriveLio.Diagnostics.Debugger.Assert (bd != null, "GameManager.ConvertBlockByBoss : Board is null.");

            if (attackInfo["isPiece"] == 1) {
                if (bd.Piece != null && bd.Piece.GO != null) {
                    bd.RemovePiece ();
                }
                PieceDefinition pd = GM.PieceTypes[attackInfo["number"]];
                bd.ResetPiece (pd, color);

            } else {
                PanelDefinition pnd = GM.PanelTypes[attackInfo["number"]];
                if (!pnd.IsFillable (null) && bd.Piece != null && bd.Piece.GO != null) {
                    bd.RemovePiece ();
                }
                if (bd.PND == pnd) {
                    int toBecomeDurability = Mathf.Min (bd.Panel.Durability + attackInfo["strength"] + 1, pnd.imageNames.Length - 1);
                    bd.ResetPanel (pnd, toBecomeDurability, null, color);
                } else {
                    bd.ResetPanel(pnd, attackInfo["strength"], null, color);
                }

            }

        }

        // info 참조해서 피스 생성
        public GameObject GetAttackBlock (Dictionary<string, int> attackInfo, int color, Vector3 scale) {
            GameObject block = null;

            // 피스인지 패널인지 판단해서 처리
            if (attackInfo["isPiece"] == 1) {
                PieceDefinition pd = GM.PieceTypes[attackInfo["number"]];
                block = BMPool.GetItem ("Piece", GM.transform);
                PIECETYPE type = GamePiece.GetPieceType (pd);
                block.GetComponent<Block> ().Init (type, color);

                // 폭판탄의 경우 fallbacktime을 조절해줌
                if (pd is TimeBombPiece) {
                    block.GetComponent<Block> ().TimeBombFallBackTime = GM.CurrentLevel.defaultFallBackTime;
                }
            } else {
                PanelDefinition pnd = GM.PanelTypes[attackInfo["number"]];
                string imageName;
                if (pnd is ColorIcingPanel) {
                    imageName = pnd.imageNames[color];
                } else {
                    imageName = pnd.imageNames[attackInfo["strength"]];
                }
                block = BMPool.GetItem(imageName, GM.transform);
            }
            block.transform.localScale = scale;
            return block;
        }

        // GetAttackCount 호출 전 보스의 공격 확률 체크!
        // 필드 내 공격으로 생성되는 블럭의 숫자 세기
        public int GetAttackCountOnScreen () {
            int[] attackProbabilities;
            if (Boss.Current.IsAngryIdleMode) {
                attackProbabilities = GM.CurrentLevel.bossAngryAttackProbability;
            } else {
                attackProbabilities = GM.CurrentLevel.bossAttackProbability;
            }

            int attackCountOnScreen = 0;
            for (int i = 0, len = attackProbabilities.Length; i < len; i += 5) {
                if (attackProbabilities[i] == 1) {
                    PieceDefinition pd = GM.PieceTypes[attackProbabilities[i + 1]];

                    foreach (Board bd in GM.Boards) {
                        if (bd.PD == pd) {
                            attackCountOnScreen++;
                        }
                    }
                } else {

                    PanelDefinition pd = GM.PanelTypes[attackProbabilities[i + 1]];

                    foreach (Board bd in GM.Boards) {
                        if (bd.PND == pd) {
                            attackCountOnScreen++;
                        }
                    }
                }

            }
            return attackCountOnScreen;
        }

        /// <summary>
        /// Default streak length for splash damage: two splash hits per point of damage.
        /// </summary>
        public virtual int GetContinousHitCountForDemage () {
            return 2;
        }

        /// <summary>
        /// By default a boss never starts an attack or an angry attack.
        /// </summary>
        public virtual bool CanStartAttack () { return false; }
        public virtual bool CanAngryAttack () { return false; }

        /// <summary>
        /// By default the boss does not move and calls back at once.
        /// </summary>
        public virtual void Move (List<Board> bossBds, System.Action callback) {
            if(callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Shows the boss form before calling back.
        /// </summary>
        public virtual void OnStartAction (System.Action callback) {
            Boss.Current.SetActiveBossForm(true);
            if (callback != null) {
                callback ();
            }
        }

        public virtual void OnAngryModeAction (System.Action callback) {
            if (callback != null) {
                callback ();
            }

            UnityEngine.Debug.Log ("BossPiece OnAngryModeAction");
        }

        public virtual void OnAttackAction (System.Action callback) {
            if (callback != null) {
                callback ();
            }

            UnityEngine.Debug.Log ("BossPiece OnAttack");
        }
        
        /// <summary>
        /// True when the board holds a piece that is not a boss piece.
        /// </summary>
        public bool IsValidBoard (Board bd) {
            if(bd.IsFilled && !(bd.PD is BossPiece)) {
                return true;
            }
            return false;
        }
    }
