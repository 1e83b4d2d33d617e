/*
 * Runs the popup offered when a level is failed, letting the player pay to continue or quit. On
 * entry it titles the popup from the game-over reason, shows the coin balance, starts a 15-second
 * countdown display, and fills mission slots with each enabled goal's remaining count, read from
 * the level and the game manager. Continuing costs 30 coins or, on the first continue when a
 * rewarded ad is allowed, a successful video. Both of those paths equip items and close with
 * CONTINUE, while quit and escape close with CLOSE. A closedPopup flag, reset on each entry, stops
 * a second close, and the slot arrays built in Awake must exist before ArrangeMission writes into
 * them.
 */
using System.Collections;
using Data;
using PriveLio;
using PriveLio.Diagnostics;
using UnityEngine;

public class ContinuePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    public TMPro.TextMeshPro     title;
    /// <summary>
    /// Each mission root needs children named "Icon", "Text" and "CompleteIcon", and its Icon needs
    /// a child "Fonduechoco", or Awake throws. The array length caps how many goals one level can
    /// show.
    /// </summary>
    public GameObject[]         missions;
    public TMPro.TextMeshPro     coin;
    public TMPro.TextMeshPro     timerText;
    public GameObject           adButton;
    public tk2dSlicedSprite     bg;
    public PlaySceneHandler     _playSceneHandler;

    /// <summary>
    /// These four arrays run parallel to missions: index i holds the parts of slot i.
    /// </summary>
    private tk2dSprite[]             missionIcons;
    private TMPro.TextMeshPro[]      missionTexts;
    private GameObject[]            missionCompleteIcons;
    private GameObject[]            missionFonduechocos;
    
    /// <summary>
    /// Set when a close has been started, so the escape, quit and continue handlers ignore further
    /// input.
    /// </summary>
    private bool                    closedPopup;

    /// <summary>
    /// Seconds shown in timerText. CoTimer counts it down to 0, and nothing in this class acts when
    /// it reaches 0.
    /// </summary>
    private int     timer                   = 15;

    /// <summary>
    /// Coins taken by OnClickContinue; a balance below this opens the store instead.
    /// </summary>
    private readonly int continuePrice      = 30;

    private void Awake()
    {
        Director.InspectPublicField(this);

        int length              = missions.Length;

        missionIcons            = new tk2dSprite[length];
        missionTexts            = new TMPro.TextMeshPro[length];
        missionCompleteIcons    = new GameObject[length];
        missionFonduechocos     = new GameObject[length];

        for (int i = 0; i < length; ++i) {
            // Transform.Find returns null for a missing child, so the GetComponent or gameObject
            // access on this line or the next ones throws NullReferenceException.
            missionIcons[i]         = missions[i].transform.Find("Icon").GetComponent<tk2dSprite>();
            missionTexts[i]         = missions[i].transform.Find("Text").GetComponent<TMPro.TextMeshPro>();
            missionCompleteIcons[i] = missions[i].transform.Find("CompleteIcon").gameObject;
            missionFonduechocos[i]  = missionIcons[i].transform.Find("Fonduechoco").gameObject;
        }

        // Seeds the coin display before the popup's first entry. OnEnterPopup later overwrites the
        // text directly.
        SetCurrentCoin();
    }

    private void SetCurrentCoin()
    {
        int cointCount  = Wallet.GetItemCount("coin");
        TextMeshEx.IncreaseNumberWithAnimation(coin, cointCount, 0.5f, null);
    }

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        Debugger.Assert(param is Level, "ContinuePopupHandler.OnEnterPopup : Param is wrong.");

        // Removed in OnLeavePopup. An entry without a matching leave would register OnChangedItem
        // twice.
        Wallet.itemChangedCallback  += OnChangedItem;

        // The ad option appears only before any continue has been used in this game and when
        // RewardAd allows it. The taller background (450 against 334) leaves room for the ad
        // button.
        if(JMFUtils.GM.CountinueCount == 0 && RewardAd.IsAdInterstitialReward("ContinuePopup")) {
            adButton.gameObject.SetActive(true);
            bg.dimensions = new Vector2(860, 450);
        }
        else {
            adButton.gameObject.SetActive(false);
            bg.dimensions = new Vector2(860, 334);
        }

        // Resets the countdown on each entry before the coroutine starts, so the display begins at
        // "15".
        timer = 15;

        timerText.text  = timer.ToString();
        StartCoroutine(CoTimer());

        Level level     = param as Level;

        int cointCount  = Wallet.GetItemCount("coin");
        // Example: the "#,###0" format gives 1234 as "1,234" and 0 as "0".
        coin.text       = string.Format("{0:#,###0}", cointCount);

        title.text      = GetTitleByFailReason(JMFUtils.GM.GameoverReason);

        ArrangeMission(level);

        BMSoundHelper.Play("outofmove");

        // Cleared last, after the popup is fully set up, so the buttons only respond once entry
        // has finished.
        closedPopup     = false;
    }

    public void OnLeavePopup()
    {
        Wallet.itemChangedCallback  -= OnChangedItem;
    }

    private void OnEscape()
    {
        if(closedPopup)
            return;

        closedPopup     = true;
        Scene.ClosePopup("ContinuePopup", CONTINUE_RESULT.CLOSE);
    }

    private IEnumerator CoTimer()
    {
        // Drops one second per pass: from 15 the loop ends after about 15 seconds, with "0"
        // displayed.
        while (timer > 0)
        {
            yield return new WaitForSeconds(1f);

            timer--;
            timerText.text  = timer.ToString();
        }
    }

    private void OnChangedItem(InventoryItem item, int count)
    {
    }

    private void OnClickContinue(tk2dUIItem item)
    {
        if(closedPopup)
            return;

        // With too few coins, closedPopup stays false, so the player can tap again after the store
        // closes. The store's close callback refreshes the displayed balance.
        if(Wallet.GetItemCount("coin") < continuePrice)
        {
            Scene.ShowPopup("StorePopup", null, (object param) =>
            {
                SetCurrentCoin();
            });
        }
        else
        {
            // Deducts the price and saves at once, so the spend persists even if the game stops
            // before the popup closes.
            Wallet.Use("coin", continuePrice);
            Wallet.Save();
            SetCurrentCoin();
            GameManager.EquipItems(false, true, false);
            BMSoundHelper.Play("coin");

            // Blocks further input during the one-second wait. Invoke calls ClosePopup by its
            // string name, so renaming that method breaks this path without a compile error.
            closedPopup     = true;
            Invoke("ClosePopup", 1.0f);
        }

        // The click sound plays on both branches, including when the store is opened.
        BMSoundHelper.Play("button_click");
    }

    public void OnClickAdButton(tk2dUIItem item)
    {
        // Only a successful view closes the popup. A failed or skipped ad leaves it open with
        // closedPopup unchanged.
        RewardAd.ShowVideoAds("ContinuePopup", delegate(bool isSuccess) {
            if(isSuccess) {
                closedPopup     = true;
                GameManager.EquipItems(false, true, false);
                ClosePopup();
            }
        });
    }

    /// <summary>
    /// Target of the string-based Invoke in OnClickContinue and also called directly after a
    /// successful ad.
    /// </summary>
    private void ClosePopup()
    {
        Scene.ClosePopup("ContinuePopup", CONTINUE_RESULT.CONTINUE);
    }

    private void OnClickQuit(tk2dUIItem item)
    {
        if(closedPopup)
            return;

        closedPopup     = true;
        BMSoundHelper.Play("button_click");
        Scene.ClosePopup("ContinuePopup", CONTINUE_RESULT.CLOSE);
    }

    /// <summary>
    /// Fills slots in the fixed order below; each enabled goal takes the next free slot through the
    /// ref counter. Text is target minus progress, or a remaining count kept by the game. Example:
    /// blockers[2] = 10 with BlockerCounts[2] = 7 shows "3" and is not complete. If the total goals
    /// exceed missions.Length, SetMissionInfo indexes past the arrays and throws.
    /// </summary>
    private void ArrangeMission(Level level)
    {
        Debugger.Assert(level != null, "LevelReadyPopupHandler.ArrangeMission : Level is null.");

        int missionCount    = 0;

        // The under-layer goal uses the glass sprite on levels with puzzle infos and the
        // moving-mole field sprite otherwise, with the same count either way.
        if(level.isClearUnderLayerGame == true)
        {
            if(level.puzzleInfos != null)
            {
                SetMissionInfo(
                    ref missionCount,
                    "obj_glass1",
                    JMFUtils.GM.UnderLayerCount.ToString(),
                    JMFUtils.GM.UnderLayerCount <= 0,
                    false,
                    0.55f);
            }
            else    // movingmole field
            {
                SetMissionInfo(
                    ref missionCount,
                    "movingmole_field",
                    JMFUtils.GM.UnderLayerCount.ToString(),
                    JMFUtils.GM.UnderLayerCount <= 0,
                    false,
                    0.55f);
            }
        }

        if(level.isClearIncreaserGame == true)
        {
            SetMissionInfo(
                ref missionCount,
                "caramel",
                CaramelPanel.TotalCount.ToString(),
                CaramelPanel.TotalCount <= 0,
                false,
                0.70f);
        }

        if(level.isClearBlockerGame == true)
        {
            // The array index doubles as the BLOCKER_TYPE value. BlockerCounts must be at least as
            // long as level.blockers.
            for(int i = 0; i < level.blockers.Length; ++i)
            {
                if(level.blockers[i] <= 0)
                    continue;

                // If progress passes the target, the text goes negative, but the goal is then
                // complete, so the text is hidden.
                SetMissionInfo(
                    ref missionCount,
                    MissionHelper.GetBlockerSpriteName((BLOCKER_TYPE)i),
                    (level.blockers[i] - JMFUtils.GM.BlockerCounts[i]).ToString(),
                    JMFUtils.GM.BlockerCounts[i] >= level.blockers[i],
                    false,
                    0.70f);
            }
        }

        if(level.isClearCageGame == true)
        {
            SetMissionInfo(
                ref missionCount,
                "wire_cage",
                CagePanel.TotalCount.ToString(),
                CagePanel.TotalCount <= 0,
                false,
                0.55f);
        }

        if(level.isClearFixedMultiBlocker == true)
        {
            SetMissionInfo(
                ref missionCount,
                "obstacle_snow_01",
                (level.fixedMultiBlockerTargetCount - JMFUtils.GM.fixedMultiBlockerCount).ToString(),
                JMFUtils.GM.fixedMultiBlockerCount >= level.fixedMultiBlockerTargetCount,
                false,
                0.70f);
        }

        if(level.isClearColorMatchBlocker == true)
        {
            SetMissionInfo(
                ref missionCount,
                "icon_goal_gum",
                ColorIcingPanel.TotalCount.ToString(),
                ColorIcingPanel.TotalCount <= 0,
                false,
                0.85f);
        }

        if(level.isClearMoveBombGame == true)
        {
            SetMissionInfo(
                ref missionCount,
                "icon_goal_tb",
                Block.TotalCount_MoveBomb.ToString(),
                Block.TotalCount_MoveBomb <= 0,
                false,
                0.85f);
        }

        if(level.isClearRandomChangerGame == true)
        {
            SetMissionInfo(
                ref missionCount,
                "icon_goal_mhat",
                Block.TotalCount_RandomChanger.ToString(),
                Block.TotalCount_RandomChanger <= 0,
                false,
                0.85f);
        }

        if(level.isClearNormalBlockGame == true)
        {
            // Index i selects both the normal block sprite and JewelMatchCounts[i]. Colours with a
            // target of 0 or less get no slot.
            for (int i = 0; i < level.numToGet.Length; ++i)
            {
                if (level.numToGet[i] <= 0)
                    continue;

                SetMissionInfo(
                    ref missionCount,
                    MissionHelper.GetNormalBlockSpriteName(i),
                    (level.numToGet[i] - JMFUtils.GM.JewelMatchCounts[i]).ToString(),
                    JMFUtils.GM.JewelMatchCounts[i] >= level.numToGet[i],
                    false,
                    0.70f);
            }
        }

        if(level.isCollectSinkerGame == true)
        {
            for (int i = 0; i < level.sinkers.Length; ++i)
            {
                if (level.sinkers[i] <= 0)
                    continue;

                // Sinker goals are the only ones that pass true here, which turns on the slot's
                // Fonduechoco object.
                SetMissionInfo(
                    ref missionCount,
                    MissionHelper.GetSinkerSpriteName((SINKER_TYPE)i),
                    (level.sinkers[i] - JMFUtils.GM.TreasureCounts[i]).ToString(),
                    JMFUtils.GM.TreasureCounts[i] >= level.sinkers[i],
                    true,
                    0.70f);
            }
        }
        if(level.isCollectBoosterGame == true)
        {
            for (int i = 0; i < level.specialPieces.Length; ++i)
            {
                if (level.specialPieces[i] <= 0)
                    continue;

                // The rainbow booster icon is drawn at 0.7, and every other booster type at 0.85.
                float scale = ((SJ_COMBINE_TYPE)i == SJ_COMBINE_TYPE.RAINBOW ? 0.7f : 0.85f);

                SetMissionInfo(
                    ref missionCount,
                    MissionHelper.GetBoosterSpriteName((SJ_COMBINE_TYPE)i),
                    (level.specialPieces[i] - JMFUtils.GM.SpecialMatchCounts[i]).ToString(),
                    JMFUtils.GM.SpecialMatchCounts[i] >= level.specialPieces[i],
                    false,
                    scale);
            }
        }

        if(level.isClearClimberGame == true) {
            SetMissionInfo(
                ref missionCount,
                "icon_goal_marsh",
                (level.climberTargetCount - JMFUtils.GM.ClimberMatchCount).ToString(),
                JMFUtils.GM.ClimberMatchCount >= level.climberTargetCount,
                false,
                0.85f);
        }

        // The sprite comes from Boss.Current, so a current boss must exist whenever the level is a
        // boss game.
        if(level.isBossGame == true) {
            SetMissionInfo(
                ref missionCount,
                MissionHelper.GetBossSpriteName(Boss.Current.type),
                JMFUtils.GM.BossHealth.ToString(),
                JMFUtils.GM.BossHealth <= 0,
                false,
                0.70f);
        }

        // One cake goal is shown, picked by the game manager's burst-cake flag rather than by a
        // level field.
        if(level.isClearBigBlokcerGame == true)
        {
            if(JMFUtils.GM.isBurstCakeLevel == true)
            {
                SetMissionInfo(
                    ref missionCount,
                    "icon_goal_burstcake",
                    JMFUtils.GM.BurstCakeCount.ToString(),
                    JMFUtils.GM.BurstCakeCount <= 0,
                    false,
                    0.85f);
            }
            else
            {
                SetMissionInfo(
                    ref missionCount,
                    "icon_goal_icecreamcake",
                    JMFUtils.GM.CakeCount.ToString(),
                    JMFUtils.GM.CakeCount <= 0,
                    false,
                    0.85f);
            }
        }

        if(level.isClearChameleonGame == true)
        {
            SetMissionInfo(
                ref missionCount,
                "icon_goal_ch",
                (level.chameleonTargetCount - JMFUtils.GM.ChameleonCount).ToString(),
                JMFUtils.GM.ChameleonCount >= level.chameleonTargetCount,
                false,
                0.85f);
        }

        if(level.isClearMultiColorBlocker == true)
        {
            // The colour count becomes part of the sprite name: for example, 6 colours gives
            // "icon_goal_colorpie6". The assert expects at least 5 colours.
            int colorCount  = JMFUtils.GM.colorIndices.Count;
            Debugger.Assert(colorCount >= 5, "colorpie error - lv : " + JMFUtils.GM.CurrentLevel.GlobalIndex);

            SetMissionInfo(
                ref missionCount,
                "icon_goal_colorpie" + colorCount,
                (level.multiColorBlockerTargetCount - JMFUtils.GM.multiColorBlockerMatchCount).ToString(),
                JMFUtils.GM.multiColorBlockerMatchCount >= level.multiColorBlockerTargetCount,
                false,
                0.85f);
        }

        if(level.isClearHiddenPiece == true)
        {
            SetMissionInfo(
                ref missionCount,
                "hidden_block",
                (level.hiddnePieceTargetCount - JMFUtils.GM.collectHiddenBlockCount).ToString(),
                JMFUtils.GM.collectHiddenBlockCount >= level.hiddnePieceTargetCount,
                false,
                0.85f);
        }

        // Added whenever puzzle infos exist, independent of any goal flag. A puzzle level with the
        // under-layer goal therefore uses two slots.
        if(level.puzzleInfos != null)
        {
            SetMissionInfo(
                ref missionCount,
                "icon_goal_tickets",
                JMFUtils.GM.PuzzleCount.ToString(),
                JMFUtils.GM.PuzzleCount <= 0,
                false,
                0.85f);
        }

        if(level.isMovingMoleGame == true)
        {
            SetMissionInfo(
                ref missionCount,
                "movingmole_closemouth",
                (level.movingMoleTargetCount - JMFUtils.GM.movingMoleCount).ToString(),
                JMFUtils.GM.movingMoleCount >= level.movingMoleTargetCount,
                false,
                0.55f);
        }

        // Passes only the number of filled slots, together with 1.5f, to MissionHelper for
        // placement.
        MissionHelper.SetMissionPosition(missions, missionCount, 1.5f);
    }

    /// <summary>
    /// Writes slot missionCount, then increments the caller's counter through ref, so successive
    /// calls fill slots 0, 1, 2 in order. A complete goal shows its check icon and hides its text.
    /// </summary>
    private void SetMissionInfo(ref int missionCount, string spriteName,
                                string missionText, bool isComplete,
                                bool isCollectSinkerGame, float iconSize)
    {
        missionIcons[missionCount].spriteName   = spriteName;
        missionIcons[missionCount].scale        = Vector3.one * iconSize;

        missionTexts[missionCount].text         = missionText;

        missionCompleteIcons[missionCount].SetActive(isComplete);
        missionTexts[missionCount].gameObject.SetActive(!isComplete);
        missionFonduechocos[missionCount].SetActive(isCollectSinkerGame);

        missionCount++;
    }

    private string GetTitleByFailReason(GAMEOVER_REASON reason)
    {
        // Unknown reasons keep this text and leave fontSize at whatever the last call set.
        string titleText = "Out Of Moves!";

        switch (reason)
        {
            case GAMEOVER_REASON.TIMEBOMB:
                // Each reason sets its own font size: 7, 8 or 6.5.
                titleText = "The Bomb Burst!";
                title.fontSize  = 7;
                break;
            case GAMEOVER_REASON.MOVE:
                titleText = "Out Of Moves!";
                title.fontSize  = 8;
                break;
            case GAMEOVER_REASON.NO_MORE_TO_MATCH:
                titleText = "No More To Match";
                title.fontSize  = 6.5f;
                break;
            default:
                Debug.Log("Unknown GameOver Reason");
                break;
        }

        return titleText;
    }
}
