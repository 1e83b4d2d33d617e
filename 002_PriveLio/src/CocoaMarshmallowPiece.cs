/*
 * A collectible piece that, when matched, hides and reappears on another shaded cell instead of
 * being destroyed, until no shade is left. Hide records the board in the static hideBds list. If
 * any shaded cell exists it plays the hide animation and removes the piece; otherwise it destroys
 * the piece for good. CheckHideMarshMallow starts CoShow for each hidden board. CoShow waits for a
 * stable board and shows the piece on a random shaded cell that does not already hold one, or
 * collects it when no such cell exists. CoInvalidatePosition then hides any piece left on an
 * unshaded cell. hideBds is emptied on game ready and on every player move.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CocoaMarshmallowPiece : PieceDefinition {

    /// <summary>
    /// Boards hidden during the current move; static and shared by every instance, and recreated in
    /// OnEnable.
    /// </summary>
    public static List<Board> hideBds;
    
    private void OnEnable () {
        // 초기 세팅 시 호출되는 메소드
        hideBds = new List<Board>();
        JMFRelay.OnGameReady += OnGameReady;
        JMFRelay.OnPlayerMove += OnPlayerMove;
    }

    private void OnDisable () {
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnPlayerMove -= OnPlayerMove;
    }

    private void OnGameReady () {
        hideBds.Clear();
        StartCoroutine(CoInvalidatePosition());
    }

    private void OnPlayerMove() {
        hideBds.Clear();
    }

    // 매치된 마시멜로는 사라지는 대신, 시트한 그림자판만 사라지게 처리한다.
    protected override int OnPieceDestroy (GamePiece gp, bool isByMatch) {
        // A match lowers the cell's shade by one while any shade remains (durability 0 or more)
        // and adds the back-layer score. At 0 the cell drops to -1 and counts as unshaded.
        int score = gp.PD.destroyScore;
        if (gp.Owner.ShadedDurability >= 0) {
            gp.Owner.ShadedDurability--;
            score += GM.backlayersScore;
        }
        BMSoundHelper.Play("mysteryjewel_crack");
        return score;
    }

    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD = null) {
        MissionCollectManager.ins.CollectMovingMole (gp.Owner.Position);
        return 0f;
    }

    /// <summary>
    /// Drops the board from hideBds so a later Hide on it is not skipped, then leaves removal to
    /// the block's destroy animation.
    /// </summary>
    public void Destroy(GamePiece gp, System.Action callback) {
        if(hideBds.Contains(gp.Owner)) {
            hideBds.Remove(gp.Owner);
        }
        var block = gp.GO.GetComponent<Block>();
        block.MovingMoleDestroy(gp, callback);
    }

    public void DropCocoaMarshmallow(Board bd, System.Action callback) {
        // 시트의 상태를 확인 후 숨기기 구분하여 consecutive하게 처리함.
        Hide(bd, callback);
    }


    public void CheckHideMarshMallow() {
        if (hideBds.Count == 0) {
            return;
        }
        for(int i = 0; i < hideBds.Count; i++) {
            StartCoroutine(CoShow(hideBds[i]));
        }
        hideBds.Clear();
    }

	/// <summary>
	/// After the hide animation, removes the piece without delay if it is still there, then calls
	/// back.
	/// </summary>
	private void AnimationHide(Board bd, System.Action callback) {
		var block = bd.Piece.GO.GetComponent<Block>();
        StartCoroutine(block.CoMovingMoleHideAnimation(delegate {
            if (bd.Piece != null && bd.Piece.GO != null) {
                bd.RemovePiece(0f);
            }
            if (callback != null) {
                callback();
            }
        }));
    }

    public void Hide (Board _bd, System.Action callback) {
        // A board already hidden this move is not hidden twice, but the callback still runs.
        if (hideBds.Contains(_bd)) {
            if (callback != null) {
                callback();
            }
            return;
        }
		hideBds.Add(_bd);
        List<Board> bds = new List<Board> ();
		foreach (Board bd in GM.Boards) {
            // Shaded cells have ShadedDurability above -1; the board being hidden counts too.
            if(bd.ShadedDurability > -1) {
                bds.Add(bd);
            }
		}
        if (bds.Count > 0) {
            AnimationHide(_bd, callback);
        }
        else {
            // bds count가 0이면 완전 destroy한다.
            Destroy(_bd.Piece, callback);
        }
	}

    public void AnimationShow(Board bd, System.Action callback) {
        // 보여줄 블럭과 시트의 상태를 지정함.
        if (bd.Panel != null) {
            bd.Panel.Durability = -1;
            bd.Panel.Invalidate();
        }
        // 마시멜로의 모양을 지정함.
        bd.ResetPiece (this, 0);
        // 확인된 보드의 마시멜로블럭 위치에서 리소스를 적용.
        var block = bd.Piece.GO.GetComponent<Block>();
        StartCoroutine(block.CoMovingMoleShowAnimation(delegate {
		    if (callback != null) {
                callback();
            }
        }
        ));
	}

	/// <summary>
	/// Polls once per frame until the game reports a stable board before choosing a cell.
	/// </summary>
	private IEnumerator CoShow (Board _bd) {
        while (true) {
            if (!GM.IsStable) {
                yield return null;
                continue;
            }
            break;
        }

        // hidden 판 찾기
        List<Board> bds = new List<Board>();
        foreach(Board bd in GM.Boards) {
            // Cells that already hold this piece are skipped, so the piece never shows on top of
            // another.
            if(bd.PD is CocoaMarshmallowPiece) {
                continue;
            }
            if(bd.ShadedDurability > -1) {
                bds.Add(bd);
            }
        }
        
        if(bds.Count == 1) {
            AnimationShow(bds[0], delegate {
                StartCoroutine(CoInvalidatePosition());
            });
        }
        else if(bds.Count > 1) {
            int randomValue = Random.Range(0, bds.Count);
            bool skipReroll = true;
            if (bds.Count == hideBds.Count) {
                for (int i = 0; i < bds.Count; i++) {
                    if (!hideBds.Contains(bds[i])) {
                        skipReroll = false;
                        break;
                    }
                }
            }
            if (!skipReroll) {
                string valuesGone = string.Empty;
                int repeat = 0;
                // Rerolls while the pick is a board hidden this move, giving up after 100 tries
                // and keeping the last pick.
                while (true) {
                    valuesGone += randomValue + ", ";

                    if (!hideBds.Contains(bds[randomValue])) {
                        break;
                    }

                    randomValue = Random.Range(0, bds.Count);
                    if (repeat == 100) {
                        Debug.LogError("CocoaMarshmallowPiece.CoShow error | " + valuesGone);
                        break;
                    }
                    repeat++;
                }
            }
            
            AnimationShow(bds[randomValue], delegate {
                StartCoroutine(CoInvalidatePosition());
            });
        }
        else {
            // No shaded cell is left, so the piece counts as collected at the hidden board: it
            // adds its destroy score and marks the board for a drop check.
            int delta = GM.GetPieceType<CocoaMarshmallowPiece>().destroyScore;
			GM.IncreaseScore(delta, _bd.LocalPosition, 6);
            MissionCollectManager.ins.CollectMovingMole(_bd.Position);
            _bd.IsNeedDropCheck = true;
            StartCoroutine(CoInvalidatePosition());
        }

    }

    /// <summary>
    /// Once the board is stable, any of these pieces standing on an unshaded cell is hidden again.
    /// </summary>
    private IEnumerator CoInvalidatePosition () {
        while (true) {
            if (!GM.IsStable) {
                yield return null;
                continue;
            }
            break;
        }
        foreach(Board bd in GM.Boards) {
            if((bd.PD is CocoaMarshmallowPiece)
                && bd.ShadedDurability < 0) {
                Hide(bd,null);
            }
        }
    }
}
