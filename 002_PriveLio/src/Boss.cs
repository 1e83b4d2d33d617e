/*
 * Drives the single active boss. It picks the BossForm prefab for a boss type, plays the drop-in
 * entrance, and turns boss health changes relayed by JMFRelay into state changes, sounds, score
 * and animations. The static Current is set when the component is enabled and cleared when it is
 * disabled or recycled, and every state query reads Current rather than this instance. Setting
 * State runs OnChangeState, which for START and ANGRY sets the matching BossPump step to ACTION
 * and then moves straight on to the matching idle state.
 */
using Holoville.HOTween;
using PriveLio;
using PriveLio.Diagnostics;
using UnityEngine;
using System.Collections;

public class Boss : BMRecycler
{
    /// <summary>
    /// START and ANGRY are never held. OnChangeState passes them on at once to START_IDLE and
    /// ANGRY_IDLE.
    /// </summary>
    public enum STATE
    {
        WAIT = 0,
        START,
        START_IDLE,
        ANGRY,
        ANGRY_IDLE,
        DEAD
    }

    public BossForm     bossForm        = null;

    public  GameObject  dust            = null;

    public BOSS_TYPE    type            = BOSS_TYPE.NONE;
    public STATE        State
    {
        get
        {
            return state;
        }
        set
        {
            // Assigning the current value does nothing, so OnChangeState runs only on a real
            // change. The assignments made inside OnChangeState re-enter this setter once.
            if ( state == value ) return;
            state   = value;

            OnChangeState();
        }
    }

    /// <summary>
    /// Only one boss is tracked at a time, and the most recently enabled Boss replaces any earlier
    /// one.
    /// </summary>
    public static Boss  Current         { get; private set; }

    public int PrevAttackMove           { get; set; }

    private STATE   state;

    /// <summary>
    /// These queries read Current, not this instance, so they throw if no boss is enabled.
    /// </summary>
    public bool IsStartMode
    {
        get { return Current.State == STATE.START; }
    }
    public bool IsStartIdleMode
    {
        get { return Current.State == STATE.START_IDLE; }
    }
    public bool IsAngryMode
    {
        get { return Current.State == STATE.ANGRY; }
    }
    public bool IsAngryIdleMode
    {
        get { return Current.State == STATE.ANGRY_IDLE; }
    }
    public bool Dead
    {
        get { return Current.State == STATE.DEAD; }
    }

    /// <summary>
    /// Any previous form is released to BMPool before the new one is taken, and the new one is
    /// seated 0.2 below the boss origin at unit scale. A type with no prefab name leaves the
    /// current form in place and only raises the assert.
    /// </summary>
    public void SetForm(BOSS_TYPE _type)
    {
        type                    = _type;
        string boss             = string.Empty;

        switch(type)
        {
            case BOSS_TYPE.BOSS1: boss  = "GreenBoss"; break;
            case BOSS_TYPE.BOSS2: boss  = "OrangeBoss"; break;
            case BOSS_TYPE.BOSS3: boss  = "RedBoss"; break;
            case BOSS_TYPE.BOSS4: boss  = "PurpleBoss"; break;
            case BOSS_TYPE.BOSS5: boss  = "BlueBoss"; break;
            case BOSS_TYPE.BOSS6: boss  = "YellowBoss"; break;
            case BOSS_TYPE.TREASURE: boss = "TreasureBoss"; break;
        }

        if (string.IsNullOrEmpty(boss) == false)
        {
            if (bossForm != null)
                BMPool.Abandon(bossForm.gameObject);

            bossForm = BMPool.GetItem<BossForm>(boss, transform);
            bossForm.transform.localPosition = new Vector3(0f, -0.2f, 0f);
            bossForm.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            Debugger.Assert(false, "Boss.cs SetForm Type is error. type : " + type.ToString());
        }
    }

    /// <summary>
    /// Starts the form 10 units above its rest position and drops it there in 0.1 s. It then plays
    /// the sound and sends a shock wave from the point of the first boss board's root panel. The
    /// callback runs 0.5 s after that, about 0.6 s after the call.
    /// </summary>
    public IEnumerator CoAnimateAppearBoss(System.Action callback)
    {
        bossForm.transform.localPosition = new Vector3(0f, 10f, 0f);
        bossForm.transform.localScale = new Vector3(1f, 1f, 1f);
        SetActiveBossForm(true);

        var tp = new TweenParms().Prop("localPosition", new Vector3(0f, -0.2f, 0f));
        HOTween.To(bossForm.transform, 0.1f, tp);

        yield return new WaitForSeconds(0.1f);

        BMSoundHelper.Play("boss_appear", false, 1f);

        Board bd = JMFUtils.GM.bossPump.bossBds[0];
        BoardPanel rootBossBP = (bd.PND as BossPanel).GetRootBoardPanel(bd.Panel);

        // The treasure boss moves the wave origin one column right (X + 1) and passes 6 instead of
        // 5 as the first value.
        if (type == BOSS_TYPE.TREASURE)
        {
            Point p = rootBossBP.Owner.PT;
            p.X++;
            JMFUtils.GM.ShootShockWave(p, 6f, 1f, 0.5f);
        }
        else
        {
            JMFUtils.GM.ShootShockWave(rootBossBP.Owner.PT, 5f, 1f, 0.5f);
        }

        yield return new WaitForSeconds(0.5f);

        if (callback != null)
            callback();
    }

    public void SetActiveBossForm(bool isActive)
    {
        bossForm.gameObject.SetActive(isActive);
    }

    #region event
    /// <summary>
    /// Becomes Current before forcing WAIT, so the state setter and the Current-based queries act
    /// on this instance. The dust stays hidden until the first hit.
    /// </summary>
    void OnEnable()
    {
        Current                     = this;
        JMFRelay.OnChangeBossHealth += OnChangeBossHealth;
        JMFRelay.OnGameReady        += OnGameReady;
        Current.State               = STATE.WAIT;
        dust.SetActive(false);
    }
    void OnDisable()
    {
        Current                     = null;
        JMFRelay.OnChangeBossHealth -= OnChangeBossHealth;
        JMFRelay.OnGameReady        -= OnGameReady;
    }

    /// <summary>
    /// START is passed on to START_IDLE at once. The idle clip is chosen, but the form stays hidden
    /// until CoAnimateAppearBoss shows it.
    /// </summary>
    void OnGameReady()
    {
        Current.State               = STATE.START;
        ShowAnimation("idle");
        SetActiveBossForm(false);
    }

    /// <summary>
    /// Ignores events whose health equals the level's full health, and any event after death. For
    /// health above zero, the state comes from GM.BossHealth against the angry threshold: exactly
    /// equal enters ANGRY and triggers the angry step, lower gives ANGRY_IDLE, and higher gives
    /// START_IDLE. With a threshold of 3, a drop to 3 enters ANGRY and a drop to 2 gives
    /// ANGRY_IDLE. A hit scores 500 and a kill scores 5000.
    /// </summary>
    void OnChangeBossHealth(int health, int matchColor)
    {
        if (JMFUtils.GM.CurrentLevel.bossHealth == health)  return;
        if (Dead) return;

        ShowDust();

        if (health > 0)
        {
            if (JMFUtils.GM.BossHealth == JMFUtils.GM.CurrentLevel.bossAngryHealth)
                Current.State = STATE.ANGRY;
            else if (JMFUtils.GM.BossHealth <= JMFUtils.GM.CurrentLevel.bossAngryHealth)
                Current.State = STATE.ANGRY_IDLE;
            else 
                Current.State = STATE.START_IDLE;

            ShowAnimation("damage");

            BMSoundHelper.Play("yeti_damage", false, 1f);
            JMFUtils.GM.IncreaseScore(500, transform.localPosition, 6);
        }
        else
        {
            // This assignment starts the die animation through OnChangeState.
            Current.State = STATE.DEAD;

            BMSoundHelper.Play("yeti_death", false, 1f);
            JMFUtils.GM.IncreaseScore(5000, transform.localPosition, 6);
        }
    }

    #region private
    void OnChangeState()
    {
        switch(Current.State)
        {
            case STATE.START:
                // Marks the pump's start step for action, then moves on to the idle state within
                // the same call.
                JMFUtils.GM.bossPump.startStep = BossPump.STEP.ACTION;

                Current.State = STATE.START_IDLE;
                break;
            case STATE.ANGRY:
                JMFUtils.GM.bossPump.angryStep = BossPump.STEP.ACTION;

                Current.State = STATE.ANGRY_IDLE;
                break;
            case STATE.DEAD:
                ShowAnimation("die");
                break;
        }

    }
    #endregion
    #endregion


    public override void Reset()
    {
        base.Reset();
        
        // Goes through the setter, and WAIT triggers no action in OnChangeState.
        State               = STATE.WAIT;
        PrevAttackMove      = 0;
    }

    /// <summary>
    /// BossForm calls this once the closing clip has ended, and the removal itself is left to
    /// BossPump.ShowDestroy.
    /// </summary>
    public void Destroy()
    {
        JMFUtils.GM.bossPump.ShowDestroy();
    }

    public void Recycle()
    {
        // Cleared so that the static queries no longer point at this pooled instance.
        Current  = null;

        BMPool.Abandon(gameObject);
    }

    public void ShowAnimation(string clipName)
    {
        bossForm.ShowAnimation(type, clipName);
    }

    public void ShowDust()
    {
        // Switching it off and then on again restarts the dust even when it is already active, so
        // each hit shows it anew.
        dust.SetActive(false);
        dust.SetActive(true);
    }
}
