/*
 * Briefly shows a level's goals before play, then closes itself one second after it finishes
 * entering. Awake caches the icon, text and "Fonduechoco" child of each mission slot into parallel
 * arrays. ArrangeMission checks the level's goal flags in a fixed order, and each matching goal
 * fills the next slot through SetMissionInfo, which advances a shared counter. MissionHelper then
 * positions only the slots that were filled. The boss image follows level.isBossGame.
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;
using TMPro;
using UDebug = UnityEngine.Debug;

public class RibbonPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    /// <summary>
    /// Each slot must have "Icon" and "Text" children, and the Icon must have a "Fonduechoco"
    /// child. If any is missing, Find returns null and Awake throws NullReferenceException.
    /// </summary>
    public GameObject[] missions;
    public GameObject bossImage;

    tk2dSprite[] missionIcons;
    TextMeshPro[] missionTexts;
    GameObject[] missionFonduechocos;

    // Use this for initialization
    void Awake ()
    {
        Director.InspectPublicField (this);

        // The three cached arrays share one index per slot, so slot i's icon, text and overlay are
        // always read together.
        int length = missions.Length;
        missionIcons = new tk2dSprite[length];
        missionTexts = new TextMeshPro[length];
        missionFonduechocos = new GameObject[length];

        for (int i = 0; i < length; i++) {
            missionIcons [i] = missions [i].transform.Find ("Icon").GetComponent<tk2dSprite> ();
            missionTexts [i] = missions [i].transform.Find ("Text").GetComponent<TextMeshPro> ();
            missionFonduechocos [i] = missionIcons [i].transform.Find ("Fonduechoco").gameObject;
        }
    }

    public void DoDataExchange ()
    {
    }

    /// <summary>
    /// Raises the enter popup event.
    /// </summary>
    /// <param name="param">Parameter.</param>
    public void OnEnterPopup (object param)
    {
        Debugger.Assert (param is Data.Level, "RibbonPopupHandler.OnEnterPopup : Param is wrong.");

        Data.Level level = (Data.Level)param;
        BMSoundHelper.Play ("popup");
        ArrangeMission (level);
        bossImage.SetActive (level.isBossGame);
    }

    public void OnDidEnterPopup ()
    {
        // Invoke looks up the method by name, so ClosePopup must keep that name.
        Invoke ("ClosePopup", 1.0f);
    }

    void ClosePopup ()
    {
        Scene.ClosePopup ("RibbonPopup");        
    }

    public void OnLeavePopup ()
    {
    }

    /// <summary>
    /// The order of these checks sets the order of the slots on screen. The level must not produce
    /// more goals than there are slots, or SetMissionInfo indexes past the arrays.
    /// </summary>
    void ArrangeMission (Data.Level level)
    {
        Debugger.Assert (level != null, "RibbonPopupHandler.ArrangeMission : Level is null.");

        int missionCount = 0;

        if (level.isClearUnderLayerGame) // popup미션 표시
        {
            // Levels with puzzle tickets show the glass sprite for under-layer goals; other levels
            // show the field sprite.
            if (level.puzzleInfos != null)
                SetMissionInfo (ref missionCount, 0.55f, "obj_glass1", level.backlayersCount.ToString (), false);
            else
                SetMissionInfo (ref missionCount, 0.55f, "movingmole_field", level.backlayersCount.ToString (), false);
        }

        if (level.isClearIncreaserGame)
            SetMissionInfo (ref missionCount, 0.7f, "increaser", level.IncreaserCount.ToString (), false);

        if (level.isClearBlockerGame) {
            // Array position i is cast to BLOCKER_TYPE, so entry i counts blockers of enum value
            // i. Counts of zero or below add no slot.
            for (int i = 0; i < level.blockers.Length; i++) {
                if (level.blockers [i] <= 0)
                    continue;

                SetMissionInfo (ref missionCount, 0.7f, MissionHelper.GetBlockerSpriteName ((BLOCKER_TYPE)i), level.blockers [i].ToString (), false);
            }
        }

        if (level.isClearCageGame)
            SetMissionInfo (ref missionCount, 0.55f, "wire_cage", CagePanel.TotalCount.ToString (), false);

        if (level.isClearFixedMultiBlocker)
            SetMissionInfo (ref missionCount, 0.7f, "obstacle_snow_01", level.fixedMultiBlockerTargetCount.ToString (), false);

        if (level.isClearColorMatchBlocker)
            SetMissionInfo (ref missionCount, 0.85f, "icon_goal_gum", level.ColorMatchblockerCount.ToString (), false);

        if (level.isClearMoveBombGame)
            SetMissionInfo (ref missionCount, 0.85f, "icon_goal_tb", level.MoveBombCount.ToString (), false);

        if (level.isClearRandomChangerGame)
            SetMissionInfo (ref missionCount, 0.85f, "icon_goal_mhat", level.RandomChangerCount.ToString (), false);

        if (level.isClearNormalBlockGame) {
            for (int i = 0; i < level.numToGet.Length; i++) {
                if (level.numToGet [i] <= 0)
                    continue;

                SetMissionInfo (ref missionCount, 0.7f, MissionHelper.GetNormalBlockSpriteName (i), level.numToGet [i].ToString (), false);
            }
        }

        if (level.isCollectSinkerGame) {
            for (int i = 0; i < level.sinkers.Length; i++) {
                if (level.sinkers [i] <= 0)
                    continue;

                SetMissionInfo (ref missionCount, 0.7f, MissionHelper.GetSinkerSpriteName ((SINKER_TYPE)i), level.sinkers [i].ToString (), true);
            }
        }

        if (level.isCollectBoosterGame) {
            for (int i = 0; i < level.specialPieces.Length; i++) {
                if (level.specialPieces [i] <= 0)
                    continue;

                float scale;
                // The X combine booster uses a smaller scale of 0.7; every other booster uses
                // 0.85.
                if ((SJ_COMBINE_TYPE)i == SJ_COMBINE_TYPE.X)
                    scale = 0.7f;
                else
                    scale = 0.85f;
                SetMissionInfo (ref missionCount, scale, MissionHelper.GetBoosterSpriteName ((SJ_COMBINE_TYPE)i), level.specialPieces [i].ToString (), false);                
            }
        }

        if (level.isClearClimberGame)
            SetMissionInfo (ref missionCount, 0.85f, "icon_goal_marsh", level.climberTargetCount.ToString (), false);

        if (level.isBossGame)
            SetMissionInfo (ref missionCount, 0.7f, MissionHelper.GetBossSpriteName (Boss.Current.type), level.bossHealth.ToString (), false);
				
		if(level.isClearBigBlokcerGame)
		{
			// For burst cake levels, the target is counted from the live boards, at 2 per board
			// whose PND is a BurstCakePanel. For example, 3 such boards show "6".
			if(JMFUtils.GM.isBurstCakeLevel)
			{
				int count = 0;
				foreach(Board board in JMFUtils.GM.Boards)
				{
					if(board.PND is BurstCakePanel)
						count += 2;
				}
				
                SetMissionInfo(ref missionCount, 0.85f, "icon_goal_burstcake", count.ToString(), false);
			}
			else
                SetMissionInfo (ref missionCount, 0.85f, "icon_goal_icecreamcake", level.CakeCount.ToString (), false);
		}

        if (level.isClearChameleonGame)
            SetMissionInfo (ref missionCount, 0.85f, "icon_goal_ch", level.chameleonTargetCount.ToString (), false);

        if (level.isClearMultiColorBlocker) {
            // This starts with six colours at 100 each. With 5 or more straight fails, or once the
            // level is cleared, it prefers the easy table, then normal, then hard. With 3 to 4
            // fails it prefers normal, then hard. Otherwise it uses hard. Any table missing in the
            // chosen path leaves the default.
            List<int> colorProbabilities = new List<int> () { 100, 100, 100, 100, 100, 100 };
            if (level.StraightFailCount >= 5 || level.record.Cleared) {
                if (level.easyProbability != null) {
                    colorProbabilities = new List<int> (level.easyProbability);
                } else if (level.normalProbability != null) {
                    colorProbabilities = new List<int> (level.normalProbability);
                } else if (level.hardProbability != null) {
                    colorProbabilities = new List<int> (level.hardProbability);
                }
            } else if (3 <= level.StraightFailCount && level.StraightFailCount <= 4) {
                if (level.normalProbability != null) {
                    colorProbabilities = new List<int> (level.normalProbability);
                } else if (level.hardProbability != null) {
                    colorProbabilities = new List<int> (level.hardProbability);
                }
            } else if (level.hardProbability != null) {
                colorProbabilities = new List<int> (level.hardProbability);
            }

            // Zero entries are dropped, and the i-- makes the loop re-check the element that
            // shifted into place. For example, {100,0,0,100,100,100} removes both zeros and leaves
            // 4 entries.
            for (int i = 0; i < colorProbabilities.Count; i++) {
                if (colorProbabilities [i] == 0) {
                    colorProbabilities.RemoveAt (i--);
                }
            }

            Debugger.Assert (colorProbabilities.Count >= 5, "colorpie error - lv : " + level.GlobalIndex);
            // The count of remaining colours picks the pie sprite, so six non-zero colours give
            // "icon_goal_colorpie6".
            SetMissionInfo (ref missionCount, 0.85f, "icon_goal_colorpie" + colorProbabilities.Count.ToString (), level.multiColorBlockerTargetCount.ToString (), false);
        }

        if (level.isClearHiddenPiece)
            SetMissionInfo (ref missionCount, 0.85f, "hidden_block", level.hiddnePieceTargetCount.ToString (), false);

        // The ticket goal is shown whenever puzzleInfos is set, whatever the goal flags say.
        if (level.puzzleInfos != null)
            SetMissionInfo (ref missionCount, 0.85f, "icon_goal_tickets", level.puzzleInfos.Length.ToString (), false);

        if (level.isMovingMoleGame)
            SetMissionInfo (ref missionCount, 0.55f, "movingmole_closemouth", level.movingMoleTargetCount.ToString (), false);

        // Only the first missionCount slots are laid out, with 1.5 as the spacing argument.
        MissionHelper.SetMissionPosition (missions, missionCount, 1.5f);
    }

    /// <summary>
    /// Fills slot missionCount and then increments the caller's counter through ref, so consecutive
    /// calls fill consecutive slots. The Fonduechoco overlay is shown only for sinker goals and is
    /// hidden again on reused slots.
    /// </summary>
    void SetMissionInfo (ref int missionCount, float scale, string spriteName, string missionText, bool isCollectSinkerGame)
    {
        missionIcons [missionCount].scale = Vector3.one * scale;
        missionIcons [missionCount].spriteName = spriteName;
        missionTexts [missionCount].text = missionText;
        missionFonduechocos [missionCount].SetActive (isCollectSinkerGame);
        missionCount++;
    }
}
