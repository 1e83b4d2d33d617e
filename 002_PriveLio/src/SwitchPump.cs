/*
 * Rotates the pieces of each switch group one place per pass and then passes control to the
 * conveyor pump. UpdateSwitchGroups, run from ResetPump after the dictionary is cleared, groups
 * switch panel boards by group index and sorts each group by panel index. Next gives every board
 * the piece of the board before it and gives the first board the last piece, animating each swap.
 * moveCount and moved keep the pump on itself until every board reports back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class SwitchPump : GamePump
{
	private int moveCount = 0;
	private bool moved = false;
	
	private Dictionary<int, List<Board> > switchGroups = new Dictionary<int, List<Board> >();
	
	public SwitchPump ()
	{
	}
	
	public override PUMP_STATE State
	{
		get
		{
			return PUMP_STATE.SWITCH;
		}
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
			
			return GM.conveyorPump;
		}
		
		if(switchGroups.Count <= 0)
		{
			return GM.conveyorPump;
		}

		if (!GM.IsAllBoardStable)
		{
			return this;
		}
		
		List<int> keyList = new List<int>(switchGroups.Keys);
		int keyIndex = keyList[0];
		while(keyList.Count > 0)
		{
			keyIndex = keyList[0];
			keyList.Remove(keyIndex);
			List<Board> group = switchGroups[keyIndex];
			// The last piece is read before any board changes. Every other piece is read at call
			// time, while boards are reassigned only after a 0.3 second delay, so each board
			// receives a piece from before the rotation. For example, boards A, B and C holding a,
			// b and c end up holding c, a and b.
			GamePiece piece = group[group.Count-1].Piece;
			for(int index = 1, cnt = group.Count; index < cnt; index++)
			{
				moveCount++;
				MovePieceToBoardCenter(group[index], group[index-1].Piece);
			}
			
			moveCount++;
			
			MovePieceToBoardCenter(group[0], piece);
		} 
		
		if(moveCount > 0)
		{
			moved = true;
			
			return this;
		}
		
		return GM.conveyorPump;
	}

        #region REVIVE
        public override void ResetPump()
    {
        moveCount = 0;
        moved = false;

        switchGroups.Clear();

        UpdateSwitchGroups();
    }
    #endregion

    private void UpdateSwitchGroups()
	{
		foreach(Board bd in GM.Boards)
		{
			if(!(bd.PND is SwitchPanel))
			{
				continue;
			}
			
			SwitchPanel switchPanel = (bd.PND as SwitchPanel);
			int groupIndex = switchPanel.GetGroupIndex(bd.Panel);
			
			List<Board> group;
			if(switchGroups.ContainsKey(groupIndex))
			{
				group = switchGroups[groupIndex];
			} else {
				group = new List<Board>();
				switchGroups.Add(groupIndex, group);
			}
			
			group.Add(bd);
		}
		
		// Orders each group by ascending panel index with pairwise swaps; indices 3, 1, 2 become
		// 1, 3, 2 and then 1, 2, 3.
		List<int> keyList = new List<int>(switchGroups.Keys);
		while(keyList.Count > 0)
		{
			int groupIndex = keyList[0];
			keyList.Remove(groupIndex);
			
			List<Board> group = switchGroups[groupIndex];
			for(int i = 0, cnt = group.Count-1; i < cnt; i++)
			{
				for(int j = i+1, cntj = group.Count; j < cntj; j++)
				{
					int ii = (group[i].PND as SwitchPanel).GetIndex(group[i].Panel);
					int jj = (group[j].PND as SwitchPanel).GetIndex(group[j].Panel);
					
					if(ii > jj)
					{
						Board t = group[i];
						group[i] = group[j];
						group[j] = t;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The current piece spins for 0.3 seconds. The board then takes fromPiece, snaps it to the
	/// board center, and spins and scales it to its ratio over another 0.3 seconds. Finally it
	/// marks the board for match and drop checks, makes it STABLE and decrements moveCount. A null
	/// fromPiece still waits 0.3 seconds, so the count is decremented either way.
	/// </summary>
	private void MovePieceToBoardCenter(Board bd, GamePiece fromPiece)
	{
		if(bd.Piece != null && bd.Piece.GO != null)
		{
			Sequence seq = DOTween.Sequence();
			
			Tween t = bd.Piece.GO.transform.DORotate(new Vector3(0.0f, 0.0f, 360.0f), 0.3f, RotateMode.Fast);
			seq.Insert(0.0f, t);
			
			t = bd.Piece.GO.transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.3f);
			t.SetEase(Ease.Linear);
			seq.Play();
		}
		
		Sequence seq2 = DOTween.Sequence().OnComplete(() => 
		{
			bd.Piece = fromPiece;
			
			Sequence s = DOTween.Sequence().OnComplete(() => 
			{
				bd.IsNeedMatchCheck = true;
				bd.IsNeedDropCheck = true;
				bd.State = Board.STATE.STABLE;
				moveCount--;
			});
			
			if(bd.Piece != null && bd.Piece.GO != null)
			{
				bd.Piece.GO.transform.position = bd.Position;
				
				Tween t = bd.Piece.GO.transform.DORotate(new Vector3(0.0f, 0.0f, 360.0f), 0.3f, RotateMode.Fast);
				s.Insert(0.0f, t);
				
				float ratio = JMFUtils.GetScaleRatio(bd.Piece.GO, 1.0f);
				t = bd.Piece.GO.transform.DOScale(Vector3.one * ratio, 0.3f);
				t.SetEase(Ease.Linear);
				
				s.Insert(0.0f, t);
			} else {
				s.AppendInterval(0.3f);
			}
			
			s.Play();
		});
		
		seq2.AppendInterval(0.3f);
		seq2.Play();
	}
}
