/*
 * Prepares and runs the pre-level popup for the Level passed in. OnEnterPopup pads the level's
 * piece, sinker and blocker arrays to fixed sizes. It then picks the title, frame, stars, reward
 * coins, mission image and either the play or the ad button. Next it starts the mission slide-in,
 * locks every booster slot and calls ShowTutorial. ShowTutorial either plays a booster tutorial
 * first or goes straight to ArrangeBoosterItem, which fills the slots according to the level
 * index. OnClickPlay spends and equips the toggled boosters, then closes with PLAY.
 */
using AssemblyCSharp;
using PriveLio;
using PriveLio.Diagnostics;
using Data;
using Holoville.HOTween;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// 레벨 레디 팝업에서 로직이 작성된 클래스
/// </summary>
public class LevelReadyPopupHandler : MonoBehaviour, IPopupWnd
{
    // Field ==============================
    public Camera cam;
    public TextMeshPro title;

    public tk2dSprite[] starBgs;
    public GameObject[] stars;

    public BoosterItem[] items;

    public GameObject tutorialRoot;
    public GameObject tutorial;
    public TextMeshPro msg;
    public TextMeshPro[] rewardCoinTexts;

    public GameObject itemMask;

    public GameObject playButton;
    public GameObject hand;

    public GameObject episodeReward;

    public GameObject popupFrame;
    public GameObject hardLevelText;
    public GameObject hardLevelPopupFrame;

    public tk2dSprite missionImage;

    public GameObject adRewardBtnGroup;

    /// <summary>
    /// Set while play setup or a tutorial runs, and OnEscape ignores back while it is true.
    /// </summary>
    bool isLocked;
    /// <summary>
    /// Holds the GlobalIndex of the shown level, so the ad reward can re-arrange the booster slots.
    /// </summary>
    int _level;


    // Method =============================
    private void Awake()
    {
        Director.InspectPublicField(this);
    }


    public void DoDataExchange()
    {

    }

    public void OnEnterPopup(object param)
    {
        Debugger.Assert(param is Level, "LevelReadyPopupHandler.OnEnterPopup : Param is wrong.");
        Level level = (Level)param;
        _level = level.GlobalIndex;
        episodeReward.SetActive(false);
        Episode episode = DataContainer<Root>.Data.GetEpisode(DataContainer<Root>.Data.currentTheme, level);
        // The episode-reward marker shows only when this is the episode's last level and its
        // reward has not been gained yet.
        int endIndex = episode.levels.Count - 1;
        if (level == episode.levels[endIndex])
        {
            if (episode.record.GainedReward == false)
            {
                episodeReward.SetActive(true);
            }
        }

        // Resizes level.specialPieces in place to exactly SJ_COMBINE_TYPE.MAX_COUNT entries.
        // Existing counts are copied, missing ones stay zero, and a null array becomes all zeros.
        // The sinker block below does the same with SINKER_TYPE.MAX_COUNT.
        int[] _oldSpecials = new int[(int)SJ_COMBINE_TYPE.MAX_COUNT];
        if (level.specialPieces != null)
            for (int i = 0, n = level.specialPieces.Length; i < n; ++i)
                _oldSpecials[i] = level.specialPieces[i];

        level.specialPieces = new int[(int)SJ_COMBINE_TYPE.MAX_COUNT];

        for (int i = 0, n = (int)SJ_COMBINE_TYPE.MAX_COUNT; i < n; ++i)
            level.specialPieces[i] = _oldSpecials[i];


        int[] _oldSinkers = new int[(int)SINKER_TYPE.MAX_COUNT];
        if (level.sinkers != null)
            for (int i = 0, n = level.sinkers.Length; i < n; ++i)
                _oldSinkers[i] = level.sinkers[i];

        level.sinkers = new int[(int)SINKER_TYPE.MAX_COUNT];

        for (int i = 0, n = (int)SINKER_TYPE.MAX_COUNT; i < n; ++i)
            level.sinkers[i] = _oldSinkers[i];


        // Blockers are padded to four entries. blockerInfos also gets four entries, taking
        // existing infos by index and a new ImpressionInfo for each missing one. For example, a
        // two-entry array keeps entries 0 and 1 and gains new infos at 2 and 3.
        int[] _oldBlockers = new int[4];
        if (level.blockers != null)
            for (int i = 0, n = level.blockers.Length; i < n; ++i)
                _oldBlockers[i] = level.blockers[i];

        level.blockers = _oldBlockers;
        ImpressionInfo[] _newInfos = new ImpressionInfo[4];
        for (int i = 0, n = 4; i < n; ++i)
        {
            _newInfos[i] = new ImpressionInfo();
        }
        if (level.blockerInfos != null)
        {
            for (int i = 0, n = 4; i < n; ++i)
            {
                if (i < level.blockerInfos.Length)
                    _newInfos[i] = level.blockerInfos[i];
            }
        }
        level.blockerInfos = _newInfos;

        // Boss levels hide the title entirely.
        if (level.isBossGame == true)
        {
            title.gameObject.SetActive(false);
        }
        else
        {
            title.text = string.Format("Level {0}", level.ViewIndex);
            title.gameObject.SetActive(true);
        }


        // Hard levels switch to the hard frame and a different title colour and position. The
        // hard-level label sits higher on boss levels (5.1 against 4.65).
        if (level.isHardLevel == true)
        {
            if (level.isBossGame == true)
            {
                hardLevelText.transform.localPosition = new Vector3(0f, 5.1f, -2f);
            }
            else
            {
                hardLevelText.transform.localPosition = new Vector3(0f, 4.65f, -2f);
            }

            title.color = new Color(160f / 255f, 54f / 255f, 8f / 255f);
            title.transform.localPosition = new Vector3(0f, 5.5f, -2f);

            popupFrame.SetActive(false);
            hardLevelPopupFrame.SetActive(true);
        }
        else
        {
            title.color = new Color(111f / 255f, 0f, 131f / 255f);
            title.transform.localPosition = new Vector3(0f, 5.2f, -2f);

            popupFrame.SetActive(true);
            hardLevelPopupFrame.SetActive(false);
        }

        int[] rewardCoins;
        // Boss levels and hard levels both use the hard reward-coin table.
        if (level.isBossGame == true || level.isHardLevel == true)
        {
            rewardCoins = ClearPopupHandler.REWARD_COIN_HARD;
        }
        else
        {
            rewardCoins = ClearPopupHandler.REWARD_COIN;
        }


        // starBgs, rewardCoinTexts and rewardCoins are indexed by the star loop, so each needs at
        // least stars.Length entries.
        for (int i = 0; i < stars.Length; ++i)
        {
            if (level.isHardLevel == true)
            {
                starBgs[i].spriteName = "img_starbox_popup";
            }
            else
            {
                starBgs[i].spriteName = "img_starbox1_popup";
            }

            rewardCoinTexts[i].text = rewardCoins[i].ToString();
        }


        for (int i = 0; i < stars.Length; ++i)
        {
            // Lights stars up to the recorded grade, so grade 2 shows the first two stars.
            stars[i].SetActive(i < level.record.Grade);
        }

        // The ad button replaces Play only when all three hold: rainbow is unlocked, an
        // interstitial reward is available for this popup, and no ad has been watched.
        // WorldOverlayHandler.isWatchedAd is static, so one watched ad hides the offer on later
        // entries.
        if (DataContainer<Root>.Data.gameData.record.RainbowUnlocked == true)
        {
            if (RewardAd.IsAdInterstitialReward("LevelReadyPopup") == true && WorldOverlayHandler.isWatchedAd == false)
            {
                playButton.SetActive(false);
                adRewardBtnGroup.SetActive(true);
            }
            else
            {
                playButton.SetActive(true);
                adRewardBtnGroup.SetActive(false);
            }
        }
        else
        {
            playButton.SetActive(true);
            adRewardBtnGroup.SetActive(false);
        }

        SetMissionImage(level);

        // SetMissionImage has already placed the image low, and this coroutine slides it up into
        // view.
        StartCoroutine(CoShowMission());

        // All slots are locked first. ShowTutorial then fills them, after its animation if a
        // tutorial runs.
        tutorialRoot.SetActive(false);
        ResetBoosterItem();
        ShowTutorial(level.GlobalIndex);

        BMSoundHelper.Play("popup", false);
    }

    public void OnLeavePopup()
    {

    }


    void OnEscape()
    {
        // 레벨 시작 팝업 닫기 무시
        if (isLocked == true)
            return;

        Scene.ClosePopup("LevelReadyPopup", READY_RESULT.CLOSE);
    }

    void OnClickClose(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        // Clears the lock so the next entry does not start with back ignored.
        isLocked = false;
        Scene.ClosePopup("LevelReadyPopup", READY_RESULT.CLOSE);
    }

    void OnClickPlay(tk2dUIItem item)
    {
        Scene.Lock();

        isLocked = true;

        // Unequips all boosters first. For each toggled slot it then spends one from the wallet
        // under the lowercased type name (BOMB_LOLLIPOP becomes "bomb_lollipop", the same key the
        // tutorial grants) and equips that booster. The wallet is saved once, after the loop.
        GameManager.EquipItems(false, false, false);

        for (int i = 0; i < items.Length; ++i)
        {
            if (items[i].isOn == true)
            {
                var itemName = items[i].type.ToString();
                PriveLio.Wallet.Use(itemName.ToLower(), 1);

                GameManager.EquipItems(items[i].type, true);
            }
        }
        PriveLio.Wallet.Save();

        Scene.Unlock();
        isLocked = false;
        Scene.ClosePopup("LevelReadyPopup", READY_RESULT.PLAY);

        BMSoundHelper.Play("ice_crush_click", false);
    }


    public void OnClickAd(tk2dUIItem item)
    {
        // On success, grants one rainbow, re-arranges the slots and records that the ad was
        // watched. Whether the ad succeeds or not, Play replaces the ad button.
        RewardAd.ShowVideoAds("LevelReadyPopup", (isSuccess) =>
        {
            if (isSuccess == true)
            {
                PriveLio.Wallet.Gain("rainbow", 1, "LevelReadyPopup");
                ArrangeBoosterItem(_level);
                WorldOverlayHandler.isWatchedAd = true;
            }
            playButton.SetActive(true);
            adRewardBtnGroup.SetActive(false);
        });
    }


    private void SetMissionImage(Level level)
    {
        // Starts the image low at y -7.31, and CoShowMission later tweens it to y -2.23.
        missionImage.transform.localPosition = new Vector3(0, -7.31f, -1f);

        string missionImgName = string.Empty;

        Debugger.Assert(level != null, "LevelReadyPopupHandler.SetMissionImage : Level is null.");

        // The checks run in order and the first match wins. A boss level that also has puzzle
        // infos therefore still gets a boss image.
        if (level.isBossGame == true)
        {
            // 보스전에 레인보우 초코가 있는지 확인
            var isMiddleBoss = false;
            if (level.panels != null)
            {
                // Scans the first 81 panel entries. Any BOSS_PANEL selects the middle-boss image;
                // otherwise the plain boss image is used.
                for (var j = 0; j < 81; ++j)
                {
                    if (level.panels[j] == (int)PANELS.BOSS_PANEL)
                    {
                        isMiddleBoss = true;
                        break;
                    }
                }
            }

            missionImgName = isMiddleBoss == true ? "img_middleboss_popup" : "img_boss_popup";
        }
        else if (level.puzzleInfos != null)
        {
            missionImgName = "img_puzzle_popup";
        }
        else if (level.isMovingMoleGame == true)
        {
            missionImgName = "img_cocoamallow_popup";
        }
        else if (level.isClearUnderLayerGame == true)
        {
            missionImgName = "img_cocoamallow_popup";
        }
        else if (level.isClearHiddenPiece == true)
        {
            missionImgName = "img_findgold_popup";
        }
        else if (level.isCollectSinkerGame == true)
        {
            missionImgName = "img_chocofondue_popup";
        }
        else
        {
            missionImgName = "img_general_popup";
        }

        missionImage.spriteName = missionImgName;
    }

    private IEnumerator CoShowMission()
    {
        // Waits 0.7 s after entry, then eases the image up over 0.5 s with the slight overshoot of
        // EaseOutBack.
        yield return new WaitForSeconds(0.7f);

        Sequence seq = new Sequence();
        var parms = new TweenParms().Prop("localPosition", new Vector3(0f, -2.23f, -1f)).Ease(EaseType.EaseOutBack);

        seq.Insert(0f, HOTween.To(missionImage.transform, 0.5f, parms));

        seq.Play();
    }

    void ResetBoosterItem()
    {
        for (int i = 0, n = items.Length; i < n; ++i)
        {
            items[i].SetUI(false);
            items[i].UpdateBooster(false);
            // Every slot is left with its UI off, its booster inactive and the name "item_lock"
            // until ArrangeBoosterItem fills it.
            items[i].name = "item_lock";
        }
    }

    /// <summary>
    /// Fills slots from index 0 with the latest unlock first: bomb lollipop above 22, rainbow above
    /// 19 and extra move above 9. Each unlock is recorded, and game data is saved whenever a flag
    /// changes. For example, level 21 puts rainbow in slot 0 and extra move in slot 1. Above 22,
    /// items needs at least three slots.
    /// </summary>
    public void ArrangeBoosterItem(int levelNum)
    {
        var numItems = 0;

        if (levelNum > 22)
        {
            items[numItems].name = "item_bomb_lollipop";
            items[numItems].type = BOOST_ITEM_TYPE.BOMB_LOLLIPOP;
            ++numItems;

            if (DataContainer<Root>.Data.gameData.record.BombLollipopUnlocked == false)
            {
                DataContainer<Root>.Data.gameData.record.BombLollipopUnlocked = true;
                DataContainer<Root>.Data.gameData.SaveContext();
            }
        }

        if (levelNum > 19)
        {
            items[numItems].name = "item_rainbow";
            items[numItems].type = BOOST_ITEM_TYPE.RAINBOW;
            ++numItems;

            if (DataContainer<Root>.Data.gameData.record.RainbowUnlocked == false)
            {
                DataContainer<Root>.Data.gameData.record.RainbowUnlocked = true;
                DataContainer<Root>.Data.gameData.SaveContext();
            }
        }

        if (levelNum > 9)
        {
            items[numItems].name = "item_extra_move";
            items[numItems].type = BOOST_ITEM_TYPE.EXTRA_MOVE;
            ++numItems;

            if (DataContainer<Root>.Data.gameData.record.ExtraMoveUnlocked == false)
            {
                DataContainer<Root>.Data.gameData.record.ExtraMoveUnlocked = true;
                DataContainer<Root>.Data.gameData.SaveContext();
            }
        }

        // Slots past numItems are set inactive and renamed "item_lock", so re-arranging after an
        // ad also clears any slots left filled before.
        for (int i = 0, n = items.Length; i < n; ++i)
        {
            items[i].SetUI(false);

            if (i < numItems)
            {
                items[i].UpdateBooster(true);
            }
            else
            {
                items[i].UpdateBooster(false);
                items[i].name = "item_lock";
            }
        }
    }


    /// <summary>
    /// Runs a tutorial only when the level index is 10, 20 or 23 and the matching booster is still
    /// locked. It sets the unlock flag, grants four of that booster and sets the message. Because
    /// the flag is set here, ArrangeBoosterItem then finds it already unlocked and does not save it
    /// again.
    /// </summary>
    void ShowTutorial(int stage)
    {
        itemMask.SetActive(false);
        hand.SetActive(false);

        bool showTutorial = false;
        if (DataContainer<Root>.Data.gameData.record.ExtraMoveUnlocked == false && stage == 10)
        {
            showTutorial = true;
            DataContainer<Root>.Data.gameData.record.ExtraMoveUnlocked = true;
            PriveLio.Wallet.Gain("extra_move", 4, "tutorial");
            msg.text = "Do you need more number of moves?\nTouch here to get 5 more chances!";
        }
        else if (DataContainer<Root>.Data.gameData.record.RainbowUnlocked == false && stage == 20)
        {
            showTutorial = true;
            DataContainer<Root>.Data.gameData.record.RainbowUnlocked = true;
            PriveLio.Wallet.Gain("rainbow", 4, "tutorial");
            msg.text = "Is it difficult for you?\nTouch here to get Rainbow Lollipop";
        }
        else if (DataContainer<Root>.Data.gameData.record.BombLollipopUnlocked == false && stage == 23)
        {
            showTutorial = true;
            DataContainer<Root>.Data.gameData.record.BombLollipopUnlocked = true;
            PriveLio.Wallet.Gain("bomb_lollipop", 4, "tutorial");
            msg.text = "Is it difficult for you?\nTouch here to get a Bomb Lollipop";
        }

        if (showTutorial == true)
        {
            // Game data and the wallet are saved immediately, before the animation starts.
            DataContainer<Root>.Data.gameData.SaveContext();
            PriveLio.Wallet.Save();

            // The scene stays locked until the slide-in completes. isLocked is not cleared at that
            // point, so back stays ignored until Close or Play.
            isLocked = true;
            Scene.Lock();

            tutorialRoot.SetActive(true);
            tutorial.transform.localPosition = new Vector3(-20f, 5f, -10f);
            // Play is brought forward to z -3 during the tutorial, and OnClickMask returns it to z
            // -15.
            playButton.transform.localPosition = new Vector3(0f, -4.47f, -3f);
            Vector3 movePos = new Vector3(0, 5f, -10f);

            Sequence seq = new Sequence(new SequenceParms().OnComplete(delegate ()
            {
                Scene.Unlock();
                itemMask.SetActive(true);
                hand.SetActive(true);
                // The hand bobs 0.2 up from its position in an endless yoyo loop until OnClickMask
                // kills the tween.
                HOTween.To(hand.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 0.2f, 0f), true).Loops(-1, LoopType.Yoyo));

                ArrangeBoosterItem(stage);
            }));
            // The tutorial panel slides from x -20 to 0 over 0.5 s, starting 0.5 s into the
            // sequence.
            seq.Insert(0.5f, HOTween.To(tutorial.transform, 0.5f, new TweenParms().Prop("localPosition", movePos)));
            seq.Play();
        }
        else
        {
            ArrangeBoosterItem(stage);
        }
    }

    void OnClickMask(tk2dUIItem item)
    {
        HOTween.Kill(hand.transform);
        hand.SetActive(false);
        itemMask.SetActive(false);
        playButton.transform.localPosition = new Vector3(0f, -4.47f, -15f);
        // Forwards the tap to slot 0, which holds the booster just unlocked because
        // ArrangeBoosterItem puts the latest unlock first. At level 20, for example, that slot is
        // rainbow.
        items[0].OnClickButton(item);
    }
}
