/// <summary>
/// Ends a cleared level. It keeps dropping during bonus time and idles once the game is over.
/// Otherwise it marks the game final, starts bonus time and hands over to the drop pump.
/// </summary>
public class ClearPump : GamePump
{
    #region CONSTRUCTOR

    public ClearPump()
    {
    }

    #endregion

    #region INHERIT METHODS

    public override PUMP_STATE State
    {
        get
        {
            return PUMP_STATE.CLEAR;
        }
    }

    public override GamePump Next()
    {
        if (GM.State == JMF_GAMESTATE.BONUS)
        {
            return GM.dropPump;
        }

        if (GM.State == JMF_GAMESTATE.OVER)
        {
            return GM.idlePump;
        }

        // => success
        GM.State = JMF_GAMESTATE.FINAL;
        GM.ExecuteBonusTime();

        return GM.dropPump;
    }

    #endregion
}
