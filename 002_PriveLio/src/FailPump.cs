/// <summary>
/// Handles level failure. It returns itself while the game is final and idles once it is over.
/// Otherwise it marks the game final and runs the fail handling once.
/// </summary>
public class FailPump : GamePump
{
    #region CONSTRUCTOR

    public FailPump()
    {
    }

    #endregion

    #region INHERIT METHODS

    public override PUMP_STATE State
    {
        get
        {
            return PUMP_STATE.FAIL;
        }
    }

    public override GamePump Next()
    {
        if (GM.State == JMF_GAMESTATE.FINAL)
        {
            return this;
        }

        if (GM.State == JMF_GAMESTATE.OVER)
        {
            return GM.idlePump;
        }

        // => fail
        GM.State = JMF_GAMESTATE.FINAL;
        GM.ExecuteFail();

        return this;
    }

    #endregion
}
