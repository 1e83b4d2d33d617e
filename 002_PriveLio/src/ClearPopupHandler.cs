/*
 * Runs the level-clear popup: it animates the earned stars, grants coins for stars not earned
 * before, flies coin sprites into the counter, and only then lets the popup close. OnEnterPopup
 * stores the ClearInfo, resets state and calls InitUI, then starts two timelines at once:
 * CoStartEffect slides the character in and calls SetUI after 0.7 s, while ShowStarEffect drops
 * stars from 1.2 s on. SetUI performs the real wallet gain; the star callbacks compute the same
 * amount again only to drive ShowCoinGainingEffect. canPopupClose is shared by both timelines and
 * gates every close path.
 */
using UnityEngine;
using Holoville.HOTween;
using TMPro;
using PriveLio.Diagnostics;
using PriveLio;
using System.Collections;

public class ClearPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    /// <summary>
    /// Coins per star slot, indexed by star position; the hard table is used for hard and boss
    /// levels. A first three-star clear earns 1+2+3 = 6, or 3+5+7 = 15.
    /// </summary>
    public static int[] REWARD_COIN = new int[] { 1, 2, 3 };
    public static int[] REWARD_COIN_HARD = new int[] { 3, 5, 7 };

    public Camera cam;

    public TextMeshPro coinText;
    public TextMeshPro scoreText;
    public tk2dSprite[] stars;
    public tk2dSprite[] starBds;
    public GameObject shine;
    public GameObject deco;
    public GameObject cha;
    public GameObject boss;
    public GameObject treasure;
    public GameObject coin;

    public GameObject[] rewards;
    public TextMeshPro[] rewardCoinTexts;
    public GameObject[] particles;

    public GameObject hardLevelFrame;
    public GameObject basicLevelFrame;

    public GameObject character;

    Sequence seq;
    ClearInfo info;
    Tweener panelTweener;

    bool isRateExposured = false;

    /// <summary>
    /// Set true once the star and coin animations finish; cleared on entry and whenever the object
    /// is disabled.
    /// </summary>
    bool canPopupClose = false;

    Data.Level currentLevel;
    /// <summary>
    /// Coins the star callbacks have counted so far, used to start the flying-coin effect on the
    /// last star.
    /// </summary>
    int gainedCoinCount = 0;

    void Awake()
    {
        Director.InspectPublicField(this);
    }

    public void DoDataExchange()
    {

    }

    public void OnEnterPopup(object param)
    {
        Debugger.Assert(param is ClearInfo, "ClearPopupHandler.OnEnterPopup : Param is wrong.");

        info = (ClearInfo)param;

        currentLevel = info.level;

        canPopupClose = false;
        gainedCoinCount = 0;
        InitUI();
        StartCoroutine(CoStartEffect());
        ShowStarEffect(1.2f, info.currGrade);

        BMSoundHelper.Play("popup");
    }

    void InitUI()
    {
        boss.SetActive(false);
        treasure.SetActive(false);
        shine.SetActive(false);
        deco.SetActive(false);
        cha.SetActive(false);

        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].SetActive(false);
        }

        if (currentLevel.isHardLevel)
        {
            hardLevelFrame.SetActive(true);
            basicLevelFrame.SetActive(false);

            for (int i = 0; i < 3; ++i)
            {
                starBds[i].spriteName = "img_starbox_popup";
            }
        }
        else
        {
            hardLevelFrame.SetActive(false);
            basicLevelFrame.SetActive(true);

            for (int i = 0; i < 3; ++i)
            {
                starBds[i].spriteName = "img_starbox1_popup";
            }
        }

        int[] rcs;

        if (currentLevel.isBossGame || currentLevel.isHardLevel)
        {
            rcs = REWARD_COIN_HARD;
        }
        else
        {
            rcs = REWARD_COIN;
        }

        // The loop bound comes from REWARD_COIN, so rewardCoinTexts needs at least three entries.
        for (int i = 0; i < REWARD_COIN.Length; i++)
        {
            rewardCoinTexts[i].text = rcs[i].ToString();
        }

        coinText.text = "+ 0";
        scoreText.text = string.Format("Score: {0:#,###0}", info.score);

        // A reward marker shows only for star slots at or above the previous grade; with prevGrade
        // 1, slots 1 and 2 show and slot 0 is hidden.
        for (int i = 0; i < rewards.Length; i++)
        {
            if (i >= info.prevGrade)
                rewards[i].SetActive(true);
            else
                rewards[i].SetActive(false);
        }
    }

    void SetUI()
    {
        cha.SetActive(true);

        int totalReward = 0;

        if (currentLevel.isBossGame)
        {
            bool isTreasure = false;

            // If any of the first 81 panels holds BOSS_PANEL, this is a treasure stage: the
            // treasure is shown instead of the boss and the character moves right.
            if (currentLevel.panels != null)
            {
                for (int i = 0; i < 81; ++i)
                {
                    if (currentLevel.panels[i] == (int)PANELS.BOSS_PANEL)
                    {
                        isTreasure = true;
                        break;
                    }
                }
            }

            if (isTreasure)
            {
                boss.SetActive(false);
                treasure.SetActive(true);
                cha.transform.localPosition = new Vector3(1.67f, 2.3f, -4);
            }
            else
            {
                boss.SetActive(true);
                cha.transform.localPosition = new Vector3(0.84f, 2.3f, -4);
                treasure.SetActive(false);
            }
        }
        else
        {
            boss.SetActive(false);
            treasure.SetActive(false);
            cha.transform.localPosition = new Vector3(0.84f, 2.3f, -4);
        }

        int[] rcs;

        if (currentLevel.isBossGame || currentLevel.isHardLevel)
        {
            rcs = REWARD_COIN_HARD;
        }
        else
        {
            rcs = REWARD_COIN;
        }

        // Pays only for newly earned stars: a normal level with prevGrade 1 and currGrade 3 gives
        // (1+2+3) - 1 = 5. When the grade does not rise, the sum is zero or negative and nothing
        // is granted.
        for (int i = 0; i < REWARD_COIN.Length; i++)
        {
            if (i < info.currGrade)
            {
                totalReward += rcs[i];
            }

            if (i < info.prevGrade)
            {
                totalReward -= rcs[i];
            }
        }

        if (totalReward > 0)
        {
            BMSoundHelper.Play("coin2");
            Wallet.Gain("coin", totalReward, "clear");
            Wallet.Save();
            
            // The event label joins the one-based theme number and the level number, so theme
            // index 0 and level 7 give "Theme1_7".
            DWATTHelper.logEvent("Earn", new object[]
            {
                totalReward.ToString(),
                "Theme" + (DataContainer<Data.Root>.Data.currentTheme.Index + 1).ToString() + "_" + info.levelNumber.ToString()
            });
        }

        coin.SetActive(true);
    }

    public void OnLeavePopup()
    {
        // Stops the star sequence so its callbacks cannot fire after the popup has left.
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }

        StopCoroutine("CoFadeInButtons");
    }

    void OnDisable()
    {
        this.canPopupClose = false;
    }

    void OnEscape()
    {
        Close(CLEAR_RESULT.NEXT_LEVEL);
    }

    void OnClickLevel(tk2dUIItem item)
    {
        if (this.canPopupClose == false)
            return;

        BMSoundHelper.Play("button_click");

        // Stops the coin and intro coroutines before closing so they do not keep running on the
        // hidden popup.
        StopAllCoroutines();

        Close(CLEAR_RESULT.CLOSE);
    }

    void OnClickNext(tk2dUIItem item)
    {
        if (this.canPopupClose == false)
            return;

        BMSoundHelper.Play("ice_crush_click");

        StopAllCoroutines();

        Close(CLEAR_RESULT.NEXT_LEVEL);
    }

    void OnClickReplay(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click");

        Close(CLEAR_RESULT.REPLAY);
    }

    /// <summary>
    /// Every close path goes through here, so escape and replay do nothing until the effects have
    /// finished.
    /// </summary>
    void Close(CLEAR_RESULT closeResult)
    {
        if (this.canPopupClose == false)
            return;

        Scene.ClosePopup("ClearPopup", closeResult);
    }

    void ShowStarEffect(float delay, int starCount)
    {
        // More stars play faster: 3 stars take 0.3 s each and 1 star takes 0.5 s. Star i lands at
        // delay + (i+1)*interval, so with 3 stars they land at 1.5, 1.8 and 2.1 s.
        float interval = 0.6f - starCount * 0.1f;
        int totalReward = 0;

        seq = new Sequence();
        seq.AppendInterval(delay);

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].transform.localScale = Vector3.one;
            stars[i].color = new Color(1, 1, 1, 0);

            if (i < starCount)
            {
                stars[i].gameObject.SetActive(true);
                TweenParms parm;

                parm = new TweenParms()
                    .Prop("localScale", Vector3.one * 6f)
                    .Ease(EaseType.EaseInQuart);

                // HOTween.From starts the star six times larger and shrinks it to its set scale
                // while the color tween fades it in.
                seq.Insert(delay, HOTween.From(stars[i].transform, interval, parm));

                parm = new TweenParms()
                    .Prop("color", Color.white)
                    .Ease(EaseType.EaseInQuart);

                seq.Insert(delay, HOTween.To(stars[i], interval, parm));

                int idx = i;

                // The index is copied per star because the loop variable keeps changing;
                // totalReward is shared by all callbacks and accumulates in star order.
                seq.InsertCallback(delay + interval, delegate ()
                {
                    particles[idx].SetActive(true);

                    if (rewards[idx].activeSelf)
                    {
                        if (currentLevel.isHardLevel || currentLevel.isBossGame)
                            totalReward += REWARD_COIN_HARD[idx];
                        else
                            totalReward += REWARD_COIN[idx];

                        gainedCoinCount = totalReward;
                    }

                    // The last star hands over to the coin effect, which unlocks closing when it
                    // is done; with no coins to show, closing is unlocked here.
                    if (idx == starCount - 1 && gainedCoinCount > 0)
                    {
                        StartCoroutine(ShowCoinGainingEffect(gainedCoinCount));
                    }
                    else if (idx == starCount - 1)
                    {
                        canPopupClose = true;
                    }

                    BMSoundHelper.Play(string.Concat("starAchieved", (idx + 1).ToString()));
                });

                delay += interval;
            }
            else
            {
                stars[i].gameObject.SetActive(false);
            }
        }

        seq.Play();
    }

    IEnumerator CoStartEffect()
    {
        yield return new WaitForSeconds(0.7f);

        // The character starts 5 units below and overshoots back to its origin over 0.5 s.
        character.transform.localPosition = new Vector3(0, -5f, 0);

        Sequence seq = new Sequence();
        TweenParms parms = new TweenParms().Prop("localPosition", new Vector3(0, 0, 0))
            .Ease(EaseType.EaseOutBack);
        seq.Insert(0, HOTween.To(character.transform, 0.5f, parms));
        seq.Play();

        SetUI();

        yield return new WaitForSeconds(0.5f);
        shine.SetActive(true);
        deco.SetActive(true);
    }

    IEnumerator ShowCoinGainingEffect(int coinCount)
    {
        Director.TempGetCoinAfterGame = coinCount;

        int addCoinCount = 1;

        // Large totals fly fewer coins worth 3 each: 15 becomes 5 coins and 30 becomes 10, so the
        // counter still ends on the full amount. Other totals fly one coin per unit.
        if (coinCount == 30 || coinCount == 15)
        {
            addCoinCount = 3;

            if (coinCount == 30)
            {
                coinCount = 10;
            }
            else
            {
                coinCount = 5;
            }
        }

        int tempCoinCount = 0;

        // Positions come from child objects named ClearPopupCoin and Icon under the coin object;
        // the target's z is forced to -5.
        Vector3 _startPos = coin.gameObject.transform.Find("ClearPopupCoin").transform.localPosition;
        Vector3 _midPos = new Vector3(-3.8f, 4.8f, -5f);
        Transform _targetTransform = coin.gameObject.transform.Find("Icon").transform;
        Vector3 _targetPos = _targetTransform.localPosition;
        _targetPos.z = -5f;

        while (coinCount != 0)
        {
            GameObject _coin = BMPool.GetItem("Clear/ClearPopupCoin", coin.transform);

            _coin.transform.localPosition = _startPos;
            _coin.transform.localScale = Vector3.zero;
            _coin.gameObject.SetActive(true);

            _coin.gameObject.transform.Find("Trail").GetComponent<ParticleSystem>().Play();

            // Each coin scales up while moving to a fixed midpoint in 0.18 s, then drops into the
            // icon in 0.15 s while settling back to normal scale.
            Sequence _seq = new Sequence();

            float action_1_duration = 0.18f;
            float action_2_duration = 0.15f;

            TweenParms _tweenParm = new TweenParms().Prop("localScale", Vector3.one * 1.4f)
                .Ease(EaseType.EaseOutQuart);

            _seq.Insert(0, HOTween.To(_coin.transform, action_1_duration, _tweenParm));

            _tweenParm = new TweenParms().Prop("localPosition", _midPos)
                .Ease(EaseType.Linear);

            _seq.Insert(0, HOTween.To(_coin.transform, action_1_duration, _tweenParm));

            _tweenParm = new TweenParms().Prop("localPosition", _targetPos)
                .Ease(EaseType.EaseInQuart);

            _seq.Insert(action_1_duration, HOTween.To(_coin.transform, action_2_duration, _tweenParm));

            _tweenParm = new TweenParms().Prop("localScale", Vector3.one)
                .Ease(EaseType.Linear);

            // On arrival, a pooled glow plays at the icon and is deactivated after 0.6 s, and the
            // counter text advances by this coin's worth.
            _tweenParm.OnComplete(delegate ()
            {
                GameObject _coinGlow = BMPool.GetItem("Clear/CoinGlow", _targetTransform);
                _coinGlow.transform.localPosition = new Vector3(0, 0, -8f);
                _coinGlow.GetComponent<ParticleSystem>().Play();

                StartCoroutine(SetActiveFalse(_coinGlow, 0.6f));

                tempCoinCount += addCoinCount;

                ShakeCoinText(tempCoinCount);
            });

            _seq.Insert(action_1_duration, HOTween.To(_coin.transform, action_2_duration, _tweenParm));

            _seq.Play();

            coinCount--;

            // Coins launch 0.1 s apart, and closing unlocks 0.3 s after the last launch.
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.2f);
        this.canPopupClose = true;
    }

    void ShakeCoinText(int _coinCount)
    {
        // The text jumps to its base spot, rises 0.3 in 0.04 s, changes to the new total at the
        // top, and returns at 0.08 s.
        Vector3 _sideDir = new Vector3(1, 0, -2f);
        Vector3 _sideDirStart = new Vector3(1, 0.3f, -2f);

        coinText.gameObject.transform.localPosition = _sideDir;

        Sequence _seq = new Sequence();

        TweenParms _tweenParm = new TweenParms().Prop("localPosition", _sideDirStart)
            .Ease(EaseType.Linear);

        _tweenParm.OnComplete(delegate ()
        {
            coinText.text = "+ " + _coinCount;
        });

        _seq.Insert(0, HOTween.To(coinText.gameObject.transform, 0.04f, _tweenParm));

        _tweenParm = new TweenParms().Prop("localPosition", _sideDir)
            .Ease(EaseType.Linear);

        _seq.Insert(0.08f, HOTween.To(coinText.gameObject.transform, 0.04f, _tweenParm));

        _seq.Play();
    }

    /// <summary>
    /// Deactivates the object after the wait; used to hide coin glows once their particles have
    /// played.
    /// </summary>
    IEnumerator SetActiveFalse(GameObject _obj, float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        _obj.gameObject.SetActive(false);
    }
}
