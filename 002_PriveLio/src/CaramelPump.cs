/*
 * Spreads caramel by one board per pass, unless caramel was made or broken this turn, and then
 * hands control to the color changer pump. Next collects every basic-panel board holding a normal
 * piece that sits beside a caramel or factory board. It turns one of them, picked at random, into
 * caramel, and it always resets the destroyed counter on CaramelPanel. The static
 * IsCreatedThisTurn and DestroyedCount on CaramelPanel are the state it shares with other code.
 * ResetPump sets the flag, so the first pass after a revive skips spreading.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using PriveLio.Diagnostics;

public class CaramelPump : GamePump
{
	public CaramelPump ()
	{
	}

	public override PUMP_STATE State
	{
		get
		{
			return PUMP_STATE.CARAMEL;
		}
	}
	
	public override GamePump Next ()
	{
		// Caramel that grew or was broken this turn blocks spreading, and both markers are cleared
		// so the next turn can spread again.
		if(CaramelPanel.IsCreatedThisTurn || CaramelPanel.DestroyedCount > 0)
		{
			CaramelPanel.ResetDestroyedCount();
			
			CaramelPanel.IsCreatedThisTurn = false;
			return GM.colorChangerPump;
		}
		
		List<Board> boards = GM.GetBoards<CaramelPanel>();
		List<Board> exceptions = GM.GetBoards<FactoryPanel>();
		Dictionary<Board, int> proliferatableBoards = new Dictionary<Board, int>();
		for (int i = 0; i < boards.Count; i++)
		{
			List<Board> adjs = GetProliferatableBoards(boards[i]);
			for (int j = 0; j < adjs.Count; j++)
			{
				if (proliferatableBoards.ContainsKey(adjs[j]))
				{
					continue;
				}
				
				// Caramel boards are scanned before factory boards and the first entry for a
				// target wins. A target beside both therefore keeps the caramel's durability
				// rather than 0.
				proliferatableBoards.Add(adjs[j], boards[i].Panel.Durability);
			}
		}
		for (int i = 0; i < exceptions.Count; i++)
		{
			List<Board> adjs = GetProliferatableBoards(exceptions[i]);
			for (int j = 0; j < adjs.Count; j++)
			{
				if (proliferatableBoards.ContainsKey(adjs[j]))
				{
					continue;
				}
				
				proliferatableBoards.Add(adjs[j], 0);
			}
		}
		if(proliferatableBoards.Keys.Count > 0)
		{
			// reset pieces to be a caramel
			List<Board> boardList = new List<Board>(proliferatableBoards.Keys);
			int randIndex = SeltaVex.BMTool.Rand(0, boardList.Count);
			boardList[randIndex].RemovePiece();
			boardList[randIndex].CreateCaramel(proliferatableBoards[boardList[randIndex]]);
			
			BMSoundHelper.Play("snowbaby");
		}
		
		CaramelPanel.ResetDestroyedCount();
		
		return GM.colorChangerPump;
	}
	
	private List<Board> GetProliferatableBoards(Board bd)
	{
		Debugger.Assert(bd != null, "GameManager.GetProliferatableBoards : Board is null.");
		// Only caramel or factory boards are valid sources, and their four direct neighbours are
		// tested in the order top, bottom, left, right.
		Debugger.Assert((bd.PND is CaramelPanel) || (bd.PND is FactoryPanel), "GameManager.GetProliferatableBoards : Board is not Caramel.");
		
		List<Board> proliferatableBoards = new List<Board>();
		
		if(IsProliferatableBoard(bd.Top))
		{
			proliferatableBoards.Add(bd.Top);
		}
		if(IsProliferatableBoard(bd.Bottom))
		{
			proliferatableBoards.Add(bd.Bottom);
		}
		if(IsProliferatableBoard(bd.Left))
		{
			proliferatableBoards.Add(bd.Left);
		}
		if(IsProliferatableBoard(bd.Right))
		{
			proliferatableBoards.Add(bd.Right);
		}
		
		return proliferatableBoards;
	}
	
	private bool IsProliferatableBoard(Board bd)
	{
		if(bd == null)
		{
			return false;
		}
		// Null edges and any other panel or piece are rejected, so caramel can only overtake a
		// normal piece on a basic panel.
		if(!(bd.PND is BasicPanel))
		{
			return false;
		}
		if(!(bd.PD is NormalPiece))
		{
			return false;
		}
		
		return true;
	}

    #region REVIVE
    /// <summary>
    /// Marking caramel as already created makes the next Next call skip spreading and go straight
    /// to the color changer pump.
    /// </summary>
    public override void ResetPump()
    {
        CaramelPanel.ResetDestroyedCount();

        CaramelPanel.IsCreatedThisTurn = true;
    }

    #endregion
}
