/// <summary>
/// Abstract base for game-loop phases: each pump reports a PUMP_STATE and returns its successor.
/// GetNextPhaseOfEnd returns to dropping if sinkers were collected; otherwise it ends the combo
/// during play, then chooses clear, fail or idle.
/// </summary>
public abstract class GamePump
{
	protected GamePump() { }
	public abstract PUMP_STATE State { get; }
	public abstract GamePump Next();
	
	protected GameManager GM { get { return JMFUtils.GM;} }

	#region ResetPump
	public virtual void ResetPump()
	{
	
	}
	#endregion
	
	protected GamePump GetNextPhaseOfEnd()
	{
		if(MissionCollectManager.ins.CollectSinker())
		{
			return GM.dropPump;
		}
		else if (GM.State == JMF_GAMESTATE.PLAY) {
			JMFRelay.FireOnBoardStable ();
			JMFRelay.FireOnFinishCombo(GM.ComboCount -1);
			GM.ComboCount = 1;
		}
		
		
		if(GM.IsClearedLevel(GM.CurrentLevel))
		{
			return GM.clearPump;
		}
		if(GM.IsFailLevel())
		{
			return GM.failPump;
		}
		else
		{
			return GM.idlePump;
		}
	}
}
