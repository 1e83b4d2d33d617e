/*
 * Configures a pooled board-cell visual from a panel type and drives the extra behaviour of boss,
 * block-spreader and multi-blocker-dispenser panels. Awake guarantees a PanelTracker and
 * BoxCollider, the pool toggles them through Reset and Release, and Init picks sprites and child
 * objects for the type and then subscribes to relay events. UpdatePanel spawns the boss, spreader
 * or fountain companion when the info Index is 0. OnGameReady and OnPlayerMove re-arm the
 * per-instance canDestroy gate, which DestroyPanel, DestroySpreaderPanel and DestroyBossPanel each
 * consume. The static prevHitPoints list is shared by every Panel instance.
 */
using System.Collections;
using System.Collections.Generic;
using SeltaVex;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;
using Random = UnityEngine.Random;

public class Panel : BMRecycler
{
    /// <summary>
    /// Main sprite of the cell; most Init cases replace it, and UpdateDefaultPanel tints it in a
    /// checkerboard.
    /// </summary>
    public tk2dSprite panelImage;
    public tk2dSprite directionImage;

    /// <summary>
    /// Last direction handed to UpdateDefaultPanel; it sets the rotation of directionImage.
    /// </summary>
    JMF_DIRECTION direction;

    public GameObject bigMask;
    public GameObject smallMask;

    public GameObject bigBlocker;
    public tk2dSprite bigBlockerPieceA;
    public tk2dSprite bigBlockerPieceB;

    public GameObject portalUp;
    public GameObject portalDown;

    public tk2dSprite factoryCenter;
    public GameObject creator;
    
    /// <summary>
    /// Only incremented for boss types, on each player move; the other special types set it back to
    /// 0.
    /// </summary>
    int moveCount;
    /// <summary>
    /// One-shot gate for the Destroy* methods: a destroy call clears it, and relay events or the
    /// Set* methods raise it again.
    /// </summary>
    bool canDestroy;

    public GameObject creatorHandle;
    public GameObject creatorButtomImage;
    public tk2dSpriteAnimator dropAnimation;

    public PANELTYPE myPanelType;

    /// <summary>
    /// Types treated as boss panels by the relay subscription, UpdatePanel and the move handlers.
    /// BOSS_WITCH is not in this list.
    /// </summary>
    List<PANELTYPE> bossPanelList = new List<PANELTYPE> { PANELTYPE.BOSS_1, PANELTYPE.BOSS_2, PANELTYPE.BOSS_3, PANELTYPE.BOSS_4, PANELTYPE.BOSS_5, PANELTYPE.BOSS_6, PANELTYPE.BOSS_PANEL };

    /// <summary>
    /// Spreader object owned by a BLOCK_SPREADER_AFTER_4_MATCH panel; it is created in UpdatePanel
    /// and returned to the pool in UnsubscribeRelayEvents.
    /// </summary>
    public LavaCake _4matchSpreader;
    /// <summary>
    /// Fountain owned by a MULTI_BLOCKER_DISPENSER panel, with the same create and abandon
    /// lifecycle as the spreader.
    /// </summary>
    public PancakeFountain pancakeFountain;

    public PanelTracker PT { get; private set; }
    public BoxCollider BC { get; private set; }

    /// <summary>
    /// Reuses the components on the prefab when they exist. Otherwise it adds them, so PT and BC
    /// are non-null from here on.
    /// </summary>
    void Awake()
    {
        PT = GetComponent<PanelTracker>();

        if (PT == null)
        {
            PT = gameObject.AddComponent<PanelTracker>();
        }

        BC = GetComponent<BoxCollider>();

        if (BC == null)
        {
            BC = gameObject.AddComponent<BoxCollider>();
            // Only a newly added collider gets this centre offset; an existing one keeps its
            // prefab setting.
            BC.center = new Vector3(0, 0, 10);
        }
    }

    /// <summary>
    /// Pool hook that brings the panel back to a blank NONE state before it is reused. Objects
    /// whose name is in _notUsingUnitedPrefab keep their visuals and only get their tracker and
    /// collider re-enabled.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        // This check depends on the object name. Init names the object after its type, and Release
        // renames it to "Panel".
        if (!_notUsingUnitedPrefab.Contains(gameObject.name))
        {
            #region -[] OnDisable()

            // Must run while myPanelType still holds the old type, because the unsubscribe and
            // abandon logic branches on it. Moving it below the NONE assignment would leave
            // handlers attached and companions unreleased.
            UnsubscribeRelayEvents();

            pancakeFountain = null;

            #endregion

            // SetPortalRotation rotates the whole panel, so the rotation is cleared here for the
            // next user.
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            myPanelType = PANELTYPE.NONE;

            panelImage.SetSprite("null_panel");
            bigMask.gameObject.SetActive(false);
            smallMask.gameObject.SetActive(false);

            bigBlocker.gameObject.SetActive(false);
            bigBlockerPieceA.gameObject.SetActive(false);
            bigBlockerPieceB.gameObject.SetActive(false);

            portalUp.gameObject.SetActive(false);
            portalDown.gameObject.SetActive(false);

            factoryCenter.gameObject.SetActive(false);
            creator.gameObject.SetActive(false);

            creatorButtomImage.gameObject.SetActive(false);

            // StopAndResetFrame is only called when a DOUBLE_LIFE_PANEL left the animator active.
            if (dropAnimation.gameObject.activeSelf)
            {
                dropAnimation.StopAndResetFrame();
                dropAnimation.gameObject.SetActive(false);
            }

            StopCoroutine(CoColorMatchBlockerAnimationIdle());

            if (creatorHandle != null)
            {
                creatorHandle.transform.localRotation = Quaternion.identity;
            }

            // Clears the checkerboard tint from UpdateDefaultPanel back to opaque white.
            panelImage.color = new Color32(255, 255, 255, 255);
        }

        if (PT != null)
        {
            PT.enabled = true;
        }

        if (BC != null)
        {
            BC.enabled = true;
        }
    }

    /// <summary>
    /// Pool hook run when the panel is returned. It turns off tracking and collision so a pooled
    /// panel neither tracks nor receives hits.
    /// </summary>
    public override void Release()
    {
        base.Release();

        if (PT != null)
        {
            PT.enabled = false;
        }

        if (BC != null)
        {
            BC.enabled = false;
        }

        if (!_notUsingUnitedPrefab.Contains(gameObject.name))
        {
            gameObject.name = "Panel";
        }
    }

    /// <summary>
    /// Object names that opt out of the shared visual reset and renaming. It matches against
    /// gameObject.name, which Init sets from the PANELTYPE name.
    /// </summary>
    readonly List<string> _notUsingUnitedPrefab = new List<string> { "ColorPie5", "ColorPie6", "JamJar", "HiddenBlockCover" };

    /// <summary>
    /// Sets visuals for a panel type, records the type, names the object after it and subscribes to
    /// relay events. Where a case indexes a name table, life or _colorIndex must lie inside that
    /// table. For example, COVERED_BLOCKER accepts life 0 to 1 and FIXED_MULTI_BLOCKER accepts 0 to
    /// 5. The default _colorIndex of -1 is out of range for the colour-indexed cases.
    /// </summary>
    public virtual void Init(PANELTYPE _myType = PANELTYPE.NONE, int life = 0, int _colorIndex = -1, object _info = null)
    {
        string[] imageNames = new string[0];

        switch (_myType)
        {
            case PANELTYPE.DEFAULT_PANEL:
                panelImage.SetSprite("default_panel");
                break;

            case PANELTYPE.BASIC_PANEL:
                panelImage.SetSprite("null_panel");
                break;

            case PANELTYPE.INVISIBLE_PANEL:
                panelImage.SetSprite("null_panel");
                break;

            case PANELTYPE.COVERED_BLOCKER:
                imageNames = new string[] { "covered_blocker_1", "covered_blocker_2" };

                // life is used directly as the array index, so life 1 selects the second sprite
                // name.
                panelImage.SetSprite(imageNames[life]);
                break;

            case PANELTYPE.LOCK:
                panelImage.SetSprite("lock");
                break;

            case PANELTYPE.FIXED_MULTI_BLOCKER:
                imageNames = new string[] { "fixed_multi_blocker_1", "fixed_multi_blocker_2", "fixed_multi_blocker_3", "fixed_multi_blocker_4", "fixed_multi_blocker_5", "fixed_multi_blocker_6" };

                panelImage.SetSprite(imageNames[life]);
                break;

            case PANELTYPE.PORTAL_UP:
                panelImage.SetSprite("null_stroke");
                portalUp.gameObject.SetActive(true);
                break;

            case PANELTYPE.PORTAL_DOWN:
                panelImage.SetSprite("null_stroke");
                portalDown.gameObject.SetActive(true);
                break;

            case PANELTYPE.INCREASER:
                imageNames = new string[] { "increaser_1", "increaser_2", "increaser_3" };
                panelImage.SetSprite(imageNames[life]);
                break;

            case PANELTYPE.CAGE:
                imageNames = new string[] { "cage_1", "cage_2", "cage_3" };

                panelImage.SetSprite(imageNames[life]);
                break;

            case PANELTYPE.INCREASER_CREATOR:
                panelImage.SetSprite("increaser_creator");

                factoryCenter.gameObject.SetActive(true);
                // The centre animation is switched on here. POSITION_SWITCHER reuses the same
                // child with the animation switched off.
                factoryCenter.GetComponent<PortalAnimation>().isActivate = true;
                factoryCenter.SetSprite("increaser_creator_center");
                break;

            case PANELTYPE.BOSS_PANEL:
                panelImage.SetSprite("boss_bg_1");
                break;

            case PANELTYPE.MOVEBOMB_CREATOR:
                panelImage.SetSprite("movebomb_creator");
                creator.gameObject.SetActive(true);
                break;

            case PANELTYPE.BLOCKER_CREATOR:
                panelImage.SetSprite("blocker_creator");
                creator.gameObject.SetActive(true);
                break;

            case PANELTYPE.SINKER_CREATOR:
                panelImage.SetSprite("sinker_creator");
                creator.gameObject.SetActive(true);
                break;

            case PANELTYPE.BLOCKER_N_MOVEBOMB_CREATOR:
                panelImage.SetSprite("blocker_n_movebomb_creator");
                creator.gameObject.SetActive(true);
                break;

            case PANELTYPE.SINKER_N_MOVEBOMB_CREATOR:
                panelImage.SetSprite("sinker_n_movebomb_creator");
                creator.gameObject.SetActive(true);
                break;

            case PANELTYPE.SINKER_N_BLOCKER_CREATOR:
                panelImage.SetSprite("sinker_n_blocker_creator");
                creator.gameObject.SetActive(true);
                break;

            case PANELTYPE.CREATOR:
                panelImage.SetSprite("null_stroke");
                smallMask.SetActive(true);

                break;

            // The four BIG_BLOCKER and four BIG_BURST_BLOCKER cases share this layout. life 2
            // shows both pieces, named from the new sprite as "<name>_1" and "<name>_2". life 1
            // shows only piece B. Any other value hides both.
            case PANELTYPE.BIG_BLOCKER_A:
                panelImage.SetSprite("big_blocker_a");
                bigBlocker.gameObject.SetActive(true);

                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    // panelImage.spriteName is read after SetSprite above, so the piece names
                    // derive from this type's sprite, e.g. "big_blocker_a_1".
                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;

            case PANELTYPE.BIG_BLOCKER_B:
                panelImage.SetSprite("big_blocker_b");
                bigBlocker.gameObject.SetActive(true);

                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;

            case PANELTYPE.BIG_BLOCKER_C:
                panelImage.SetSprite("big_blocker_c");
                bigBlocker.gameObject.SetActive(true);

                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;

            case PANELTYPE.BIG_BLOCKER_D:
                // Here the blocker is activated before the sprite is set. The piece names still
                // use the new sprite, because SetSprite runs before the life branches.
                bigBlocker.gameObject.SetActive(true);
                panelImage.SetSprite("big_blocker_d");

                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;

            case PANELTYPE.INVISIBLE_OBSTACLE_PANEL:
                panelImage.SetSprite("null_stroke");
                break;

            case PANELTYPE.COLOR_MATCH_BLOCKER:
                imageNames = new string[] { "color_match_blocker_red", "color_match_blocker_yellow", "color_match_blocker_green", "color_match_blocker_blue", "color_match_blocker_purple", "color_match_blocker_orange" };

                // _colorIndex must be 0 to 5 to match the six names.
                panelImage.SetSprite(imageNames[_colorIndex]);

                // Starts the endless idle flicker. It captures the sprite name just set, so the
                // "_2" frame is built from that name.
                StartCoroutine(CoColorMatchBlockerAnimationIdle());
                break;

            case PANELTYPE.COLOR_CHANGER:
                panelImage.SetSprite("color_changer");
                break;

            case PANELTYPE.FIVE_COLOR_BLOCKER:
                break;

            case PANELTYPE.SIX_COLOR_BLOCKER:
                break;

            case PANELTYPE.BLOCK_SPREADER_AFTER_4_MATCH:
                panelImage.SetSprite("null_stroke");
                break;

            case PANELTYPE.POSITION_SWITCHER:
                imageNames = new string[] { "position_switcher_red", "position_switcher_yellow", "position_switcher_green", "position_switcher_blue", "position_switcher_purple", "position_switcher_orange" };

                SwitchPanel.Info info = (SwitchPanel.Info)_info;
                // GroupIndex is 1-based: GroupIndex 3 gives cidx 2, the third name, and the centre
                // shows that name with "_2" appended.
                int cidx = info.GroupIndex - 1;

                panelImage.SetSprite(imageNames[cidx]);

                factoryCenter.gameObject.SetActive(true);
                factoryCenter.GetComponent<PortalAnimation>().isActivate = false;
                factoryCenter.SetSprite(imageNames[cidx] + "_2");
                break;

            case PANELTYPE.SPECIFIC_BLOCK_CREATOR_PANEL:
                panelImage.SetSprite("null_stroke");
                smallMask.gameObject.SetActive(true);
                break;

            case PANELTYPE.FIXED_BLOCK_CREATOR:
                panelImage.SetSprite("fixed_block_creator");
                creatorButtomImage.SetActive(true);
                break;

            case PANELTYPE.MULTI_BLOCKER_DISPENSER:
                panelImage.SetSprite("null_panel");
                break;

            case PANELTYPE.DOUBLE_LIFE_PANEL:
                panelImage.SetSprite("double_life_panel");

                // The animator is shown on its first frame; PlayDoubleLifeDropAnimation plays it
                // later.
                dropAnimation.gameObject.SetActive(true);
                dropAnimation.StopAndResetFrame();
                break;

            case PANELTYPE.COLOR_BLOCK_COLLECTOR:
                break;

            case PANELTYPE.HIDDEN_BLOCK_COVER:
                break;

            case PANELTYPE.UPPER_SAME_COLOR_BLOCK_ABSORB_N_CHANGER:
                imageNames = new string[] { "absorber_red", "absorber_yellow", "absorber_green", "absorber_blue", "absorber_purple", "absorber_orange" };

                panelImage.SetSprite(imageNames[_colorIndex]);
                break;

            case PANELTYPE.BOSS_WITCH:
                panelImage.SetSprite("boss_bg_1");

                // This type subscribes directly instead of through SubscribeRelayEvents, since it
                // is not in bossPanelList.
                JMFRelay.OnGameReady += OnGameReady;
                JMFRelay.OnPlayerMove += OnPlayerMove;
                break;

            case PANELTYPE.BOSS_1:
                panelImage.SetSprite("boss_bg_1");
                break;

            case PANELTYPE.BOSS_2:
                panelImage.SetSprite("boss_bg_1");
                break;

            case PANELTYPE.BOSS_3:
                panelImage.SetSprite("boss_bg_1");
                break;

            case PANELTYPE.BOSS_4:
                panelImage.SetSprite("boss_bg_1");
                break;

            case PANELTYPE.BOSS_5:
                panelImage.SetSprite("boss_bg_1");
                break;

            case PANELTYPE.BOSS_6:
                panelImage.SetSprite("boss_bg_1");
                break;

            case PANELTYPE.BIG_BURST_BLOCKER_A:
                panelImage.SetSprite("big_burst_blocker_a");
                bigBlocker.gameObject.SetActive(true);

                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;

            case PANELTYPE.BIG_BURST_BLOCKER_B:
                panelImage.SetSprite("big_burst_blocker_b");
                bigBlocker.gameObject.SetActive(true);

                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;

            case PANELTYPE.BIG_BURST_BLOCKER_C:
                panelImage.SetSprite("big_burst_blocker_c");
                bigBlocker.gameObject.SetActive(true);

                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;

            case PANELTYPE.BIG_BURST_BLOCKER_D:
                panelImage.SetSprite("big_burst_blocker_d");
                bigBlocker.gameObject.SetActive(true);

                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;

            // NONE and unknown types only log. The type and name are still assigned below.
            case PANELTYPE.NONE:
                Debug.LogError(" 등록되어 있지 않은 패널타입 입니다. :: " + _myType);
                break;

            default:
                Debug.LogError(" 등록되어 있지 않은 패널타입 입니다. :: " + _myType);
                break;
        }

        myPanelType = _myType;
        gameObject.name = _myType.ToString();

        // Must follow the myPanelType assignment, because the subscription checks the stored type
        // rather than the argument.
        SubscribeRelayEvents();
    }

    /// <summary>
    /// Attaches OnGameReady and OnPlayerMove for boss-list, spreader and dispenser types. Every
    /// subscription needs a matching call to UnsubscribeRelayEvents, or the relay keeps a pooled
    /// panel alive in its handlers.
    /// </summary>
    void SubscribeRelayEvents()
    {
        if (bossPanelList.Contains(myPanelType))
        {
            JMFRelay.OnGameReady += OnGameReady;
            JMFRelay.OnPlayerMove += OnPlayerMove;
        }

        if (myPanelType == PANELTYPE.BLOCK_SPREADER_AFTER_4_MATCH)
        {
            JMFRelay.OnGameReady += OnGameReady;
            JMFRelay.OnPlayerMove += OnPlayerMove;
        }

        if (myPanelType == PANELTYPE.MULTI_BLOCKER_DISPENSER)
        {
            JMFRelay.OnGameReady += OnGameReady;
            JMFRelay.OnPlayerMove += OnPlayerMove;
        }
    }

    /// <summary>
    /// Mirrors SubscribeRelayEvents for the same types. It also returns the spreader or fountain to
    /// the pool and clears the reference, so a reused panel starts without a companion.
    /// </summary>
    void UnsubscribeRelayEvents()
    {
        if (bossPanelList.Contains(myPanelType))
        {
            JMFRelay.OnGameReady -= OnGameReady;
            JMFRelay.OnPlayerMove -= OnPlayerMove;
        }

        if (myPanelType == PANELTYPE.BLOCK_SPREADER_AFTER_4_MATCH)
        {
            JMFRelay.OnGameReady -= OnGameReady;
            JMFRelay.OnPlayerMove -= OnPlayerMove;

            if (_4matchSpreader != null)
            {
                BMPool.Abandon(_4matchSpreader.gameObject);
                _4matchSpreader = null;
            }
        }

        if (myPanelType == PANELTYPE.MULTI_BLOCKER_DISPENSER)
        {
            JMFRelay.OnGameReady -= OnGameReady;
            JMFRelay.OnPlayerMove -= OnPlayerMove;

            if (pancakeFountain != null)
            {
                BMPool.Abandon(pancakeFountain.gameObject);
                pancakeFountain = null;
            }
        }
    }

    /// <summary>
    /// Places the companion object for a multi-cell special panel. Each branch acts only when
    /// info.Index is 0, so one cell of the group creates the shared object. A null _info returns
    /// early with no change.
    /// </summary>
    public virtual void UpdatePanel(object _info, BoardPanel bp)
    {
        if (bossPanelList.Contains(myPanelType))
        {
            if (_info == null)
            {
                return;
            }

            BossPanel.Info info = _info as BossPanel.Info;

            // type check
            if ((bp.PND as BossPanel).HasBackground())
            {
                // Index is 0-based while the sprite suffix is 1-based, so Index 2 shows
                // "boss_bg_3".
                panelImage.SetSprite("boss_bg_" + (info.Index + 1));
            }
            else
            {
                panelImage.SetSprite("null_panel");
            }

            if (info.Index == 0)
            {
                // setting boss
                Vector3 pos = JMFUtils.GM[PT.PT].Position;

                // With cell size s, a TREASURE boss is shifted right by s and other types by s/2.
                // All types then move down by s/4 and 10 units toward the camera on z.
                if ((bp.PND as BossPanel).Type == BOSS_TYPE.TREASURE)
                {
                    pos.x += JMFUtils.GM.Size;
                }
                else
                {
                    pos.x += JMFUtils.GM.Size * 0.5f;
                }

                pos.y -= JMFUtils.GM.Size * 0.25f;
                pos.z -= 10;

                // An existing boss is moved and rescaled instead of spawning a second one.
                if (Boss.Current != null)
                {
                    Boss.Current.transform.position = pos;
                    Boss.Current.transform.localScale = new Vector3(2f, 2f, 1);
                }
                else
                {
                    GameObject item = BMPool.GetItem("Boss", JMFUtils.GM.transform);
                    item.transform.position = pos;
                    Boss.Current.transform.localScale = new Vector3(2f, 2f, 1);
                }

                // The form is applied in both branches, after positioning.
                Boss.Current.SetForm((bp.PND as BossPanel).Type);
            }
        }
        else if (myPanelType == PANELTYPE.BLOCK_SPREADER_AFTER_4_MATCH)
        {
            if (_info == null)
            {
                return;
            }

            LavaCakePlatePanel.Info info = _info as LavaCakePlatePanel.Info;

            if (info.Index == 0)
            {
                // A spreader left from an earlier call is returned before the new one is taken, so
                // the panel references only one.
                if (_4matchSpreader != null)
                {
                    BMPool.Abandon(_4matchSpreader.gameObject);
                }

                LavaCake spread = BMPool.GetItem("BlockSpreader", JMFUtils.GM.transform).GetComponent<LavaCake>();
                _4matchSpreader = spread;
                // Starts at 4. DestroySpreaderPanel counts it down, and PerformPower fires at 0
                // and restores it to 4.
                _4matchSpreader.Durability = 4;

                // Shifted half a cell right and 0.2 cells down from this cell, and 0.1 toward the
                // camera so it draws over the panel.
                Vector3 pos = JMFUtils.GM[PT.PT].Position;
                pos.x += JMFUtils.GM.Size * 0.5f;
                pos.y -= JMFUtils.GM.Size * 0.2f;
                pos.z -= 0.1f;

                _4matchSpreader.transform.position = pos;
            }
        }
        else if (myPanelType == PANELTYPE.MULTI_BLOCKER_DISPENSER)
        {
            if (_info == null)
            {
                return;
            }

            PancakeFountainPlatePanel.Info info = _info as PancakeFountainPlatePanel.Info;

            if (info.Index == 0)
            {
                if (pancakeFountain != null)
                {
                    BMPool.Abandon(pancakeFountain.gameObject);
                }

                PancakeFountain fountain = BMPool.GetItem("PancakeFountain", JMFUtils.GM.transform).GetComponent<PancakeFountain>();
                pancakeFountain = fountain;
                pancakeFountain.Init();

                Vector3 pos = JMFUtils.GM[PT.PT].Position;
                pos.x += JMFUtils.GM.Size * 0.5f;
                pos.y -= JMFUtils.GM.Size * 0.2f;
                pos.z -= 0.1f;

                pancakeFountain.transform.position = pos;
            }
        }
    }

    /// <summary>
    /// Start-of-game reset: it re-arms every special type. Boss types also clear the shared
    /// hit-point list.
    /// </summary>
    void OnGameReady()
    {
        if (bossPanelList.Contains(myPanelType))
        {
            moveCount = 0;
            canDestroy = true;
            prevHitPoints.Clear();
        }
        else if (myPanelType == PANELTYPE.BLOCK_SPREADER_AFTER_4_MATCH)
        {
            moveCount = 0;
            canDestroy = true;
        }
        else if (myPanelType == PANELTYPE.MULTI_BLOCKER_DISPENSER)
        {
            moveCount = 0;
            canDestroy = true;
        }
    }

    /// <summary>
    /// Runs after each player move. Boss types accumulate moveCount; spreader and dispenser types
    /// keep it at 0. All of them re-arm canDestroy, so each panel reacts at most once per move
    /// through the gate.
    /// </summary>
    void OnPlayerMove()
    {
        if (bossPanelList.Contains(myPanelType))
        {
            moveCount++;
            canDestroy = true;
            // prevHitPoints is static, so every boss panel clears the same list. Clearing it
            // repeatedly in one move is harmless.
            prevHitPoints.Clear();
        }
        else if (myPanelType == PANELTYPE.BLOCK_SPREADER_AFTER_4_MATCH)
        {
            moveCount = 0;
            canDestroy = true;
        }
        else if (myPanelType == PANELTYPE.MULTI_BLOCKER_DISPENSER)
        {
            moveCount = 0;
            canDestroy = true;
        }
    }

    /// <summary>
    /// Consumes the gate. When armed, it hands onComplete to PerformPower, which calls it after its
    /// animation. When not armed, onComplete runs immediately so the caller is never left waiting.
    /// </summary>
    public void DestroyPanel(BoardPanel bp, System.Action onComplete)
    {
        if (canDestroy)
        {
            StartCoroutine(PerformPower(bp, onComplete));
            canDestroy = false;
        }
        else
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>
    /// Coroutine with two independent branches chosen by type. The spreader branch converts up to
    /// four random pieces. The dispenser branch pops a pancake for score and mission progress, then
    /// restores it.
    /// </summary>
    IEnumerator PerformPower(BoardPanel bp, System.Action onComplete)
    {
        if (myPanelType == PANELTYPE.BLOCK_SPREADER_AFTER_4_MATCH)
        {
            yield return new WaitForSeconds(0.5f);

            // Restores the durability that DestroySpreaderPanel counted down to zero.
            _4matchSpreader.Durability = 4;

            Board board = bp.Owner;
            List<Board> targets = new List<Board>();
            List<Board> candidates = new List<Board>();

            foreach (Board item in JMFUtils.GM.Boards)
            {
                if (item == board)
                {
                    continue;
                }

                // A board is skipped only when it is not a BasicPanel and is neither destroyable
                // nor fillable. Any one of the three qualifies it.
                if (!(item.PND is BasicPanel) && !item.Panel.IsDestroyable() && !item.Panel.IsFillable())
                {
                    continue;
                }

                // Only filled boards holding a NormalPiece can be converted.
                if (!item.IsFilled || !(item.PD is NormalPiece))
                {
                    continue;
                }

                candidates.Add(item);
            }

            if (candidates.Count > 0)
            {
                int count = 0;
                // The callback returns false once four targets are collected. With 10 candidates,
                // at most 4 are taken; with 2, both are.
                BMTool.ExecuteForEachRandomIndex(0, candidates.Count - 1, (i) =>
                {
                    targets.Add(candidates[i]);
                    return ++count < 4; // 4개까지
                });
            }

            PieceDefinition pd = JMFUtils.GM.PieceTypes[JMFUtils.GM.CurrentLevel.blockSpreaderGeneratePiece];
            int colorIndex = JMFUtils.GM.CurrentLevel.blockSpreaderGenerateColor;

            // The colour is resolved once, so every converted piece gets the same colour.
            if (colorIndex == 6) // 랜덤
            {
                colorIndex = JMFUtils.GM.GetRandomColorIndex();
            }

            Sequence seq = new Sequence();

            List<GameObject> effects = new List<GameObject>();

            BMSoundHelper.Play("candytree2");

            for (int i = 0; i < targets.Count; i++)
            {
                // Each flying piece is parented to the spreader and starts half its scaled height
                // above the spreader's origin, 5 units forward on z.
                GameObject obj = BMPool.GetItem("Piece", _4matchSpreader.transform);

                PIECETYPE pieceType = GamePiece.GetPieceType(pd);
                obj.GetComponent<Block>().Init(pieceType, colorIndex);

                JMFUtils.autoScalePadded(obj);
                Vector3 ls = obj.transform.localScale;
                Vector3 targetPos = targets[i].Position;
                // Lifts the flying piece toward the camera so it passes over the board while
                // moving.
                targetPos.z -= 10f;

                obj.transform.localPosition = new Vector3(0, ls.y * .5f, -5);
                effects.Add(obj);

                #region -[] seq

                TweenParms parms = new TweenParms()
                    .Prop("localScale", ls * 2)
                    .Ease(EaseType.Linear);

                // Timeline per piece: it grows to twice its scale from 0 to 0.55 s and flies to
                // the target from 0.1 to 0.7 s. From 0.55 to 0.7 s it shrinks back, so the flight
                // and shrink end together.
                seq.Insert(0f, HOTween.To(obj.transform, 0.55f, parms));

                parms = new TweenParms()
                    .Prop("position", targetPos)
                    .Ease(EaseType.Linear);

                seq.Insert(0.1f, HOTween.To(obj.transform, 0.6f, parms));

                parms = new TweenParms()
                    .Prop("localScale", ls)
                    .Ease(EaseType.Linear);

                seq.Insert(0.55f, HOTween.To(obj.transform, 0.15f, parms));

                #endregion
            }

            seq.Play();

            // Matches the 0.7 s end of the sequence, so the effects are removed just as they land.
            yield return new WaitForSeconds(0.7f);

            for (int i = 0; i < targets.Count; i++)
            {
                BMPool.Abandon(effects[i]);
                // effects and targets are filled in the same loop, so index i pairs each effect
                // with its board.
                targets[i].ResetPiece(pd, colorIndex);
            }

            yield return new WaitForSeconds(0.5f);

            if (onComplete != null)
            {
                onComplete();
            }
        }

        if (myPanelType == PANELTYPE.MULTI_BLOCKER_DISPENSER)
        {
            GameObject aniPancake = pancakeFountain.GetPancake();
            // The fountain's pancake is hidden while the hit resolves and is shown again at the
            // end.
            aniPancake.SetActive(false);

            BMSoundHelper.Play("snow_destroy");

            // 팬케이크 파편 포지션
            Vector3 pos = aniPancake.transform.position;

            // 점수 포지션
            Vector3 scorePos = bp.Owner.LocalPosition;
            scorePos.x += 0.74f;
            scorePos.y += 0.39f;

            // 점수
            if (bp.PND.destroyScore > 0)
            {
                // Score is only awarded when the panel definition gives a positive destroyScore.
                JMFUtils.GM.IncreaseScore(bp.PND.destroyScore, scorePos, 6);
            }

            MissionCollectManager.ins.CollectFixedMultiBlocker(pos);

            yield return new WaitForSeconds(0.5f);

            if (onComplete != null)
            {
                // The caller resumes 0.5 s after the hit. The pancake reappears 0.5 s after that,
                // independently of the caller.
                onComplete();
            }

            yield return new WaitForSeconds(0.5f);

            pancakeFountain.ShowPancake(aniPancake);
        }
    }

    /// <summary>
    /// Tints the default panel in a checkerboard and records the drop direction. Cells whose x and
    /// y share parity get the light colour, and mixed parity gets dark. For example, (2,4) is light
    /// and (2,3) is dark. Boss games use the same greys at alpha 100 instead of 220.
    /// </summary>
    public void UpdateDefaultPanel(Point pt, JMF_DIRECTION _direction)
    {
        Color lightColor = new Color32(92, 92, 92, 220);
        Color darkColor = new Color32(72, 72, 72, 220);
        Color lightColor2 = new Color32(92, 92, 92, 100);
        Color darkColor2 = new Color32(72, 72, 72, 100);

        Color light = JMFUtils.GM.CurrentLevel.isBossGame ? lightColor2 : lightColor;
        Color dark = JMFUtils.GM.CurrentLevel.isBossGame ? darkColor2 : darkColor;

        if (pt.x % 2 == 0)
        {
            panelImage.color = pt.y % 2 == 0 ? light : dark;
        }
        else
        {
            panelImage.color = pt.y % 2 == 0 ? dark : light;
        }
        
        // updating direction image
        direction = _direction;
        // The arrow is hidden and only oriented here; ShowDirection flashes it.
        directionImage.gameObject.SetActive(false);

        switch (direction)
        {
            case JMF_DIRECTION.UP:
                directionImage.transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;

            case JMF_DIRECTION.RIGHT:
                directionImage.transform.localRotation = Quaternion.Euler(0, 0, 270);
                break;

            case JMF_DIRECTION.LEFT:
                directionImage.transform.localRotation = Quaternion.Euler(0, 0, 90);
                break;

            // UP keeps 0°, RIGHT rotates 270° and LEFT 90°. Any other direction, including DOWN,
            // points the arrow by rotating 180°.
            default:
                directionImage.transform.localRotation = Quaternion.Euler(0, 0, 180);
                break;
        }
    }

    public void ShowDirection()
    {
        // Started by name, so it can be stopped by the same string.
        StartCoroutine("CoShowDirection");
    }

    IEnumerator CoShowDirection()
    {
        // Killing earlier tweens lets a repeated call restart the flash cleanly. The arrow fades
        // to 0.8 alpha in 0.1 s, holds until 0.15 s, then fades out over 0.1 s and is hidden.
        HOTween.Kill(directionImage);
        directionImage.color = new Color(1, 1, 1, 0);
        directionImage.gameObject.SetActive(true);
        HOTween.To(directionImage, 0.1f, "color", new Color(1, 1, 1, 0.8f));

        yield return new WaitForSeconds(0.15f);

        HOTween.To(directionImage, 0.1f, "color", new Color(1, 1, 1, 0f));
        yield return new WaitForSeconds(0.1f);
        directionImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rotates the whole panel, not just a child, to match the drop direction: UP 180°, RIGHT 90°,
    /// LEFT -90°, anything else 0°. Reset sets the rotation back to zero.
    /// </summary>
    public void SetPortalRotation(int index, JMF_DIRECTION dropDirection)
    {
        switch (dropDirection)
        {
            case JMF_DIRECTION.UP:
                transform.localRotation = Quaternion.Euler(0, 0, 180);
                break;
            case JMF_DIRECTION.RIGHT:

                transform.localRotation = Quaternion.Euler(0, 0, 90);

                break;
            case JMF_DIRECTION.LEFT:

                transform.localRotation = Quaternion.Euler(0, 0, -90);
                break;
            default:
                transform.localRotation = Quaternion.Euler(0, 0, 0);

                break;
        }
    }

    /// <summary>
    /// Re-arms the boss gate and clears the shared hit list outside the relay events.
    /// </summary>
    public void SetBossPanelDestroyAvailbility()
    {
        canDestroy = true;
        prevHitPoints.Clear();
    }

    /// <summary>
    /// Applies at most one point of boss damage per armed gate. onComplete is called on every path,
    /// before the health change. With no boss or a dead boss, nothing else happens. The hit point
    /// is recorded, so a later forced hit re-arms the gate only at a point not yet hit since the
    /// last clear.
    /// </summary>
    public void DestroyBossPanel(BoardPanel bp, Point hitPoint, int matchColor, bool force, System.Action onComplete)
    {
        if (Boss.Current == null || Boss.Current.Dead)
        {
            if (onComplete != null)
            {
                onComplete();
            }
            return;
        }

        // Example: after a move the list is empty and the gate is armed. A normal hit at (3,4)
        // deals damage and records (3,4). A forced hit at (3,5) re-arms and deals damage. A forced
        // hit at (3,4) again deals none.
        if (force)
        {
            if (!prevHitPoints.Contains(hitPoint))
            {
                canDestroy = true;
            }
        }

        if (canDestroy)
        {
            canDestroy = false;
            if (onComplete != null)
            {
                onComplete();
            }

            // Health is never pushed below zero; matchColor is passed along with the new value.
            if (JMFUtils.GM.BossHealth > 0)
            {
                JMFUtils.GM.SetBossHealth(JMFUtils.GM.BossHealth - 1, matchColor);
            }
        }
        else
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }

        if (!prevHitPoints.Contains(hitPoint))
        {
            prevHitPoints.Add(hitPoint);
        }
    }

    /// <summary>
    /// Loops until stopped, showing the base sprite for 1.5 s and then the "_2" frame for 0.2 s.
    /// The base name is captured once, so the suffix is never stacked.
    /// </summary>
    IEnumerator CoColorMatchBlockerAnimationIdle()
    {
        string originImageName = panelImage.spriteName;

        while (true)
        {
            panelImage.SetSprite(originImageName);
            yield return new WaitForSeconds(1.5f);
            panelImage.SetSprite(originImageName + "_2");
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void SpinCreatorHandle()
    {
        if (creatorHandle == null)
        {
            return;
        }

        // The tween is tagged with this instance's ID, so a call during a running spin is ignored
        // rather than stacking spins.
        if (HOTween.IsTweening(GetInstanceID()))
        {
            return;
        }

        // Beyond360 lets the handle turn the full 360° instead of taking the shortest path to the
        // same orientation. The ease-in-out makes it start and stop slowly over 0.5 s.
        TweenParms parms = new TweenParms().Prop("localRotation", new PlugQuaternion(new Vector3(0, 0, 360), EaseType.EaseInOutQuint).Beyond360()).IntId(GetInstanceID());
        HOTween.To(creatorHandle.transform, 0.5f, parms);
    }

    /// <summary>
    /// Plays the drop animation. An empty 0.3 s sequence then acts as a timer that stops the
    /// animator, rewinds it and leaves its sprite blank.
    /// </summary>
    public void PlayDoubleLifeDropAnimation()
    {
        dropAnimation.Play();

        Sequence seq = new Sequence(
            new SequenceParms().OnComplete(() =>
            {
                dropAnimation.StopAndResetFrame();
                dropAnimation.GetComponent<tk2dSprite>().spriteName = "null_panel";
            })
        );

        seq.AppendInterval(0.3f);

        seq.Play();
    }

    public void SetAvailableDestroy()
    {
        canDestroy = true;
    }

    /// <summary>
    /// Counts the spreader down once per armed gate. From durability 4, the fourth armed call
    /// reaches 0 and starts PerformPower, which calls onComplete later. Earlier calls complete
    /// immediately. The gate is cleared in both cases.
    /// </summary>
    public void DestroySpreaderPanel(BoardPanel bp, System.Action onComplete)
    {
        if (canDestroy)
        {
            _4matchSpreader.Durability--;

            if (_4matchSpreader.Durability <= 0)
            {
                StartCoroutine(PerformPower(bp, onComplete));
            }
            else
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            }

            canDestroy = false;
        }
        else
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>
    /// Static, so shared by all Panel instances: hits recorded by one boss panel affect the
    /// forced-hit check of every other.
    /// </summary>
    static List<Point> prevHitPoints = new List<Point>();
}
