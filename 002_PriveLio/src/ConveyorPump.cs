/*
 * Moves pieces one step along each conveyor belt per pass and then passes control to the chameleon
 * pump. UpdateConveyors, run from ResetPump, builds the groups, each keyed by its first board and
 * listing boards in belt order. Next shifts every group whose boards are all basic panels. Each
 * start board is fed from its own end, from a matching portal end, or from a piece carried out of
 * an earlier group. moveCount counts running tweens and moved marks that a shift happened, so Next
 * keeps returning this pump until every tween completes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ConveyorPump : GamePump
{
	private int moveCount = 0;
	private bool moved = false; 
	
	public Dictionary<Board, List<Board> > conveyors = new Dictionary<Board, List<Board> >();
	
	public ConveyorPump ()
	{
	}
	
	public override PUMP_STATE State
	{
		get
		{
			return PUMP_STATE.CONVEYOR;
		}
	}
	
	/// <summary>
	/// One non-basic panel freezes the whole belt; an empty list counts as movable.
	/// </summary>
	public bool IsMovable(List<Board> items)
	{
		bool movable = true;
		for(int i = items.Count-1; i >= 0; i--)
		{
			if(!(items[i].PND is BasicPanel))
			{
				movable = false;
				break;
			}
		}
		
		return movable;
	}
	
	public override GamePump Next ()
	{
		if(moveCount > 0)
		{
			return this;
		}
		
		if(moved)
		{
			moved = false;
			
			return GM.chameleonPump;
		}
		
		if(conveyors.Count <= 0)
		{
			return GM.chameleonPump;
		}

		if (!GM.IsAllBoardStable)
		{
			return this;
		}
		
		List<Board> keyList = new List<Board>(conveyors.Keys);
		// groupKey names the group to process next. The portal lookup below can set it so the
		// linked group runs right after; otherwise the first unprocessed key is taken.
		Board groupKey = keyList[0];
		GamePiece headPiece = null;
		bool foundHead = false;
		while(keyList.Count > 0)
		{
			// veryHead is the piece leaving this group's last board on this pass. headPiece keeps
			// the first such piece until a start board takes it.
			GamePiece veryHead = null;
			if(groupKey == null)
			{
				groupKey = keyList[0];
			}
			keyList.Remove(groupKey);
			List<Board> group = conveyors[groupKey];
			groupKey = null;
			if(!IsMovable(group))
			{
				continue;
			}
			
			//송이 이동을 한칸씩 옮긴다. 먼저 포인트가 자신일수 있으므로, 끝점부터 뒤집어써준다
			for(int i = group.Count-1; i >= 0; i--)
			{
				Board bd = group[i];
				// The source is the belt's previous board, not group[i-1]. Walking backwards means
				// each board reads its source before that source is overwritten.
				Board prev = ConveyorControl.GetPrev(bd);
				ConveyorControl.Info conf = bd.conveyorInfo as ConveyorControl.Info;
				if(i == 0)
				{
					if(conf.Type == ConveyorControl.TYPE.START)
					{
						// Portal index 0 means no portal: the start board gets a fresh copy of the
						// piece that just left this group's own end, or nothing.
						if(conf.PortalIndex == 0)
						{
							Vector3 startPos = ConveyorControl.GetInPosition(bd);
							if(veryHead != null && veryHead.PD != null)
							{
								//포탈 없음. 콘베이어에 송이 있을 경우 그냥 나옴. 없으면 맨처음 송이 NULL
								bd.Piece = new GamePiece(bd, veryHead.PD, veryHead.ColorIndex);
								bd.Piece.FallBackTime = veryHead.FallBackTime;
								bd.Piece.Position = startPos;
								Vector3 catchedPos = bd.Piece.GO.transform.localPosition;
								catchedPos.z = -3;
								bd.Piece.GO.transform.localPosition = catchedPos;
								bd.conveyor.IsLightIsOn = true;
							} else {
								bd.Piece = null;
							}
							headPiece = null;
							foundHead = false;
						} else {
							Board inPortal = null;

							// Looks for an unprocessed group whose end board has the same portal
							// index. Its end piece has not shifted yet, so it is copied here and
							// that group is set to run next.
							for(int i2 = 0, cnt2 = keyList.Count; i2 < cnt2; i2++)
							{
								List<Board> group2 = conveyors[keyList[i2]];
								inPortal = group2[group2.Count-1];
								ConveyorControl.Info inPortalInfo = inPortal.conveyorInfo as ConveyorControl.Info;
								if(inPortalInfo.PortalIndex == conf.PortalIndex)
								{
										groupKey = keyList[i2];
									break;
								}
								inPortal = null;
							}
							if(inPortal != null)
							{
								Vector3 startPos = ConveyorControl.GetInPosition(bd);
								if(inPortal.Piece != null && inPortal.Piece.PD != null)
								{
									bd.Piece = new GamePiece(bd, inPortal.Piece.PD, inPortal.Piece.ColorIndex);
									bd.Piece.FallBackTime = inPortal.Piece.FallBackTime;
									bd.Piece.Position = startPos;
									Vector3 catchedPos = bd.Piece.GO.transform.localPosition;
									catchedPos.z = -3;
									bd.Piece.GO.transform.localPosition = catchedPos;
									bd.conveyor.IsLightIsOn = true;
								} else {
									bd.Piece = null;
								}
							}
							else if(headPiece != null)
							{
								// With no matching group, a piece carried out of an earlier group
								// in this pass is copied instead and then consumed.
								Vector3 startPos = ConveyorControl.GetInPosition(bd);
								if(headPiece != null && headPiece.PD != null)
								{
									bd.Piece = new GamePiece(bd, headPiece.PD, headPiece.ColorIndex);
									bd.Piece.FallBackTime = headPiece.FallBackTime;
									bd.Piece.Position = startPos;
									Vector3 catchedPos = bd.Piece.GO.transform.localPosition;
									catchedPos.z = -3;
									bd.Piece.GO.transform.localPosition = catchedPos;
									bd.conveyor.IsLightIsOn = true;
								} else {
									bd.Piece = null;
								}
								headPiece = null;
								foundHead = false;
							}
							else
							{
								//포탈을 찾지 못했다. 다음 라운드에서 만날 걸 기대하는 수밖에
								bd.Piece = null;
							}
						}
					} else {
						// A group whose first board is not a START board is a closed loop, so that
						// board takes the piece that left its own end.
						bd.Piece = veryHead;
						headPiece = null;
						foundHead = false;
					}
				}
				else if(i == group.Count-1)
				{
					veryHead = bd.Piece;
					if(!foundHead)
					{
						headPiece = bd.Piece;
						foundHead = true;
					}
					bd.Piece = prev.Piece;
					// On an END board the outgoing piece slides to the out position over one
					// second and is returned to the pool, holding the pump until it finishes.
					if(conf.Type == ConveyorControl.TYPE.END)
					{
						if((veryHead != null) && (veryHead.GO != null))
						{
							Vector3 vpos = veryHead.GO.transform.localPosition;
							vpos.z = -3;
							veryHead.GO.transform.localPosition = vpos;
							Vector3 endPos = ConveyorControl.GetOutPosition(bd);
							endPos.z = veryHead.GO.transform.position.z;
							moveCount++;
							MovePieceAndRemove(veryHead.GO, endPos, () => 
							{
								moveCount--;
							});
						}
					}
				}
				else
				{
					bd.Piece = prev.Piece;
				}
				
				if(bd.Piece == null)
				{
					bd.IsNeedDropCheck = true;
				}
				
				if(bd.IsFilled)
				{
					Vector3 tPos = bd.Position;
					tPos.z = bd.Piece.GO.transform.position.z;
					bd.State = Board.STATE.SWAP;
					moveCount++;
					
					// Tweens keyed by the piece's instance ID plus 1 are finished and those keyed
					// by plus 2 are stopped before the slide starts.
					if (DOTween.IsTweening(bd.Piece.GO.GetInstanceID() + 1, false))
					{
						DOTween.Complete(bd.Piece.GO.GetInstanceID() + 1, false);
					}
					
					if (DOTween.IsTweening(bd.Piece.GO.GetInstanceID() + 2, false))
					{
						DOTween.Kill(bd.Piece.GO.GetInstanceID() + 2, false);
					}
					
					// On finish, the piece is snapped onto the board, the board returns to STABLE
					// and is queued for matching, and the light turned on for new arrivals goes
					// off.
					MovePieceToBoardCenter(bd, tPos, (_bd) => {
						if(_bd.IsFilled)
						{
							_bd.Piece.GO.transform.position = _bd.Position;
							_bd.IsNeedMatchCheck = true;
						}
						_bd.State = Board.STATE.STABLE;
						_bd.conveyor.IsLightIsOn = false;
						moveCount--;
					});
				}
				
				bd.conveyor.Move(1.0f);
			}
		}
		
		if(moveCount > 0)
		{
			moved = true;
			
			return this;
		}
		
		return GM.chameleonPump;
	}

        #region REVIVE
        public override void ResetPump()
    {
        moveCount = 0;
        moved = false;

        conveyors.Clear();

        UpdateConveyors();
    }
    #endregion

    /// <summary>
    /// Builds groups in two passes. First, every START board begins a group that is followed
    /// through GetNext until it ends. Then any conveyor board still unclaimed begins a group that
    /// stops on reaching a claimed board, which closes loops. For example, a loop of four boards
    /// with no START becomes one group of four, keyed by the first board scanned.
    /// </summary>
    private void UpdateConveyors()
	{
		conveyors.Clear();
		List<Board> checkList = new List<Board>();
		
		foreach(Board bd in GM.Boards)
		{
			if(!bd.IsConveyor())
			{
				continue;
			}
			
			if(ConveyorControl.GetType(bd) == ConveyorControl.TYPE.START)
			{
				List<Board> group = new List<Board>();
				group.Add(bd);
				checkList.Add(bd);
				
				conveyors.Add(bd, group);
			}
		}
		
		
		foreach(Board keyBoard in conveyors.Keys)
		{
			List<Board> group = conveyors[keyBoard];
			
			Board next = ConveyorControl.GetNext(group[0]);
			
			while(next != null)
			{
				group.Add(next);
				checkList.Add(next);
				
				next = ConveyorControl.GetNext(next);
			}
		}
		
		foreach(Board bd in GM.Boards)
		{
			if(checkList.Contains(bd))
			{
				continue;
			}
			
			if(!bd.IsConveyor())
			{
				continue;
			}
			
			List<Board> group = new List<Board>();
			group.Add(bd);
			checkList.Add(bd);
			
			conveyors.Add(bd, group);
			
			Board next = ConveyorControl.GetNext(bd);
					
			while(next != null)
			{
				if(checkList.Contains(next))
				{
					break;
				}
						
				group.Add(next);
				checkList.Add(next);
						
				next = ConveyorControl.GetNext(next);
			}	
		}
	}
	
	private void MovePieceAndRemove(GameObject go, Vector3 pos, System.Action onComplete)
	{
		// Slides the piece out over one second at constant speed, then returns its object to the
		// pool before calling back.
		Tween t = go.transform.DOMove(pos, 1.0f);
		t.SetEase(Ease.Linear);
		t.OnComplete(() => 
		{
            BMPool.Abandon(go);
			
			if(onComplete != null) {onComplete();}
		});
		t.Play();
	}
	
	private void MovePieceToBoardCenter(Board bd, Vector3 pos, System.Action<Board> onComplete)
	{
		Tween t = bd.Piece.GO.transform.DOMove(pos, 1.0f);
		t.SetEase(Ease.Linear);
		t.OnComplete(() => 
		{
			if(onComplete != null) {onComplete(bd);}
		});
		t.Play();
	}
}
