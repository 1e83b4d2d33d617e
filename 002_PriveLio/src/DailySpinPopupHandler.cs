/*
 * Runs an eight-slot daily prize wheel. On entry, SetItem picks a prize table (gold spin, or a
 * normal table that is coins-only until a given level opens), and SetDailySpinState either starts
 * an endless idle rotation with blinking lights or, if the next-spin time stored in PlayerPrefs is
 * still ahead, shows a countdown. Stop kills the idle tween, picks a weighted slot, and CoPlay
 * eases the wheel onto it. FinishAnimation then grants the prize, animates it and stores the next
 * allowed spin one day ahead. Claim either starts a second spin under double reward or hands
 * control to the world overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;
using SeltaVex;
using Data;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class DailySpinPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    /// <summary>
    /// During blinking, even and odd lights start in opposite states and swap every half second.
    /// </summary>
    public tk2dSprite[]             lights;
    /// <summary>
    /// Display slots reset from the prize tables. There must be no more than MAX_COUNT of them,
    /// since SetDailySpinState indexes the length-8 arrays by these.
    /// </summary>
    public DailyItem[]              items;
    public Transform                wheel;
    public GameObject               pin;
    public GameObject               timer;
    public GameObject               stopBtn;
    public GameObject               claimBtn;
    public GameObject               closeBtn;
    public GameObject               rewardRoot;
    public GameObject               rewardAni;
    public tk2dSprite               itemIcon;
    public TMPro.TextMeshPro         itemCount;
    public TMPro.TextMeshPro         timerText;

    public WorldOverlayHandler      _worldOverlayHandler;

    /// <summary>
    /// Slot count, so each slot spans 360 / 8 = 45 degrees of the wheel.
    /// </summary>
    private const int               MAX_COUNT           = 8;
    /// <summary>
    /// Time before the slow-down starts. UpdateRotation divides it by _TotalTime to get the apex;
    /// at its default of 0 the wheel starts at full speed and only slows.
    /// </summary>
    private float                   _SpeedUpTime;                           // 최대스피드
    /// <summary>
    /// Exponent of the ease-out curve in UpdateRotation; larger values slow the wheel sooner.
    /// </summary>
    private float                   _Friction           = 2.6f;             // 회전 마찰력
    private float                   _TotalTime          = 10f;              // 룰렛을 몇 초 돌건지

    /// <summary>
    /// While true, Update drives the pin from the wheel angle each frame.
    /// </summary>
    private bool                    isAvailableSpin     = false;
    private bool                    isRewardAniStarted  = false;
    private Tweener                 tweener;
    /// <summary>
    /// Next allowed spin time, parsed from PlayerPrefs "dailyRewardDate".
    /// </summary>
    private DateTime                rewardTime          = new DateTime();

    /// <summary>
    /// These four arrays run parallel: index i describes the prize at wheel slot i, which sits at
    /// 45 × i degrees.
    /// </summary>
    private int[]                   probabilities;
    private int[]                   itemCounts;
    private string[]                itemSpriteNames;
    private string[]                itemids;

    private bool                    isGoldSpin;
    private bool                    didGetReward        = false;
    private bool                    didGetFirstReward   = false;

    private static Dictionary<string, int> atm;
    /// <summary>
    /// Static, so other code can read it: false while a spin is offered, true after a spin finishes
    /// or while the countdown runs.
    /// </summary>
    public static bool isAlarm                      = true;

    /// <summary>
    /// Slot chosen for the current spin; -1 means none, which makes SetRewardItem grant nothing.
    /// </summary>
    private int                     rewardIndex         = -1;

    void Update()
    {
        if (isAvailableSpin)
        {
            UpdatePinAngle();
        }
    }

    /// <summary>
    /// Kills the idle tween so HOTween stops driving the wheel while the popup is disabled.
    /// </summary>
    void OnDisable()
    {
        if(tweener != null && !tweener.destroyed)
        {
            tweener.Kill();
            tweener         = null;
        }
    }

    // 데이터 내용을 모두 갱신
    public void DoDataExchange()
    {

    }

    public void OnEnterPopup(object param)
    {
        Debugger.Assert(param != null, "DailySpinPopup param is null");
        // The param must be a boxed bool; any other type throws InvalidCastException here.
        isGoldSpin  = (bool)param;

        BMSoundHelper.Play("popup");

        // SetItem must run first because SetDailySpinState reads the prize arrays it fills.
        SetItem();
        SetDailySpinState();
    }

    public void OnLeavePopup()
    {
        isRewardAniStarted  = false;
    }
    
    void OnClickStop()
    {
        BMSoundHelper.Play("button_click");

        // The looping idle tween must stop before CoPlay, or both would write the wheel rotation
        // each frame.
        if (tweener != null && !tweener.destroyed)
        {
            tweener.Kill();
            tweener         = null;
        }

        // StartRound turns the stop and close buttons on, and the two lines after it turn them
        // off, so both stay hidden while the wheel spins.
        StartRound();

        stopBtn.SetActive(false);
        closeBtn.SetActive(false);
    }

    public void StartRound()
    {
        stopBtn.SetActive(true);
        closeBtn.SetActive(true);

        claimBtn.SetActive( false );
        
        float anlge         = 0;
        GetRandomElement( ref rewardIndex, out anlge);
        StartCoroutine(CoPlay(rewardIndex, anlge, FinishAnimation));
    }

    /// <summary>
    /// On the first spin ever (no saved date), the draw is forced to 5, and with all weights 1 the
    /// cumulative scan lands on slot 5 at 225 degrees. Otherwise the draw comes from BMTool.Rand(0,
    /// totalWeight). Example: a draw of 3 passes cumulative totals 1, 2, 3, then 4, where 3 &lt; 4
    /// picks slot 3 at 135 degrees. A draw not below the total returns 0 with Angle 0 and leaves
    /// ElementIdx as it was.
    /// </summary>
    int GetRandomElement(ref int ElementIdx, out float Angle)
    {
        int itemIndex;
        if (!PlayerPrefs.HasKey("dailyRewardDate"))
        {
            itemIndex   = 5;
        }
        else
        {
            int totalWeight     = 0;
            for (int i = 0; i < MAX_COUNT; ++i)
            {
                totalWeight     += probabilities[i];
            }

            itemIndex           = BMTool.Rand(0, totalWeight);
        }

        Angle           = 0;
        int temp        = 0;
        // Integer division, exact here: 360 / 8 = 45.
        float angle     = 360 / MAX_COUNT;
        for (int i = 0; i < probabilities.Length; ++i)
        {
            temp        += probabilities[i];
            if (itemIndex < temp)
            {
                ElementIdx = i;
                Angle   = angle * i;
                return i;
            }
        }

        return 0;
    }

    IEnumerator CoPlay(int TargetElementIdx, float ElementAngle, System.Action callback = null)
    {
        float InitialAngle          = wheel.transform.eulerAngles.z;

        if (InitialAngle < 0f)
            InitialAngle            = 360f + InitialAngle;

        // DeltaAngle gives the shortest signed turn to the target. Adding 720 to a negative turn,
        // or 360 otherwise, makes the wheel always move forward by more than one full turn.
        // Examples: from 100 to 135, the delta is 35, so the total is 395; from 200 to 90, the
        // delta is -110, so the total is 610, ending at 810, which is 90 modulo 360.
        float totalRotation         = Mathf.DeltaAngle(InitialAngle, ElementAngle);

        if (totalRotation < 0f)
            totalRotation           += 720f;
        else
            totalRotation           += 360f;

        float InitialTime           = Time.time;

        float centerTime            = _SpeedUpTime;

        // Steps once per frame until UpdateRotation reports the target reached, then calls the
        // callback once.
        while (true)
        {
            bool finished           = false;
            finished                = UpdateRotation(InitialAngle, totalRotation, InitialTime, centerTime);
            if (finished)
                break;

            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Maps elapsed time onto an ease-out curve over _TotalTime seconds. Example with speedUpTime
    /// 0: apex = 0 and sub = 1, so at 5 s the scale is 1 - 0.5^2.6 ≈ 0.835, meaning about 83% of
    /// the rotation is done in half the time. It returns true once the scale reaches 1, at 10 s or
    /// earlier through the snap below.
    /// </summary>
    bool UpdateRotation(float initialAngle, float totalRotation, float initialTime, float speedUpTime)
    {
        float time  = Time.time - initialTime;                  // init 시간부터 현재까지의 시간
        float scale = Mathf.Clamp01(time / _TotalTime);         // (현재 지난시간 / 총 돌릴시간) 시간을 0~1.0 (초) 범위내로 변경하여 저장

        float apex  = speedUpTime / _TotalTime;                 // (최고스피드 / 총 돌릴시간)
        float sub   = 1.0f - apex;

        float temp  = (scale - apex) / sub;
        scale       = 1.0f - Mathf.Pow(1.0f - temp, _Friction); // 차츰 줄어드는  회전수 (엄청 빠르게 도는 것 부터  <마찰력>에 의해 회전수 감소..
                                                                // temp(회전허용범위) 에 _Friction 증갓값을 <마찰력>만큼 주어서 1.0 값과 비교

        scale       = scale * sub + apex;
        float angle = initialAngle + scale * totalRotation;     //바늘의 회전각도

        // Snaps to the exact end angle when within 0.2 degrees, so the wheel stops exactly on the
        // slot angle and the spin ends.
        if (Mathf.Abs(angle - (initialAngle + totalRotation)) < 0.2f)
        {
            angle   = initialAngle + totalRotation;
            scale   = 1.0f;
        }

        // Sets the absolute rotation each frame from the start angle, so per-frame errors do not
        // add up.
        wheel.rotation  = Quaternion.Euler(0.0f, 0.0f, angle);

        return scale >= 1.0f;
    }

    /// <summary>
    /// Bends the pin as a peg passes, using the wheel's position within each 45-degree slot. The
    /// pin goes linearly from 0 to -63 between 16.7 and 28.2 degrees, to -54 by 33, back to 0 by
    /// 36, and stays at 0 elsewhere, so the pieces join with no jumps. Example: a wheel angle of
    /// 200 gives 200 % 45 = 20, so the pin is at -5.478 × 3.3 ≈ -18.1.
    /// </summary>
    void UpdatePinAngle()
    {
        float angle     = wheel.transform.eulerAngles.z;

        if (angle < 0.0f)
            angle       = 360.0f + angle;

        // 핀 찌릿찌릿~
        angle           %= 45.0f;

        float pinAngle;

        if (16.7f <= angle && angle < 28.2f)
            pinAngle    = -5.478261f * (angle - 16.7f);
        else if (28.2f <= angle && angle < 33f)
            pinAngle    = -63f + 1.8749999f * (angle - 28.2f);
        else if (33f <= angle && angle < 36f)
            pinAngle    = -54f + 18f * (angle - 33f);
        else
            pinAngle    = 0f;

        pin.transform.rotation  = Quaternion.Euler(0, 0, pinAngle);
    }

    void FinishAnimation()
    {
        isAlarm                     = true;
        // AnimationReward must run before rewardIndex is cleared at the end, since SetRewardItem
        // reads rewardIndex to grant the prize.
        isRewardAniStarted          = true;
        AnimationReward();

        // Stored in a format that SetDailySpinState parses back with DateTime.TryParse; a format
        // change must stay parseable or the wait is lost.
        PlayerPrefs.SetString("dailyRewardDate", DateTime.Now.AddDays(1).ToString("yyyy/MM/dd HH:mm:ss"));
        PlayerPrefs.Save();
        
        
        if(JPMAlarm.HasReceiveNotification)
        {
            JPMAlarm.RegisterSpinner();
        }

        rewardIndex                 = -1;
    }

    /// <summary>
    /// Grants and displays the prize, then scales it up from zero over 0.3 s. At 0.8 s it marks the
    /// reward as received and shows the claim button.
    /// </summary>
    void AnimationReward()
    {
        SetRewardItem();

        HOTween.Kill(rewardAni.transform);
        rewardAni.transform.localScale  = Vector3.zero;
        rewardRoot.SetActive(true);

        Sequence sequence               = new Sequence();
        sequence.Append(HOTween.To(rewardAni.transform, 0.3f, new TweenParms()
            .Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseOutBack)));
        sequence.InsertCallback(0.8f, () => {
            didGetReward            = true;
            claimBtn.SetActive(true);
        });
        sequence.Play();
    }

    void SetRewardItem()
    {
        if (rewardIndex == -1) {
            return;
        }

        itemIcon.spriteName = itemSpriteNames[rewardIndex];
        // Draws the icon at 1.5× its table scale: for example, store_coin3 at 1.4 becomes 2.1.
        float scale         = GetIconScale(itemSpriteNames[rewardIndex]) * 1.5f;
        itemIcon.scale      = new Vector3(scale, scale, 1);
        itemCount.text      = string.Format("x{0}", itemCounts[rewardIndex]);
        Wallet.Gain(itemids[rewardIndex], itemCounts[rewardIndex], "dailyspin");
    }

    void OnClosePopup()
    {
        BMSoundHelper.Play("button_click");
        Scene.ClosePopup("DailySpinPopup", null);
    }

    void OnEscape()
    {
        // Escape closes the popup only when the close button is visible, which it is not during a
        // spin.
        if(closeBtn.activeSelf) {
            Scene.ClosePopup("DailySpinPopup", null);
        }
    }

    void OnClickClaim()
    {
        // Under double reward, the first claim rebuilds the wheel for a second spin; passing true
        // bypasses the next-spin time check. Nothing in this class clears didGetFirstReward again,
        // so this happens once per instance.
        if(WorldOverlayHandler.isDoubleReward && !didGetFirstReward) {
            stopBtn.SetActive(true);
            claimBtn.SetActive(false);

            SetItem();
            SetDailySpinState(true);

            didGetFirstReward   = true;
            return;
        }

        // Once a prize has been received, the world overlay takes over instead of the popup being
        // closed here.
        if (didGetReward == true) {
            BMSoundHelper.Play("button_click");
            _worldOverlayHandler.gameObject.SetActive(true);
            _worldOverlayHandler.OpenRightFormAfterGettingReward();
        }
        else {
            BMSoundHelper.Play("button_click");
            Scene.ClosePopup("DailySpinPopup", null);
        }
    }

    /// <summary>
    /// With lights on, odd indices are lit and even ones dark; with lights off, all are dark.
    /// </summary>
    void SetBlinkLight(bool isOn)
    {
        for (int i = 0, count = lights.Length; i < count; ++i)
        {
            if (isOn)
            {
                if (i % 2 == 0)
                {
                    lights[i].spriteName    = "obj_spin_light_off";
                }
                else
                {
                    lights[i].spriteName    = "obj_spin_light_on";
                }
            }
            else
            {
                lights[i].spriteName        = "obj_spin_light_off";
            }
        }
    }

    IEnumerator CoBlinkLights()
    {
        while (true)
        {
            for (int i = 0, count = lights.Length; i < count; ++i)
            {
                if (lights[i].spriteName == "obj_spin_light_on")
                {
                    lights[i].spriteName    = "obj_spin_light_off";
                }
                else
                {
                    lights[i].spriteName    = "obj_spin_light_on";
                }
            }
            yield return new WaitForSeconds(0.5F);
        }
    }

    /// <summary>
    /// Unknown names fail the assert and fall back to a scale of 1.
    /// </summary>
    float GetIconScale(string itemName)
    {
        float defaultScale  = 1f;

        switch (itemName)
        {
            case "store_coin1":
            case "store_coin2":
            case "store_coin3":
                {
                    defaultScale    = 1.4f;
                    break;
                }
            case "store_coin4":
            case "store_coin5":
            case "store_coin6":
                {
                    defaultScale    = 1.3f;
                    break;
                }
            case "block_rainbow":
                {
                    defaultScale    = 1.2f;
                    break;
                }
            case "icon_ready_dia":
            case "icon_ready_move":
            case "item_hammer":
                {
                    defaultScale    = 1f;
                    break;
                }
            case "item_spreader_w":
            case "item_spreader_h":
            case "item_shovel":
                {
                    defaultScale    = 0.85f;
                    break;
                }
            default:
                Debugger.Assert(false, "DailySpinPopup GetIconScale itemName is error : " + itemName);
                break;
        }

        return defaultScale;
    }

    private void SetItem()
    {
        // Picks the coins-only normal table while this level (theme 1, episode 0, level 4) is not
        // yet opened.
        bool firstStar      = !DataContainer<Root>.Data.themes[1].episodes[0].levels[4].Opened;
        // Equal weights give each of the eight slots the same chance in GetRandomElement.
        probabilities       = new int[] { 1, 1, 1, 1, 1, 1, 1, 1 };

        if (isGoldSpin)
        {
            // In each table, slot 5 holds the largest count (200, 100 and 100), and it is the slot
            // forced on the very first spin.
            itemCounts          = new int[] {    3,    100,    3,    150,    3,    200,    3,     50 };
            itemSpriteNames     = new string[]
                                {  "item_spreader_h",    "store_coin3",  "item_shovel",  "store_coin5",  "item_spreader_w",  "store_coin6",  "item_hammer",   "store_coin1" };
            itemids             = new string[]
                                {  "honey_stick",        "coin",         "mystic_powder",    "coin",         "honey_brush",      "coin",         "hammer",        "coin" };
        }
        else
        {
            if (firstStar == true) {
                itemCounts          = new int[] {   15,    35,     20,     40,     25,     100,    10,     30    };
                itemSpriteNames     = new string[]
                                    { "store_coin1",    "store_coin3",  "store_coin2",  "store_coin4",  "store_coin2",  "store_coin6",  "store_coin1",  "store_coin3" };
                itemids             = new string[]
                                    { "coin",           "coin",         "coin",         "coin",         "coin",         "coin",         "coin",         "coin" };
            }else {
                itemCounts          = new int[] {   1,     15,     1,      55,     1,      100,    1,      9     };
                itemSpriteNames     = new string[]
                                    { "icon_ready_move",    "store_coin3",  "block_rainbow",    "store_coin5",  "item_spreader_w",  "store_coin6",  "item_hammer",  "store_coin1" };
                itemids             = new string[]
                                    { "extra_move",         "coin",         "rainbow",          "coin",         "honey_brush",      "coin",         "hammer",    "coin" };
            }
        }
    }

    /// <summary>
    /// Rebuilds the wheel's state: it stops any tween, hides the reward, resets the slots and
    /// rotation, and reads the saved spin time. A missing or unparsable value leaves rewardTime at
    /// DateTime.MinValue, which is before now, so a spin is offered.
    /// </summary>
    private void SetDailySpinState(bool isSecondSpin = false)
    {
        if (tweener != null && !tweener.destroyed)
        {
            tweener.Kill();
            tweener     = null;
        }

        rewardRoot.SetActive(false);

        for (int i = 0, count = items.Length; i < count; ++i)
        {
            items[i].Reset(itemSpriteNames[i], itemCounts[i], GetIconScale(itemSpriteNames[i]));
        }

        wheel.transform.localRotation   = Quaternion.identity;
        DateTime.TryParse(PlayerPrefs.GetString("dailyRewardDate"), out rewardTime);

        // A spin is offered when verScore is above 114, when the stored time has passed, or for a
        // second spin.
        if(Director.verScore > 114 || rewardTime < DateTime.Now || isSecondSpin)
        {
            isAlarm = false;
            timer.SetActive(false);

            isAvailableSpin                 = true;

            stopBtn.SetActive(true);
            claimBtn.SetActive(false);

            // The close button is hidden during an offered spin when verScore is above 114.
            closeBtn.SetActive((Director.verScore <= 114));

            // Stopping by name works because CoDailySpinTimer is started by name.
            StopCoroutine("CoDailySpinTimer");
            
            // Idle spin: local z rotates 0 to 360 linearly every 3 s, looping forever until
            // OnClickStop or OnDisable kills it.
            TweenParms parms    = new TweenParms()
                .Prop("localRotation", new PlugQuaternion(
                    new Vector3(0f, 0f, 360f), EaseType.Linear, false)
                    .Beyond360())
                .Loops(-1, LoopType.Restart);

            tweener             = HOTween.To(wheel.transform, 3f, parms);

            SetBlinkLight(true);

            StopCoroutine("CoBlinkLights");
            StartCoroutine("CoBlinkLights");
        }
        else
        {
            isAlarm = true;

            timer.SetActive(true);

            isAvailableSpin                 = false;

            stopBtn.SetActive(false);
            claimBtn.SetActive(false);

            closeBtn.SetActive(true);

            // While waiting, the reward area is shown with the prize animation at zero scale, so
            // nothing in it is visible.
            HOTween.Kill(rewardAni.transform);
            rewardAni.transform.localScale  = Vector3.zero;
            rewardRoot.SetActive(true);

            SetBlinkLight(false);
            StopCoroutine("CoBlinkLights");
            StopCoroutine("CoDailySpinTimer");
            StartCoroutine("CoDailySpinTimer");
        }
    }

    /// <summary>
    /// Refreshes the countdown each second. With whole days left, it shows the days first: for
    /// example, 1 day 2 h 3 min 4 s is shown as "1days 02:03:04". When the hour, minute and second
    /// parts are no longer positive, the loop ends and the wheel state is rebuilt.
    /// </summary>
    IEnumerator CoDailySpinTimer()
    {
        TimeSpan remain     = rewardTime - DateTime.Now;
        while (remain.Seconds > 0 || remain.Minutes > 0 || remain.Hours > 0)
        {
            remain          = rewardTime - DateTime.Now;

            if (remain.Days > 0)
            {
                timerText.text  = string.Format("{0}days {1:D2}:{2:D2}:{3:D2}",
                    remain.Days, remain.Hours, remain.Minutes, remain.Seconds);
            }
            else
            {
                timerText.text  = string.Format("{0:D2}:{1:D2}:{2:D2}",
                    remain.Hours, remain.Minutes, remain.Seconds);
            }

            yield return new WaitForSeconds(1f);
        }

        SetDailySpinState();
    }
}
