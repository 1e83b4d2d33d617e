/*
 * Draws one pooled match-board piece and keeps static tallies of how many pieces of each tracked
 * type are live. Init sets sprites and child objects for a PIECETYPE and colour index, then adds
 * one to that type's tally. Release subtracts it again, disables tracking and collision, and
 * pauses animations. Reset clears the visuals and per-piece state before the object is reused.
 * Move-bomb pieces listen for player moves while live, count down per move, and switch on warning
 * and danger effects through the TimeBombFallBackTime setter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;
using TMPro;

/// <summary>
/// Instances are recycled through BMRecycler, so every field below can still hold a previous
/// piece's state until Reset runs.
/// </summary>
public class Block : BMRecycler
{
    #region static

    /// <summary>
    /// Shared by all blocks. Any move bomb's move handler sets it, and the next
    /// TimebombAnimationBombDanger call that gets through clears it. Later danger calls then skip
    /// their sound and pulse until some handler sets it again.
    /// </summary>
    private static bool isMoveBombPlayDangerSound = false;
    /// <summary>
    /// These static tallies are summed over every live Block. ChangeTotalCount adds to them on Init
    /// and subtracts on Release.
    /// </summary>
    public static int TotalCount_changer_to_normalblock { get; private set; }
    public static int TotalCount_climber { get; private set; }
    public static int TotalCount_DoubleLife { get; private set; }
    public static int TotalCount_IncreaseHolder { get; private set; }
    public static int TotalCount_DefaultBlocker { get; private set; }
    public static int TotalCount_MultiBlocker { get; private set; }
    public static int TotalCount_RandomChanger { get; private set; }
    public static int TotalCount_Sinker1 { get; private set; }
    public static int TotalCount_Sinker2 { get; private set; }
    public static int TotalCount_Sinker3 { get; private set; }
    public static int TotalCount_Sinker4 { get; private set; }
    public static int TotalCount_Sinker5 { get; private set; }
    public static int TotalCount_MoveBomb { get; private set; }

    /// <summary>
    /// Only cleared here, in Reset; nothing in this class sets it true.
    /// </summary>
    public bool IsTimebombMarkedForDestroy { get; set; }
    public static int TotalCount_Chameleon { get; private set; }

    /// <summary>
    /// Zeroed by Reset; ChangeChameleonColor in this class does not read it.
    /// </summary>
    public int ChameleonNextIndex { get; set; }

    public static int TotalCount_TwoTwo { get; private set; }
    public static int TotalCount_BoosterEffectAbsorber { get; private set; }

    /// <summary>
    /// Zeroes every tally without touching live blocks or their JMFRelay subscriptions. If a
    /// counted block is still live, its later Release takes that tally below zero.
    /// </summary>
    public static void ResetCount()
    {
        Block.TotalCount_changer_to_normalblock = 0;
        Block.TotalCount_climber = 0;
        Block.TotalCount_DoubleLife = 0;
        Block.TotalCount_IncreaseHolder = 0;
        Block.TotalCount_DefaultBlocker = 0;
        Block.TotalCount_MultiBlocker = 0;
        Block.TotalCount_RandomChanger = 0;
        Block.TotalCount_Sinker1 = 0;
        Block.TotalCount_Sinker2 = 0;
        Block.TotalCount_Sinker3 = 0;
        Block.TotalCount_Sinker4 = 0;
        Block.TotalCount_Sinker5 = 0;
        Block.TotalCount_MoveBomb = 0;
        Block.TotalCount_Chameleon = 0;
        Block.TotalCount_TwoTwo = 0;
        Block.TotalCount_BoosterEffectAbsorber = 0;
    }
    #endregion

    /// <summary>
    /// When true, Reset tints the sprite mid-grey (0.5, 0.5, 0.5) instead of white.
    /// </summary>
    public bool isShinable;
    public tk2dSprite pieceImage;
    public GamePiece Owner { get; set; }
    public PieceTracker PT { get; private set; }
    public BoxCollider BC { get; private set; }
    /// <summary>
    /// Looks up the tracker and box collider and adds each one if it is absent, so Reset and
    /// Release find them present.
    /// </summary>
    void Awake()
    {
        PT = GetComponent<PieceTracker>();
        if(PT == null)
        {
            PT = gameObject.AddComponent<PieceTracker>();
        }
        BC = GetComponent<BoxCollider>();
        if(BC == null)
        {
            BC = gameObject.AddComponent<BoxCollider>();
        }
    }
    public SpriteRenderer chameleonSr;
    public tk2dBaseSprite baseSprite;
    public Transform blendTF;
    public GameObject climber;
    public GameObject doubleLifeSugar;
    public GameObject movingMole;
    public GameObject movingMoleHole;
    public tk2dSlicedSprite movingMoleImage;
    public GameObject[] movingMoleMasks;
    /// <summary>
    /// Looping idle sequence built by MovingMoleAnimationIdle. Release only pauses it. Reset kills
    /// it and sets it to null, so the next idle call builds a new one.
    /// </summary>
    Sequence movingMoleIdleSeq;
    public GameObject randomChanger;
    public GameObject movebomb;
    public GameObject movebombFire;
    public SpriteRenderer movebombWarningSprite;
    public TextMeshPro movebombText;
    /// <summary>
    /// Keeps TimebombAnimateWarning from stacking extra looping fade tweens when the warning is
    /// enabled repeatedly.
    /// </summary>
    private bool isMoveBombWarning;
    public GameObject chameleon;
    public int chameleonDefaultIndex;
    public Sprite[] chameleonSprites;
    public Material[] chameleonMaterials;
    public SpriteRenderer chameleonSpriteRenderer;

    public tk2dSpriteAnimator twotwoAnimator; 
    

    public tk2dSprite sinkerBackShining;
    public TextMeshPro testText;

    /// <summary>
    /// Countdown shown on movebombText. It is 9 on a fresh instance and 0 after Reset. Otherwise it
    /// is written through TimeBombFallBackTime or lowered by one per player move.
    /// </summary>
    private int movebombfallBackTime = 9;

    /// <summary>
    /// Recorded by Init and read back by Release to undo the same tally. Reset sets NONE, which
    /// ChangeTotalCount ignores.
    /// </summary>
    PIECETYPE myPieceType = PIECETYPE.NONE;
    /// <summary>
    /// Returns the piece to a blank state: hides every special child, stops the two-two animator
    /// and the mole loop, re-enables PT and BC, and restores the sprite tint. Because it sets
    /// myPieceType to NONE, it has to come after Release. If it ran first, the tally and any
    /// move-bomb subscription would be left in place.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        myPieceType = PIECETYPE.NONE;

        chameleon.SetActive(false);
        movebomb.SetActive(false);
        randomChanger.SetActive(false);
        doubleLifeSugar.SetActive(false);
        movingMole.SetActive(false);
        climber.SetActive(false);

        twotwoAnimator.Stop();

        sinkerBackShining.gameObject.SetActive(false);

        isMoveBombWarning = false;
        IsTimebombMarkedForDestroy = false;
        movebombfallBackTime = 0;
        IsTimebombMarkedForDestroy = false;
        chameleonDefaultIndex = 0;
        ChameleonNextIndex = 0;
        // Clears any rotation left by RotateRainbow.
        gameObject.transform.localEulerAngles = Vector3.zero;
        if(movingMoleIdleSeq != null)
        {
            movingMoleIdleSeq.Kill();
            movingMoleIdleSeq = null;
        }

        if(PT != null)
        {
            PT.enabled = true;
        }
        if(BC != null)
        {
            BC.enabled = true;
        }

        // Only one sprite is restored: pieceImage when it is assigned, otherwise baseSprite. Its
        // tweens are killed first so a running ShowBlend fade cannot overwrite the restored
        // colour.
        if(pieceImage != null)
        {
            pieceImage.enabled = true;
            HOTween.Kill(pieceImage);
            pieceImage.color = isShinable ? new Color(0.5f, 0.5f, 0.5f, 1) : Color.white;
        }
        else if (baseSprite != null)
        {
            HOTween.Kill(baseSprite);
            baseSprite.color = isShinable ? new Color(0.5f, 0.5f, 0.5f, 1) : Color.white;
        }
        if(blendTF != null)
        {
            blendTF.gameObject.SetActive(false);
        }

        HOTween.Kill(transform);

        this.testText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets up visuals for one piece type and colour, then counts the piece. For coloured types,
    /// _colorIndex picks from a six-name table and must be 0 to 5; for example, 2 gives block_green
    /// for NORMAL and h_green for HORIZONTAL. Types not listed leave the sprite unchanged. Pair
    /// each Init with exactly one Release: a second Init adds to the tally again and, for a move
    /// bomb, subscribes its handler a second time.
    /// </summary>
    public void Init(PIECETYPE _myType, int _colorIndex)
    {
        string[] originNames = new string[0];
        myPieceType = _myType;
        switch (_myType)
        {
            case PIECETYPE.NORMAL:
                originNames = new string[] { "block_red", "block_yellow", "block_green", "block_blue", "block_purple", "block_orange" };
                pieceImage.spriteName = originNames[_colorIndex];

                break;
            case PIECETYPE.HORIZONTAL:
                originNames = new string[] { "h_red", "h_yellow", "h_green", "h_blue", "h_purple", "h_orange" };
                pieceImage.spriteName = originNames[_colorIndex];
                
                break;
            case PIECETYPE.VERTICAL:
                originNames = new string[] { "v_red", "v_yellow", "v_green", "v_blue", "v_purple", "v_orange" };
                pieceImage.spriteName = originNames[_colorIndex];
                break;
            case PIECETYPE.BOMB:
                originNames = new string[] { "bomb_red", "bomb_yellow", "bomb_green", "bomb_blue", "bomb_purple", "bomb_orange" };
                pieceImage.spriteName = originNames[_colorIndex];
                break;
            case PIECETYPE.X:
                originNames = new string[] { "x_red", "x_yellow", "x_green", "x_blue", "x_purple", "x_orange" };
                pieceImage.spriteName = originNames[_colorIndex];
                break;
            // The base sprite is blanked with null_piece, and the chameleon child carries the look
            // through its own sprite and material arrays.
            case PIECETYPE.CHAMELEON:
                pieceImage.spriteName = "null_piece";
                chameleon.SetActive(true);            
                ChangeChameleonColor(_colorIndex);
                break;
            case PIECETYPE.MOVEBOMB:
                originNames = new string[] { "movebomb_red", "movebomb_yellow", "movebomb_green", "movebomb_blue", "movebomb_purple", "movebomb_orange" };
                // The colour goes on the movebomb child's sprite, not pieceImage, and the child's
                // scale is set back to one.
                pieceImage.spriteName = "null_piece";
                movebomb.SetActive(true);
                movebomb.GetComponent<tk2dSprite>().spriteName = originNames[_colorIndex];
                movebomb.transform.localScale = Vector3.one;
                break;
            case PIECETYPE.RANDOM_CHANGER:
                originNames = new string[] { "random_red", "random_yellow", "random_green", "random_blue", "random_purple", "random_orange" };
                pieceImage.spriteName = originNames[_colorIndex];
                randomChanger.SetActive(true);
                break;
            case PIECETYPE.DOUBLE_LIFE:
                originNames = new string[] { "block_red", "block_yellow", "block_green", "block_blue", "block_purple", "block_orange" };
                pieceImage.spriteName = originNames[_colorIndex];
                doubleLifeSugar.SetActive(true);
                // The overlay name is built from the COLOR_TYPE member for the index, lower-cased.
                // Enum member names and sprite names must therefore match.
                doubleLifeSugar.GetComponent<tk2dSprite>().spriteName = "extralife_" + ((COLOR_TYPE)_colorIndex).ToString().ToLower();
                break;
            case PIECETYPE.MOVING_MOLE:
                pieceImage.spriteName = "null_piece";
                movingMole.SetActive(true);
                MovingMoleInit();
                break;
            case PIECETYPE.CLIMBER:
                originNames = new string[] { "climber_red", "climber_yellow", "climber_green", "climber_blue", "climber_purple", "climber_orange" };
                pieceImage.spriteName = "null_piece";
                climber.SetActive(true);
                climber.GetComponent<tk2dSlicedSprite>().spriteName = originNames[_colorIndex];
                break;
            case PIECETYPE.TWOTWO:
                // Plays the clip blink_ plus the lower-cased COLOR_TYPE name; pieceImage is left
                // as it was for this type.
                StartTwotwoIdleAnimation(((COLOR_TYPE)_colorIndex).ToString().ToLower());
                break;
            case PIECETYPE.DEFAULT_BLOCKER:
                pieceImage.spriteName = "default_blocker";
                break;
            case PIECETYPE.DESTORY_ALL:
                pieceImage.spriteName = "block_rainbow";
                // Starts the endless spin; Reset sets the rotation back to zero.
                StartCoroutine(RotateRainbow());
                break;
            case PIECETYPE.SINKER_1:
                pieceImage.spriteName = "sinker_1";
                sinkerBackShining.gameObject.SetActive(true);
                break;
            case PIECETYPE.SINKER_2:
                pieceImage.spriteName = "sinker_2";
                sinkerBackShining.gameObject.SetActive(true);
                break;
            case PIECETYPE.SINKER_3:
                pieceImage.spriteName = "sinker_3";
                sinkerBackShining.gameObject.SetActive(true);
                break;
            case PIECETYPE.SINKER_4:
                pieceImage.spriteName = "sinker_4";
                sinkerBackShining.gameObject.SetActive(true);
                break;
            case PIECETYPE.SINKER_5:
                pieceImage.spriteName = "sinker_5";
                sinkerBackShining.gameObject.SetActive(true);
                break;
            case PIECETYPE.MULTI_BLOCKER_1:
                pieceImage.spriteName = "multi_blocker_1";
                break;
            case PIECETYPE.BONUS_BOMB:
                pieceImage.spriteName = "bomb_rainbow";
                break;
            case PIECETYPE.BONUS_X:
                pieceImage.spriteName = "x_rainbow";
                break;
            case PIECETYPE.MULTI_BLOCKER_2:
                pieceImage.spriteName = "multi_blocker_2";
                break;
            case PIECETYPE.INCREASER_HOLDER:
                pieceImage.spriteName = "increaser_holder";
                break;
            case PIECETYPE.CHANGER_TO_NORMALBLOCK:
                pieceImage.spriteName = "changer_to_normalblock";
                break;
            case PIECETYPE.HIDDEN_BLOCK:
                pieceImage.spriteName = "hidden_block";
                break;
            case PIECETYPE.BOSS:
                pieceImage.spriteName = "null_piece";
                break;
            case PIECETYPE.BOOSTER_EFFECT_ABSORBER:
                pieceImage.spriteName = "booster_effect_absorber";
                break;
            default:
                break;
        }


        // Counted after the visuals, using the stored type so Release undoes the same tally.
        ChangeTotalCount(myPieceType, false);
    }
    /// <summary>
    /// Undoes Init's tally and move-bomb hookup using myPieceType. It then disables PT and BC,
    /// hides the blend overlay and pauses the mole idle loop. Renaming the object to Piece also
    /// means ShowBlend no longer takes its Chameleon branch for it.
    /// </summary>
    public override void Release()
    {
        base.Release();

        ChangeTotalCount(myPieceType, true);

        StopCoroutine("RotateRainbow");
        if (PT != null)
        {
            PT.enabled = false;
        }
        if(BC != null)
        {
            BC.enabled = false;
        }    

        if(blendTF != null)
        {
            blendTF.gameObject.SetActive(false);
        }
        if(movingMoleIdleSeq != null)
        {
            movingMoleIdleSeq.Pause();
        }

        gameObject.name = "Piece";
        HOTween.Kill(transform);
    }   

    #region Virtual
    /// <summary>
    /// Does nothing in this class; it is virtual so derived block types can react to their
    /// GamePiece.
    /// </summary>
    public virtual void UpdateBlock(GamePiece gp)
    {

    }
    #endregion

    #region Show BlendEffect
    /// <summary>
    /// Shows the blendTF overlay and fades one sprite to 20% alpha over 0.48 s. Objects whose name
    /// contains Chameleon hide pieceImage and fade chameleonSr from white instead. Otherwise
    /// pieceImage is preferred over baseSprite. With no blendTF or no sprite, it only logs. Reset
    /// puts the alpha back.
    /// </summary>
    public void ShowBlend()
    {
        if (blendTF != null)
        {
            if (gameObject.name.Contains("Chameleon"))
            {
                HOTween.Kill(chameleonSr);
                chameleonSr.color = Color.white;
                pieceImage.enabled = false;
                blendTF.gameObject.SetActive(true);
                HOTween.To(chameleonSr, 0.48f, "color", new Color(1, 1, 1, 0.2f));
            }
            else if (pieceImage != null)
            {
                blendTF.gameObject.SetActive(true);
                HOTween.To(pieceImage, 0.48f, "color", new Color(1, 1, 1, 0.2f));
            }
            else if (baseSprite != null)
            {
                blendTF.gameObject.SetActive(true);
                HOTween.To(baseSprite, 0.48f, "color", new Color(1, 1, 1, 0.2f));
            }
            else
            {
                Debug.Log("blendTF != null sr is null - " + gameObject.name);
            }
        }
        else
        {
            Debug.Log("blendTF == null - " + gameObject.name);
        }
        
    }
    #endregion

    /// <summary>
    /// Adds 1 to the tally for _myType when isCountdown is false and subtracts 1 when it is true.
    /// Both multi-blocker kinds share one counter. Normal, line, bomb, X, rainbow, bonus, hidden,
    /// boss and mole pieces are not counted. Random-changer and two-two totals are also sent to
    /// JMFRelay; for example, a third live two-two reports 3.
    /// </summary>
    void ChangeTotalCount(PIECETYPE _myType, bool isCountdown)
    {
        int countDelta = 1;
        if(isCountdown)
        {
            countDelta = -1;
        }

        switch (_myType)
        {
            case PIECETYPE.NORMAL:
            case PIECETYPE.HORIZONTAL:
            case PIECETYPE.VERTICAL:
            case PIECETYPE.BOMB:
            case PIECETYPE.DESTORY_ALL:
                break;
            case PIECETYPE.MOVEBOMB:
                // A move bomb listens for player moves only while live. Unsubscribing on Release
                // also turns off its warning circle and fire.
                if (isCountdown)
                {
                    JMFRelay.OnPlayerMove -= this.OnPlayerMoveInMovebombStage;
                    this.TimebombAnimateWarning(false);

                }
                else
                {
                    JMFRelay.OnPlayerMove += this.OnPlayerMoveInMovebombStage;
                }
                TotalCount_MoveBomb += countDelta;
                break;
            case PIECETYPE.BONUS_X:
                break;
            case PIECETYPE.DEFAULT_BLOCKER:
                TotalCount_DefaultBlocker += countDelta;
                break;
            case PIECETYPE.CLIMBER:
                TotalCount_climber += countDelta;
                break;
            case PIECETYPE.RANDOM_CHANGER:
                TotalCount_RandomChanger += countDelta;
                JMFRelay.onChangeRemainMystery(TotalCount_RandomChanger);
                break;

            case PIECETYPE.CHAMELEON:
                TotalCount_Chameleon += countDelta;
                break;
            case PIECETYPE.X:
                break;
            case PIECETYPE.MULTI_BLOCKER_1:
                TotalCount_MultiBlocker += countDelta;
                break;
            case PIECETYPE.MULTI_BLOCKER_2:
                TotalCount_MultiBlocker += countDelta;
                break;
            case PIECETYPE.BONUS_BOMB:
                break;
            case PIECETYPE.SINKER_1:
                TotalCount_Sinker1 += countDelta;
                break;
            case PIECETYPE.SINKER_2:
                TotalCount_Sinker2 += countDelta;
                break;
            case PIECETYPE.SINKER_3:
                TotalCount_Sinker3 += countDelta;
                break;
            case PIECETYPE.SINKER_4:
                TotalCount_Sinker4 += countDelta;
                break;
            case PIECETYPE.SINKER_5:
                TotalCount_Sinker5 += countDelta;
                break;
            case PIECETYPE.INCREASER_HOLDER:
                TotalCount_IncreaseHolder += countDelta;
                break;
            case PIECETYPE.CHANGER_TO_NORMALBLOCK:
                TotalCount_changer_to_normalblock += countDelta;
                break;
            case PIECETYPE.DOUBLE_LIFE:
                TotalCount_DoubleLife += countDelta;
                break;
            case PIECETYPE.HIDDEN_BLOCK:
                break;
            case PIECETYPE.BOSS:
                break;
            case PIECETYPE.MOVING_MOLE:
                break;
            case PIECETYPE.TWOTWO:
                TotalCount_TwoTwo += countDelta;
                JMFRelay.onChangeRemainTwotwo(TotalCount_TwoTwo);
                break;
            case PIECETYPE.BOOSTER_EFFECT_ABSORBER:
                TotalCount_BoosterEffectAbsorber += countDelta;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilds the climber sprite name from the text of Owner.ColorIndex, lower-cased, so Owner
    /// must be assigned first.
    /// </summary>
    public void SetClimberImage()
    {
        climber.GetComponent<tk2dSlicedSprite>().SetSprite("climber_"+Owner.ColorIndex.ToString().ToLower());
    }

    /// <summary>
    /// Pops the sugar overlay from 1% to full scale in 0.1 s.
    /// </summary>
    public void ShowSugar()
    {
        doubleLifeSugar.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        HOTween.To(doubleLifeSugar.transform, 0.1f, "localScale", Vector3.one);
        
    }

    /// <summary>
    /// Forwards to GamePiece.Destroy with fixed arguments and passes callback through; this block's
    /// own state is not changed here.
    /// </summary>
    public void MovingMoleDestroy(GamePiece gp, Action callback)
    {
        gp.Destroy(false, false, false, -1, callback);
    }

    /// <summary>
    /// Puts the mole, hole and masks into the resting pose that CoMovingMoleShowAnimation also ends
    /// in: image at y -0.254, scale one, masks off. It then starts the idle loop.
    /// </summary>
    void MovingMoleInit()
    {
        movingMole.SetActive(true);
        movingMoleImage.transform.localScale = Vector3.one;
        movingMoleImage.transform.localPosition = new Vector3(0, -0.254f, -2);
        movingMoleImage.gameObject.SetActive(true);
        movingMoleHole.SetActive(true);
        movingMoleHole.transform.localScale = Vector3.one;
        movingMoleMasks[0].SetActive(false);
        movingMoleMasks[1].SetActive(false);

        MovingMoleAnimationIdle();
    }
    /// <summary>
    /// Plays the mole coming up: the hole widens from 0.6 to full height in 0.1 s. Over 0.2 s, the
    /// image rises from y -0.744 to -0.254 while mask 0 shrinks from y scale 3 to 1. The masks hide
    /// at 0.2 s. At 0.25 s the mouth closes, idle resumes and callback runs. It only runs when
    /// started as a coroutine.
    /// </summary>
    public IEnumerator CoMovingMoleShowAnimation(Action callback)
    {
        movingMoleMasks[0].SetActive(true);
        movingMoleMasks[1].SetActive(true);
        movingMoleMasks[0].transform.localScale = new Vector3(1, 3, 1);
        movingMoleHole.transform.localScale = new Vector3(1, 0.6f, 1);

        movingMoleImage.transform.localScale = Vector3.one;
        movingMoleImage.transform.localPosition = new Vector3(0, -0.744f, -2);
        movingMoleImage.spriteName = "movingmole_openmouth";
        movingMoleImage.gameObject.SetActive(true);
        movingMoleHole.SetActive(true);

        TweenParms tp = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear);
        HOTween.To(movingMoleHole.transform, 0.1f, tp);

        tp = new TweenParms().Prop("localPosition", new Vector3(0, -0.254f, -2)).Ease(EaseType.Linear);
        HOTween.To(movingMoleImage.transform, 0.2f, tp);

        tp = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear);
        HOTween.To(movingMoleMasks[0].transform, 0.2f, tp);

        yield return new WaitForSeconds(0.2f);
        movingMoleMasks[0].SetActive(false);
        movingMoleMasks[1].SetActive(false);

        yield return new WaitForSeconds(0.05f);
        movingMoleImage.spriteName = "movingmole_closemouth";
        MovingMoleAnimationIdle();

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Reverses the show animation in two 0.1 s steps. First the image dips to y -0.364. Then it
    /// sinks to -0.644 while the hole flattens to 0.6 and mask 0 stretches to y scale 3. After
    /// that, the image and hole are deactivated and callback runs, about 0.2 s after the start.
    /// </summary>
    public IEnumerator CoMovingMoleHideAnimation(Action callback)
    {
        movingMoleMasks[0].SetActive(true);
        movingMoleMasks[1].SetActive(true);
        movingMoleMasks[0].transform.localScale = new Vector3(1, 1, 1);

        TweenParms tp = new TweenParms().Prop("localPosition", new Vector3(0, -0.364f, -2)).Ease(EaseType.Linear);
        HOTween.To(movingMoleImage.transform, 0.1f, tp);

        yield return new WaitForSeconds(0.1f);
        tp = new TweenParms().Prop("localScale", new Vector3(1, 0.6f, 1)).Ease(EaseType.Linear);
        HOTween.To(movingMoleHole.transform, 0.1f, tp);

        tp = new TweenParms().Prop("localPosition", new Vector3(0, -0.644f, -2)).Ease(EaseType.Linear);
        HOTween.To(movingMoleImage.transform, 0.1f, tp);

        tp = new TweenParms().Prop("localScale", new Vector3(1, 3, 1)).Ease(EaseType.Linear);
        HOTween.To(movingMoleMasks[0].transform, 0.1f, tp);

        yield return new WaitForSeconds(0.1f);
        movingMoleImage.gameObject.SetActive(false);
        movingMoleHole.SetActive(false);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Closes the mouth and plays an endless squash-and-stretch loop: 1.05 by 0.95, back to one,
    /// 0.95 by 1.05, back to one. Each step takes 0.3 s, making a 1.2 s cycle. The sequence is
    /// built only when none exists, so later calls resume the existing one.
    /// </summary>
    public void MovingMoleAnimationIdle()
    {
        movingMoleImage.spriteName = "movingmole_closemouth";
        if (movingMoleIdleSeq == null)
        {
            movingMoleIdleSeq = new Sequence(new SequenceParms().Loops(-1));
            var tp = new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1)).Ease(EaseType.Linear);
            movingMoleIdleSeq.Insert(0, HOTween.To(movingMoleImage.transform, 0.3f, tp));
            tp = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear);
            movingMoleIdleSeq.Insert(0.3f, HOTween.To(movingMoleImage.transform, 0.3f, tp));
            tp = new TweenParms().Prop("localScale", new Vector3(0.95f, 1.05f, 1)).Ease(EaseType.Linear);
            movingMoleIdleSeq.Insert(0.6f, HOTween.To(movingMoleImage.transform, 0.3f, tp));
            tp = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear);
            movingMoleIdleSeq.Insert(0.9f, HOTween.To(movingMoleImage.transform, 0.3f, tp));

            movingMoleIdleSeq.Play();
        }
        else
        {
            movingMoleIdleSeq.Play();
        }
    }

    /// <summary>
    /// Setting it asserts the value is not negative and updates the text. It shows the warning at 5
    /// or fewer: 6 hides the circle and fire, while 5 shows them and also tries the danger pulse.
    /// The pulse plays only if the shared sound flag is set.
    /// </summary>
    public int TimeBombFallBackTime
    {
        get
        {
            return this.movebombfallBackTime;
        }
        set
        {
            Debugger.Assert(value > -1, "Timebomb.FallBackTime : " + value + " levelNumber : " + JMFUtils.GM.CurrentLevel.GlobalIndex + " defaultFallBackTime : " + JMFUtils.GM.CurrentLevel.defaultFallBackTime);
            this.movebombfallBackTime = value;

            this.movebombText.text = this.movebombfallBackTime.ToString();

            this.TimebombAnimateWarning(this.movebombfallBackTime <= 5);
            if(this.movebombfallBackTime <= 5)
            {
                TimebombAnimationBombDanger();

            }
        }
    }

    /// <summary>
    /// The two explosions differ only in the flag passed to EffectManager; both play the same sound
    /// at full volume.
    /// </summary>
    public void SmallExplosion()
    {
        Debug.Log("SmallExplosion  SmallExplosion  ");
        EffectManager.ins.ShowMovebomeExplosion(this.transform.position, false);

        BMSoundHelper.Play("Timebomb_explode2", false, 1f);
    }

    public void LargeExplosion()
    {
        EffectManager.ins.ShowMovebomeExplosion(this.transform.position, true);
        BMSoundHelper.Play("Timebomb_explode2", false, 1f);
    }

    /// <summary>
    /// Runs for each live move bomb on every player move. It arms the shared danger-sound flag,
    /// lowers the count by one and plays the tick. It writes the field directly, so the warning and
    /// danger effects change only when TimeBombFallBackTime is next set.
    /// </summary>
    private void OnPlayerMoveInMovebombStage()
    {
        isMoveBombPlayDangerSound = true;
        this.movebombfallBackTime--;
        BMSoundHelper.Play("Timebomb_ticking", false, 1f);
        this.movebombText.text = this.movebombfallBackTime.ToString();
    }

    /// <summary>
    /// Shows or hides the warning circle and fire together, looking the circle up under
    /// Root/WariningCircle if it is unassigned. Enabling starts one endless yoyo fade from clear to
    /// white, 0.5 s each way, tagged with the sprite's instance id. Disabling kills tweens with
    /// that id only.
    /// </summary>
    private void TimebombAnimateWarning(bool isEnable)
    {
        if (this.movebombWarningSprite == null)
        {
            this.movebombWarningSprite = this.transform.Find("Root/WariningCircle").GetComponent<SpriteRenderer>();
        }

        this.movebombWarningSprite.gameObject.SetActive(isEnable);
        this.movebombFire.gameObject.SetActive(isEnable);

        if (isEnable)
        {
            if (this.isMoveBombWarning)
            {
                return;
            }

            this.isMoveBombWarning = true;
            this.movebombWarningSprite.color = new Color(1, 1, 1, 0);

            TweenParms tp = new TweenParms().Prop("color", Color.white).Loops(-1, LoopType.Yoyo).IntId(this.movebombWarningSprite.GetInstanceID()).Ease(EaseType.EaseOutQuad);
            HOTween.To(this.movebombWarningSprite, 0.5f, tp);
        }
        else
        {
            this.isMoveBombWarning = false;
            HOTween.Kill(this.movebombWarningSprite.GetInstanceID());
        }
    }

    /// <summary>
    /// Plays the danger sound and a 1 s pulse: the bomb moves forward to z -2 and scales to 1.2 and
    /// back. On completion, its position returns to zero and its scale to one.
    /// </summary>
    private void TimebombAnimationBombDanger()
    {
        if(!isMoveBombPlayDangerSound)
        {
            return;
        }
        BMSoundHelper.Play("Timebomb_danger", false, 1f);

        isMoveBombPlayDangerSound = false;
        movebomb.transform.localPosition = new Vector3(0, 0, -2);
        var mySeq = new Sequence(new SequenceParms().OnComplete(() => { movebomb.transform.localPosition = Vector3.zero; movebomb.transform.localScale = Vector3.one; }));
        var tp = new TweenParms().Prop("localScale", Vector3.one*1.2f);
        mySeq.Insert(0, HOTween.To(movebomb.transform, 0.5f, tp));
        tp = new TweenParms().Prop("localScale", Vector3.one);
        mySeq.Insert(0.5f, HOTween.To(movebomb.transform, 0.5f, tp));
        mySeq.Play();
    }

    /// <summary>
    /// The index selects both the sprite and the material, so both arrays need an entry at it.
    /// </summary>
    public void ChangeChameleonColor(int index)
    {
        chameleonSpriteRenderer.sprite = chameleonSprites[index];
        chameleonSpriteRenderer.material = chameleonMaterials[index];
    }

    /// <summary>
    /// Clip names are blink_ or fly_ plus the colour text, and they must exist in the animator's
    /// library.
    /// </summary>
    public void StartTwotwoIdleAnimation(string _color)
    {
        twotwoAnimator.Play("blink_" + _color);
    }

    public void StartTwotwoFlyAnimation(string _color)
    {
        twotwoAnimator.Play("fly_" + _color);
    }

    /// <summary>
    /// Spins the piece around z at 180 degrees a second, one step per frame after rendering. It
    /// keeps going until the coroutine is stopped or the object is deactivated.
    /// </summary>
    IEnumerator RotateRainbow() 
    {
        while(true)
        {
            gameObject.transform.Rotate(Vector3.forward*180*Time.deltaTime);             

            yield return new WaitForEndOfFrame();
        }
    }
}
