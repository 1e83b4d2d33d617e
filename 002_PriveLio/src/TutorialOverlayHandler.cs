/*
 * Runs scripted tutorials over a match-3 board. GetAvailable returns the id of the first static
 * Condition that matches a stage and step. Activate stores that Condition in currentCond, shows
 * the overlay and records it, and OnEnterUIOveray starts the coroutine whose method name equals
 * the id. Each tutorial coroutine builds Phase objects from board cells or from scene objects and
 * runs them one by one through CoProcessPhase. CoProcessPhase waits for a stable board, calls
 * PhaseEnter, polls the phase's done flag and calls PhaseExit. Click and move callbacks set that
 * flag and relay events toggle isStable, so the coroutines and the callbacks share current and
 * isStable.
 */
using PriveLio.Diagnostics;
using SeltaVex;
using Holoville.HOTween;
using JsonFx.Json;
using SpreadSheetData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using PriveLio;
using Data;
using TMPro;
using UnityEngine;


/// <summary>
///     특정 문구와 하이라이트된 판의 컴포넌트를 보여줌
///         이 오버레이는 튜토리얼에 있는 문구가 요구하는 판의 상태를
///         유저가 만들었는지 아닌지에 대해 감지하지 않고 Panel 리스트로서만 참조한다.
///         따라서 이 오버레이에 정의된 좌표는 반드시 해당 동작을 요구한다는 약속임이 보장되었다고 믿는다.
///         아울러 튜토리얼 코루틴 역시 필요하다면 해당 약속이 보장되었다고 신뢰하는 식으로 구성되었다는 점을 유의할 것.
///         
///         ※ 기존 로직에 있던 3*3 판정은 결국 해당 약속을 지키도록 수정되었기 때문에 불필요해졌다. 따라서 삭제한다.
/// 
///     2016-02-19 현재, 튜토리얼 조건은 스테이지 인덱스와 한 번에 한해 동작하는 조건으로만 판별하게 되었다.
///     튜토리얼 인덱스와 테마를 비교할 수도 있었으나, 필요하다면 차차 리뉴얼할 예정.
/// </summary>
public class TutorialOverlayHandler : MonoBehaviour, IUIOverlay, IHandlerBase
{
    /// <summary>
    /// Pairs a tutorial id with a predicate over (stage, step). The id also serves as the name of
    /// the coroutine started for it and as the PlayerPrefs key that marks it as seen.
    /// </summary>
    public class Condition
    {
        /// <summary>
        /// Tutorial id. Activate matches on it, Check and Done use it as the PlayerPrefs key, and
        /// OnEnterUIOveray passes it to StartCoroutine by name, so it must equal a coroutine method
        /// name in this class exactly.
        /// </summary>
        public string id;
        public int themeIdx;

        /// <summary>
        /// Predicate called with (stage, step). Every entry built in MakeConditionsC tests both for
        /// equality, e.g. stage 16 and step 1 for tutorial_16_C.
        /// </summary>
        public Func<int, int, bool> func;

        /// <summary>
        /// When true, Check fails once Done has written the id's key, so the tutorial is offered
        /// only until its first activation. When false, the key is still written but Check never
        /// reads it.
        /// </summary>
        public bool isOnce;

        public Condition(string id, Func<int, int, bool> func, bool isOnce)
        {
            this.id = id;
            this.func = func;
            this.isOnce = isOnce;
        }

        /// <summary>
        /// Returns false for a once-only condition whose key already exists, without calling the
        /// predicate; otherwise the predicate decides. Example: tutorial_7 with stage 7 and step 0
        /// matches the first time and is skipped after Done has run.
        /// </summary>
        public bool Check(int stage, int step)
        {
            if (isOnce && PlayerPrefs.HasKey(id))
            {// isOnce인데 이미 완료된 튜토리얼이라면 넘긴다.
                return false;
            }

            return this.func(stage, step);
        }

        /// <summary>
        /// Writes the id's PlayerPrefs key with value 1. Activate calls this right after showing
        /// the overlay, so the tutorial counts as seen even if the player skips it or leaves early.
        /// </summary>
        public void Done()
        {
            PlayerPrefs.SetInt(id, 1);
        }
    }

    /// <summary>
    /// One step of a tutorial. It holds either highlighted board cells (blks) or scene objects
    /// (focusObj), plus the message and the rules for ending the step. MakeExplicitBlockPhase or
    /// MakePhase builds it, and CoProcessPhase runs it.
    /// </summary>
    private class Phase
    {
        /// <summary>
        /// Board coordinates to highlight. Their order fixes the indices used by pivot and
        /// movableBlks, because PhaseEnter creates one mask per cell in this same order.
        /// </summary>
        public List<Point> blks;
        /// <summary>
        /// Indices into blks whose masks get a PieceTracker; null gives every highlighted cell one.
        /// Example: {0,1} over cells (6,5),(6,6),(7,6),(8,6) tracks only (6,5) and (6,6). Order
        /// inside the array does not matter, since PhaseEnter only tests membership.
        /// </summary>
        public int[] movableBlks;

        /// <summary>
        /// Scene objects whose combined render bounds are highlighted when blks is null.
        /// OnClickTarget forwards a touch to the tk2dUIItem on the element at pivot.
        /// </summary>
        public List<GameObject> focusObj;
        /// <summary>
        /// Masks created by PhaseEnter and destroyed by PhaseExit; null outside an active phase.
        /// </summary>
        public List<tk2dUIMask> masks;

        /// <summary>
        /// Index into the masks of a board phase, where the hand starts, or into focusObj of an
        /// object phase, which receives the forwarded click. It must be below the element count.
        /// </summary>
        public int pivot;
        /// <summary>
        /// When false, a touch on any highlighted mask ends the phase and no hand is shown. When
        /// true, PhaseEnter may show the hand, and a touch ends the phase only in object phases or
        /// single-cell board phases; multi-cell board phases end on a player move.
        /// </summary>
        public bool isTouchOnTarget;

        public string text;
        /// <summary>
        /// Local position for the message board. PhaseEnter keeps only its Y, forcing X to 0 and Z
        /// to -1, and the sign of Y decides whether the board slides in from above or from below.
        /// </summary>
        public Vector3 textOffset;

        /// <summary>
        /// Set by the click and move handlers. CoProcessPhase polls it once per frame and leaves
        /// the phase as soon as it is true.
        /// </summary>
        public bool done;

        /// <summary>
        /// Optional callback, invoked at the very end of PhaseEnter once masks and hints exist.
        /// </summary>
        public System.Action onEnter;
        /// <summary>
        /// Hand hint for board phases. 0 shows no hand, 1 and 3 slide it one cell size along +Y and
        /// -Y, 2 and 4 along +X and -X, and 5 wiggles it in place like a tap.
        /// </summary>
        public int dir;
    }

    /// <summary>
    /// Duration in seconds of every fade and of the message board's slide in and out.
    /// CoProcessPhase and TutorialExit wait this long so that exit animations can finish.
    /// </summary>
    private const float FADESEC = 0.3f;

    /// <summary>
    /// Supplies board cells through its [x, y] indexer, the cell Size used for masks and hand
    /// slides, and the board bound whose position PhaseEnter copies.
    /// </summary>
    public GameManager gameManager;
    /// <summary>
    /// Moved to the overlay camera's local position with Z 0 each time the overlay is entered.
    /// </summary>
    public Transform form;
    /// <summary>
    /// Highlight outline. PhaseEnter places it over the cells or the focus rectangle, and PhaseExit
    /// fades it out.
    /// </summary>
    public DashBound bound;
    /// <summary>
    /// Pointer sprite animated as the gesture hint. It stays hidden unless a phase turns it on.
    /// </summary>
    public tk2dSprite hand;
    /// <summary>
    /// Message text. Each tutorial sets fontSize before building phases, and the size carries over
    /// to later tutorials that do not set it.
    /// </summary>
    public TextMeshPro msg;
    /// <summary>
    /// Parent of the message. Its localPosition comes from Phase.textOffset and is tweened
    /// vertically when a phase enters and exits.
    /// </summary>
    public Transform board;
    /// <summary>
    /// Skip, next and done are toggled individually by SetButton. Awake hides next and done, and
    /// whether skip shows depends on the buttons container.
    /// </summary>
    public GameObject nextBtn;
    public GameObject skipBtn;
    public GameObject doneBtn;
    /// <summary>
    /// Dimming layer, faded to 0.65 alpha when each phase enters and faded out when it exits.
    /// </summary>
    public GameObject curtain;
    /// <summary>
    /// Prefab instantiated by every MakeMaskFor overload. It must carry a tk2dUIMask and a
    /// BoxCollider, since both are fetched with GetComponent and used directly.
    /// </summary>
    public GameObject maskPrefab;

    /// <summary>
    /// Container for skip, next and done. SetButton positions and activates it, and TutorialEnter
    /// and PhaseExit hide it.
    /// </summary>
    public GameObject buttons;
    /// <summary>
    /// Hidden in Awake and in TutorialEnter, and faded in again at the start of every phase.
    /// </summary>
    public GameObject contents;

    /// <summary>
    /// Overlay camera, moved to camPos in OnEnterUIOveray.
    /// </summary>
    public Camera cam;
    /// <summary>
    /// Shared position for the overlay camera. Points expressed in another camera's local space get
    /// camPos added, so they land at the same offset from the overlay camera.
    /// </summary>
    public static Vector3 camPos;

    /// <summary>
    /// Highlighted in the final phase of tutorial_4 and tutorial_8, and framed by a separate
    /// untouchable mask in tutorial_7 and tutorial_11.
    /// </summary>
    public GameObject missionTarget;
    /// <summary>
    /// Highlighted by the object phases of the boss tutorials, such as tutorial_6_A, tutorial_16_C
    /// and tutorial_32_2.
    /// </summary>
    public GameObject bossMissionTarget;

    /// <summary>
    /// Looping hand sequence of a board phase. PhaseExit kills and clears it, so each phase builds
    /// its own.
    /// </summary>
    private Sequence seq = null;

    /// <summary>
    /// Set false by a player move and true again when the board reports stable; WaitForStable spins
    /// on it. It starts true, so the first wait passes at once.
    /// </summary>
    private bool isStable = true;

    /// <summary>
    /// The phase between PhaseEnter and PhaseExit, and null otherwise. While it is null, every
    /// click and move handler ignores phase logic.
    /// </summary>
    private Phase current = null;

    /// <summary>
    /// Static list, built once by GetAvailable through MakeConditionsC and shared by all instances.
    /// Activate reads it without building it, so GetAvailable must run first.
    /// </summary>
    private static List<Condition> conditions = null;

    /// <summary>
    /// Condition chosen by Activate. OnEnterUIOveray starts the coroutine named by its id, and
    /// OnLeaveUIOveray clears it.
    /// </summary>
    static Condition currentCond = null;


    /// <summary>
    /// World Y of the top of the ad banner at the bottom of the screen, computed in Awake.
    /// </summary>
    static float bottomLine;

    /// <summary>
    /// Reference offset that every tutorial uses to place text and buttons: -bottomLine - 4.
    /// Example: bottomLine -8 gives dlgBound 4, so -dlgBound + 0.8 puts buttons at -3.2 and
    /// dlgBound - 0.8 puts them at 3.2.
    /// </summary>
    static float dlgBound;

    private static TutorialOverlayHandler instance;

    /// <summary>
    /// Computes bottomLine and dlgBound before any tutorial runs. It also hides the hint and dialog
    /// parts so nothing shows before the first phase.
    /// </summary>
    void Awake()
    {
        Director.InspectPublicField(this);

        // An offset of 0 millimetres puts the line exactly on the banner's top edge.
        bottomLine = GetBannerPositionYInWorld(gameObject, 0);
        // The 4-unit margin is measured from the banner line. If no camera is found, bottomLine is
        // 0 and dlgBound becomes -4.
        dlgBound = -bottomLine - 4;

        nextBtn.SetActive(false);
        doneBtn.SetActive(false);
        hand.gameObject.SetActive(false);
        buttons.SetActive(false);
        contents.SetActive(false);
    }

    public void DoDataExchange()
    {
    }

    /// <summary>
    /// Click handler attached to mask tk2dUIItems. Without isTouchOnTarget, any touch on a mask
    /// ends the phase. Otherwise an object phase simulates a click on the tk2dUIItem of
    /// focusObj[pivot], so the real button under the overlay still reacts, and then ends. A board
    /// phase ends here only when it has exactly one cell.
    /// </summary>
    private void OnClickTarget(tk2dUIItem _item)
    {
        if (current == null)
            return;

        if (!current.isTouchOnTarget)
        {
            current.done = true;
            return;
        }

        if (current.focusObj != null)
        {
            // A focus object without a tk2dUIItem still ends the phase, just without a forwarded
            // click.
            var ui = current.focusObj[current.pivot].GetComponent<tk2dUIItem>();
            if (ui != null)
                ui.SimulateClick();

            current.done = true;
        }

        // Single-cell phases are tap targets (hammer, brush or wand cells), so the tap itself
        // completes them. Multi-cell swap phases wait for OnPlayerMove.
        if (current.blks != null && current.blks.Count == 1)
            current.done = true;
    }

    /// <summary>
    /// Ends whichever phase is current, no matter where the touch landed; does nothing between
    /// phases.
    /// </summary>
    private void OnClickAny()
    {
        if (current == null)
            return;

        current.done = true;
    }

    /// <summary>
    /// Plays the click sound and closes the overlay through Deactivate. If the active id is
    /// tutorial_9 and the hammer is still locked, it first grants 4 hammers, saves the wallet,
    /// unlocks the hammer, saves game data and asks PlayOverlayHandler to rearrange item buttons.
    /// </summary>
    private void OnClickSkip()
    {
        BMSoundHelper.Play("button_click");

        if (currentCond.id == "tutorial_9" && !DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked)
        {
            Wallet.Gain("hammer", 4, "tutorial");
            Wallet.Save();

            DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
            DataContainer<Data.Root>.Data.gameData.SaveContext();
            Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);
        }

        Deactivate();
    }

    /// <summary>
    /// Relay callback for a player move. It marks the board unstable, so the next WaitForStable
    /// blocks until OnBoardStable, and it ends the current phase; this is how swap phases finish.
    /// </summary>
    private void OnPlayerMove()
    {
        isStable = false;

        if (current == null)
            return;

        current.done = true;
    }

    /// <summary>
    /// Relay callback that lets any pending WaitForStable continue.
    /// </summary>
    private void OnBoardStable()
    {
        isStable = true;
    }

    /// <summary>
    /// Returns the world Y of the bottom screen edge, raised by the banner height plus an extra
    /// offset in millimetres, all converted with the camera that renders go. If no camera is found
    /// it logs, checks Camera.main and returns 0 without using it.
    /// </summary>
    private float GetBannerPositionYInWorld(GameObject go, float _offsetMilli)
    {
        Debugger.Assert(go != null, "TutorialOverlayHandler.GetBannerPositioinYInWorld : go is null");

        Camera tmp = Scene.FindCameraForObject(go);
        if (tmp == null)
        {
            Debug.Log("camera not found. use mainCamera");
            tmp = Camera.main;
            Debugger.Assert(tmp != null, "mainCamera is null");
            return 0f;
        }

        float bannerPanelOffsetY = BMTool.ConvertMillimeterToWorldLength(tmp, _offsetMilli);
        float bannerHeightInPixel = AdManager.GetBannerHeightInPixel();
        // The banner height in world units plus the millimetre offset. Example: a 0.9-unit banner
        // with 0 mm gives 0.9.
        float bannerPixelLength = BMTool.ConvertPixelToWorldLength(tmp, bannerHeightInPixel) + bannerPanelOffsetY;
        Vector3 bottomOffset = tmp.ScreenToWorldPoint(new Vector3(0, 0));
        // Continuing the example: a bottom edge at world y -8 plus 0.9 gives -7.1.
        float bottomOffsetY = bottomOffset.y + bannerPixelLength;
        return bottomOffsetY;
    }

    /// <summary>
    /// Starts a zero-size box at the object's position and grows it to cover the first Renderer
    /// found on the object or its children, so the pivot always lies inside. Without any Renderer,
    /// render.bounds throws.
    /// </summary>
    private Bounds GetActivedRenderBound(GameObject go)
    {
        Debugger.Assert(go != null, "TutorialOverlayHandler.GetActivedRenderBound - go is null (id : " + currentCond.id + ")");

        Bounds bound = new Bounds(go.transform.position, Vector3.zero);
        var render = go.GetComponent<Renderer>();
        if (render == null)
            render = go.GetComponentInChildren<Renderer>();
        bound.Encapsulate(render.bounds);

        return bound;
    }

    #region phase

    /// <summary>
    /// Returns every point of the inclusive rectangle, with X as the outer loop. Example: x 0..1
    /// and y 0..2 give 6 points: (0,0),(0,1),(0,2),(1,0),(1,1),(1,2). An end one below its start
    /// yields an empty array.
    /// </summary>
    private Point[] MakePointRange(int xfrom, int xto, int yfrom, int yto)
    {
        Point[] ret = new Point[(xto - xfrom + 1) * (yto - yfrom + 1)];

        int j = 0;
        for (int x = xfrom; x <= xto; x++)
            for (int y = yfrom; y <= yto; y++)
                ret[j++] = new Point(x, y);

        return ret;
    }

    /// <summary>
    /// Creates a cell-sized mask over one board cell, parented to this overlay. The click handler
    /// and collider are always set up, so every cell mask reports touches to OnClickTarget; touch
    /// only decides whether a PieceTracker with the cell's PT is attached.
    /// </summary>
    private tk2dUIMask MakeMaskFor(Board board, bool touch)
    {
        Debugger.Assert(board != null, "TutorialOverlayHandler.MakeMaskFor : board is null");

        // 판의 해당 칸에 마스크 오브젝트를 만든다
        GameObject ret = GameObject.Instantiate(maskPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        ret.transform.parent = this.transform;
        var mask = ret.GetComponent<tk2dUIMask>();

        GameObject go;
        // Anchors on the piece's object when there is one, else on the cell's back panel or,
        // failing that, its front panel. With none of these, go stays null and the position copy
        // below throws.
        if (board.Piece == null || board.Piece.GO == null)
        {
            go = board.Panel[BoardPanel.TYPE.BACK];
            if (go == null) go = board.Panel[BoardPanel.TYPE.FRONT];
        }
        else go = board.Piece.GO;

        // Cell masks use the full cell size, without the 0.02 shrink the other overloads apply.
        Vector2 size = new Vector2(gameManager.Size, gameManager.Size);

        mask.size = size;
        mask.Build();

        var mui = ret.AddComponent<tk2dUIItem>();
        mui.isHoverEnabled = false;
        mui.sendMessageTarget = this.gameObject;
        mui.OnClickUIItem += OnClickTarget;

        BoxCollider bc = ret.GetComponent<BoxCollider>();
        bc.size = new Vector3(size.x, size.y, 1);

        if (touch)
        {
            var pt = ret.AddComponent<PieceTracker>();
            pt.PT = board.PT;
        }

        // Copies the chosen object's local position; every mask then sits at local Z 1.2.
        ret.transform.localPosition = go.transform.localPosition;
        ret.transform.SetLocalPositionZ(1.2f);

        return mask;
    }

    /// <summary>
    /// Sizes a mask to the target's bound from GetActivedRenderBound, 0.02 smaller per axis, and
    /// copies the target's local position. Unlike the cell overload, touch decides whether a click
    /// handler is added at all; without it the collider keeps its prefab settings.
    /// </summary>
    private tk2dUIMask MakeMaskFor(GameObject target, bool touch)
    {
        Debugger.Assert(target != null, "TutorialOverlayHandler.MakeMaskFor : target is null");

        GameObject ret = GameObject.Instantiate(maskPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        ret.transform.parent = this.transform;
        var mask = ret.GetComponent<tk2dUIMask>();

        Bounds bound = GetActivedRenderBound(target);
        Vector2 size = new Vector2(bound.size.x, bound.size.y);

        mask.size = size - new Vector2(0.02f, 0.02f);
        mask.Build();

        if (touch)
        {
            var ui = ret.AddComponent<tk2dUIItem>();
            ui.isHoverEnabled = false;
            ui.sendMessageTarget = this.gameObject;
            ui.OnClickUIItem += OnClickTarget;

            BoxCollider bc = ret.GetComponent<BoxCollider>();
            bc.size = new Vector3(size.x, size.y, 1);
        }
        ret.transform.localPosition = target.transform.localPosition;
        ret.transform.SetLocalPositionZ(1.2f);

        return mask;
    }

    /// <summary>
    /// Mask for a rectangle already in overlay-local space, centred on bound.center. The collider
    /// is enabled and sized only when touch is true.
    /// </summary>
    private tk2dUIMask MakeMaskFor(Bounds bound, bool touch)
    {
        GameObject ret = GameObject.Instantiate(maskPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        ret.transform.parent = this.transform;
        var mask = ret.GetComponent<tk2dUIMask>();

        Vector2 size = new Vector2(bound.size.x, bound.size.y);
        mask.size = size - new Vector2(0.02f, 0.02f);
        mask.Build();

        BoxCollider bc = ret.GetComponent<BoxCollider>();
        if (touch)
        {
            var ui = ret.AddComponent<tk2dUIItem>();
            ui.isHoverEnabled = false;
            ui.sendMessageTarget = this.gameObject;
            ui.OnClickUIItem += OnClickTarget;

            bc.enabled = true;
            bc.size = new Vector3(size.x, size.y, 1);
        }
        else
        {
            // With its collider disabled, the mask receives no touches and acts only as a visual
            // cut-out.
            bc.enabled = false;
        }


        ret.transform.localPosition = bound.center;
        ret.transform.SetLocalPositionZ(1.2f);

        return mask;
    }

    /// <summary>
    /// Builds a board phase from a flat array of x,y pairs, keeping their order. Example: {6,5,
    /// 6,6, 7,6} gives cells (6,5),(6,6),(7,6). isTouchOnTarget starts true, and callers clear it
    /// for view-only phases. An odd-length array throws on the last i + 1 read.
    /// </summary>
    private Phase MakeExplicitBlockPhase(int[] pts /* xn,yn */, int pivot, int dir, string txt, Vector3 txtOffset)
    {
        Debugger.Assert(pts != null, "TutorialOverlayHandler.MakeExplicitBlockPhase : pts is null");

        Phase p = new Phase();

        p.dir = dir;
        p.isTouchOnTarget = true;
        p.blks = new List<Point>();
        p.pivot = pivot;

        for (int i = 0; i < pts.Length; i += 2)
        {
            p.blks.Add(new Point(pts[i], pts[i + 1]));
        }

        p.text = txt;
        p.textOffset = txtOffset;

        return p;
    }


    /// <summary>
    /// Builds an object phase. targeted becomes isTouchOnTarget: true forwards the touch to
    /// focus[pivot], while false yields an untouchable mask. blks stays null, which sends
    /// PhaseEnter into its object branch.
    /// </summary>
    private Phase MakePhase(GameObject[] focus, int pivot, bool targeted, string txt, Vector3 txtOffset)
    {
        Debugger.Assert(focus != null, "TutorialOverlayHandler.MakePhase : focus is null");
        Phase p = new Phase();

        p.isTouchOnTarget = targeted;

        if (focus != null)
            p.focusObj = new List<GameObject>(focus);
        p.pivot = pivot;

        p.text = txt;
        p.textOffset = txtOffset;

        return p;
    }

    /// <summary>
    /// Shows a phase. It fades in contents and curtain, places and animates the message board, then
    /// builds masks and hints, either for board cells when blks is set or for scene objects when
    /// focusObj is set. A phase with neither list shows only the message.
    /// </summary>
    private void PhaseEnter(Phase p)
    {
        Debugger.Assert(p != null, "TutorialOverlayHandler.PhaseEnter : phase is null");

        contents.FadeInRecursively(FADESEC);

        current = p;

        // show transparent overlay
        // NOTE! 마스크 차단을 위한 패널은 클릭 시 삭제됨
        curtain.FadeIn(FADESEC, 0.65f);

        // configurate message
        msg.text = p.text;
        // Only the Y of textOffset survives: X is forced to 0 and Z to -1.
        board.localPosition = p.textOffset;
        board.SetLocalPositionX(0);
        board.SetLocalPositionZ(-1);
        board.gameObject.SetActive(true);

        // show message
        msg.gameObject.FadeIn(FADESEC, 1.0f);
        // The From tweens start at Y 20 or -20 and ease into the set position, so a board above
        // centre drops in from the top and one at or below centre rises from the bottom. PhaseExit
        // reverses this.
        if (board.localPosition.y > 0)
            HOTween.From(board, FADESEC, new TweenParms().Prop("localPosition", new Vector3(0, 20, -1)).Ease(EaseType.EaseOutElastic, 0.8f, FADESEC));
        else
            HOTween.From(board, FADESEC, new TweenParms().Prop("localPosition", new Vector3(0, -20, -1)).Ease(EaseType.EaseOutElastic, 0.8f, FADESEC));

        // A fresh list for every phase; PhaseExit relies on it being non-null.
        p.masks = new List<tk2dUIMask>();

        if (p.blks != null)
        {
            // 보여줄 패턴이 명시되어 있는 경우
            bound.transform.localPosition = gameManager.bound.transform.localPosition;
            bound.transform.SetLocalPositionZ(0);

            // targets keeps the order of blks, so index i in targets, masks, pivot and movableBlks
            // always refers to the same cell.
            Board[] targets = p.blks.ConvertAll<Board>((Point g) =>
                {
                    return gameManager[g.X, g.Y];
                }).ToArray();

            // The outline is laid around the listed cells using the board's cell size.
            bound.blockScale = gameManager.Size;
            bound.SetBlockPositions(p.blks.ToArray());
            bound.AnimateTex();

            bound.gameObject.FadeIn(FADESEC, 1);
            bound.transform.localScale = Vector3.one;

            for (int i = 0; i < targets.Length; i++)
                p.masks.Add(MakeMaskFor(targets[i], (p.movableBlks == null) ? true : (Array.IndexOf(p.movableBlks, i) != -1)));

            // The hand appears only in touch phases with a direction; dir 0 or isTouchOnTarget
            // false leave it hidden.
            if (p.isTouchOnTarget && p.dir != 0)
            {
                // Starts on the pivot cell's mask; for example, pivot 3 in a four-cell list puts
                // it on the fourth listed cell.
                hand.transform.position = p.masks[p.pivot].transform.position;
                hand.transform.SetLocalPositionZ(-1);
                hand.gameObject.FadeIn(FADESEC, 1);

                // Loops(-1) repeats until PhaseExit kills the sequence.
                seq = new Sequence(new SequenceParms().Loops(-1));

                // One second per slide; a tap splits this into two half-second moves.
                float secStep = 1;
                switch (p.dir)
                {
                    // up
                    case 1:
                        seq.Append(hand.gameObject.SlideY(gameManager.Size, secStep, EaseType.EaseOutQuad, 1.7f));
                        break;

                    // right
                    case 2:
                        seq.Append(hand.gameObject.SlideX(gameManager.Size, secStep, EaseType.EaseOutQuad, 1.7f));
                        break;

                    // down
                    case 3:
                        seq.Append(hand.gameObject.SlideY(-gameManager.Size, secStep, EaseType.EaseOutQuad, 1.7f));
                        break;

                    // left
                    case 4:
                        seq.Append(hand.gameObject.SlideX(-gameManager.Size, secStep, EaseType.EaseOutQuad, 1.7f));
                        break;

                    // tap
                    case 5:
                        float tapSnap = 0.2f;
                        // The tap moves 0.2 right and down, then back again, ending where it
                        // began, so no reset step is needed.
                        seq.Append(hand.gameObject.SlideLocal(new Vector3(tapSnap, -tapSnap, 0), secStep * 0.5f, EaseType.EaseOutQuad, 1.7f));
                        seq.Append(hand.gameObject.SlideLocal(new Vector3(-tapSnap, tapSnap, 0), secStep * 0.5f, EaseType.EaseOutQuad, 1.7f));
                        break;
                }

                // A slide ends one cell away, so it snaps back to the start with a zero-length
                // step and pauses 0.5 s before repeating. The localPosition read here is taken
                // when the step is built, which is the start point.
                if (p.dir != 5)
                {
                    seq.Append(hand.gameObject.SlideLocalAbs(hand.transform.localPosition, 0, EaseType.EaseOutQuad, 1.7f));
                    seq.AppendInterval(0.5f);
                }

                seq.Play();
            }
        }
        else
        {
            if (p.focusObj != null)
            {
                // Object phases use a rectangle in overlay space, so the outline is reset to the
                // origin with unit scale before SetRect.
                bound.transform.localPosition = Vector3.zero;
                bound.transform.localScale = Vector3.one;
                bound.transform.SetLocalPositionZ(-30);

                // let it know target's render bounds
                Bounds bb = Scene.GetRenderBound(p.focusObj[0]);

                // Unites the bounds of all focus objects. focusObj[0] must exist, because it seeds
                // the box and picks the camera.
                for (int i = 1; i < p.focusObj.Count; i++)
                    bb.Encapsulate(Scene.GetRenderBound(p.focusObj[i]));

                // Bounds.Expand adds the amount to the size, so 0.5 widens the outline by 0.25 on
                // each side.
                bb.Expand(new Vector3(0.5f, 0.5f, 0.5f));

                // 판이라면 렌더링 바운드를 의미하는 것이므로, 이 바운드에 카메라에 대한 역변환을 시켜줌
                Camera ownCam = Scene.FindCameraForObject(p.focusObj[0]);
                // OnEnterUIOveray puts the overlay camera at camPos, so adding camPos reproduces
                // the offset from the object's camera relative to the overlay camera. Example: a
                // centre at (-1, 2) in ownCam space with camPos (10, 0, 0) becomes (9, 2, 0).
                bb.center = ownCam.transform.InverseTransformPoint(bb.center);
                bb.center += camPos;

                // SetRect takes the lower-left corner and the size. Only the centre was converted,
                // so the size stays in the source world units.
                bound.SetRect(new Rect(bb.min.x, bb.min.y, bb.size.x, bb.size.y));
                bound.AnimateTex();

                // 마스크는 원래 보여줄 대상보다 약간 커야하기 때문에 마스크 모형을 좀더 키워줌
                bb.Expand(new Vector3(0.1f, 0.1f, 0.1f));
                // The extra 0.1 makes the mask 0.05 larger on each side than the outline, before
                // MakeMaskFor trims 0.02. The mask is touchable only in targeted phases.
                p.masks.Add(MakeMaskFor(bb, p.isTouchOnTarget));

                if (p.isTouchOnTarget)
                {
                    Vector3 v = bb.center;
                    // Puts the hand halfway between the box centre and its bottom edge; for
                    // example, centre y 2 and min y 1 give 1.5.
                    v.y = (bb.center.y + bb.min.y) * 0.5f;
                    hand.transform.position = v;
                    hand.transform.SetLocalPositionZ(-35);

                    hand.gameObject.FadeIn(FADESEC, 1);

                    // Bobs the hand 0.2 units on Y, relative to its position, in a yoyo loop that
                    // runs until PhaseExit calls HOTween.Kill on the hand transform.
                    HOTween.To(hand.transform, FADESEC, new TweenParms().Prop("localPosition", new Vector3(0, 0.2f, 0), true).Loops(-1, LoopType.Yoyo));
                }

                bound.gameObject.FadeIn(FADESEC, 1);
            }
        }

        if (p.onEnter != null)
            p.onEnter();
    }

    /// <summary>
    /// Tears down a phase that PhaseEnter set up. It fades out curtain, hand, message and outline,
    /// kills hand tweens and the sequence, destroys the phase's masks, and clears current so late
    /// clicks are ignored. It then slides the board out and plays a sound. p.masks must be
    /// non-null, which PhaseEnter guarantees.
    /// </summary>
    private void PhaseExit(Phase p)
    {
        Debugger.Assert(p != null, "TutorialOverlayHandler.PhaseExit : phase is null");

        curtain.FadeOut(FADESEC, false);

        // Buttons are hidden at once; the next SetButton call shows them again.
        buttons.SetActive(false);

        hand.gameObject.FadeOut(FADESEC, false);
        // Stops the bob tween of object phases; the sequence of board phases is stopped through
        // seq below.
        HOTween.Kill(hand.transform);
        hand.gameObject.SetActive(false);

        msg.gameObject.FadeOut(FADESEC, false);
        bound.gameObject.FadeOut(FADESEC, false);

        // Destroys only masks held in p.masks. Masks a tutorial creates directly (tutorial_7,
        // tutorial_11) are destroyed by that tutorial.
        foreach (var mask in p.masks)
            GameObject.Destroy(mask.gameObject);

        p.masks = null;
        p.focusObj = null;

        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }

        current = null;

        // Slides out to the same side the board came in from, judged by its current Y.
        if (board.localPosition.y > 0)
            HOTween.To(board, FADESEC, new TweenParms().Prop("localPosition", new Vector3(0, 20, -1)).Ease(EaseType.EaseInElastic, 0.8f, FADESEC));
        else
            HOTween.To(board, FADESEC, new TweenParms().Prop("localPosition", new Vector3(0, -20, -1)).Ease(EaseType.EaseInElastic, 0.8f, FADESEC));
            

        BMSoundHelper.Play("popup");
    }

    /// <summary>
    /// Runs one phase from start to end. The first stability wait keeps a phase from appearing
    /// while pieces still move, and the done poll checks once per frame. The FADESEC wait lets
    /// PhaseExit's fades finish, and the last stability wait lets the player's move settle before
    /// the caller builds the next phase.
    /// </summary>
    IEnumerator CoProcessPhase(Phase p)
    {
        yield return StartCoroutine(WaitForStable());
        PhaseEnter(p);

        while (!current.done)
            yield return null;

        PhaseExit(p);

        yield return new WaitForSeconds(FADESEC);
        yield return StartCoroutine(WaitForStable());
    }

    #endregion


    #region ui overlay

    /// <summary>
    /// Overlay entry. It records the instance, subscribes to move and stable events, aligns camera
    /// and form to camPos, and starts the tutorial coroutine by its id string. currentCond must
    /// already be set and must name an existing coroutine method.
    /// </summary>
    public void OnEnterUIOveray(object param)
    {
        instance = this;

        JMFRelay.OnPlayerMove += OnPlayerMove;
        JMFRelay.OnBoardStable += OnBoardStable;
        cam.transform.localPosition = camPos;
        form.transform.localPosition = cam.transform.localPosition;
        form.transform.SetLocalPositionZ(0);
        StartCoroutine(currentCond.id);
    }

    /// <summary>
    /// Overlay exit. It unsubscribes the relay callbacks, mirroring OnEnterUIOveray so repeated
    /// openings do not stack handlers. It stops every running coroutine, including a pending hammer
    /// walkthrough, tears down a phase left open, schedules the close and clears currentCond.
    /// </summary>
    public void OnLeaveUIOveray()
    {
        instance = null;

        JMFRelay.OnPlayerMove -= OnPlayerMove;
        JMFRelay.OnBoardStable -= OnBoardStable;

        StopAllCoroutines();

        if (current != null)
        {
            PhaseExit(current);
        }

        StartCoroutine(TutorialExit());

        currentCond = null;
    }

    #endregion


    #region ICoroutine

    /// <summary>
    /// Common start for every tutorial: hides hand, buttons and contents, waits one frame, then
    /// waits for a stable board. SetButton must come after it, because it hides the buttons
    /// container.
    /// </summary>
    IEnumerator TutorialEnter()
    {
        hand.gameObject.SetActive(false);
        buttons.SetActive(false);
        contents.SetActive(false);
        yield return null;

        yield return StartCoroutine(WaitForStable());
    }

    /// <summary>
    /// Waits FADESEC so the last exit fades can play, then closes the overlay by name.
    /// </summary>
    IEnumerator TutorialExit()
    {
        yield return new WaitForSeconds(FADESEC);
        Scene.CloseOverlay("TutorialOverlay");
    }

    /// <summary>
    /// Yields frame by frame while isStable is false, and passes at once when the board is already
    /// stable.
    /// </summary>
    IEnumerator WaitForStable()
    {
        while (!isStable)
            yield return null;
    }

    /// <summary>
    /// Activates the buttons container at local Y butonPosY and toggles skip, next and done.
    /// offsetX moves only skip and done; next keeps its own X. Example: (true, false, false,
    /// -dlgBound + 0.8f, 4.7f) with dlgBound 4 shows only skip at X 4.7 on a container at Y -3.2.
    /// </summary>
    void SetButton(bool activeSkip, bool activeNext, bool activeDone, float butonPosY, float offsetX)
    {
        skipBtn.transform.SetLocalPositionX(offsetX);
        doneBtn.transform.SetLocalPositionX(offsetX);
        buttons.transform.SetLocalPositionY(butonPosY);
        buttons.SetActive(true);

        skipBtn.SetActive(activeSkip);
        nextBtn.SetActive(activeNext);
        doneBtn.SetActive(activeDone);
    }


    /// <summary>
    /// Three board phases, with all buttons hidden at first. Phase one shows the hand on (6,5)
    /// sliding +Y, with trackers on (6,5) and (6,6). Phase two puts the hand on (2,3) sliding -Y,
    /// with trackers on (2,2) and (2,3). After a 1 s pause, phase three shows six cells for viewing
    /// only, with the done button.
    /// </summary>
    IEnumerator tutorial_1_A()
    {
        yield return StartCoroutine(TutorialEnter());
        // 3매치가 가능하도록 배치
        SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            6, 5, 
            6, 6, 
            7, 6, 
            8, 6
        }, 0, 1, "Match three candies of the same color!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        // 사탕 3개 제거 시 캔디가 위태한 위치로 변경됨
        SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 2,  
            1, 2, 
            2, 2, 
            2, 3 
        }, 3, 3, "Make a match on the Sugar Coating and cover the Marshmallow", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 2, 3 };
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(1.0f);

        // 계산대 최상층을 캔디로 차지하도록 함.
        SetButton(false, false, true, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 3, 
            1, 3,
            4, 4, 
            4, 5, 
            7, 5,
            8, 5,
        }, 0, 5, "Keep covering the marshmallows.", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.isTouchOnTarget = false;
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same three-phase pattern as tutorial_1_A on other cells, with skip shown throughout the
    /// swaps. Phase one: hand on (7,7) sliding -X, trackers on (6,7) and (7,7). Phase two adds
    /// next: hand on (6,4) sliding +Y, trackers on (6,5) and (6,4). Phase three is view-only over
    /// six cells.
    /// </summary>
    IEnumerator tutorial_1_B()
    {
        yield return StartCoroutine(TutorialEnter());
        // 3매치가 가능하도록 배치
        SetButton(true, false, false, -dlgBound + 0.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 7, 
            5, 7, 
            6, 7, 
            7, 7 
        }, 3, 4, "Match three candies of the same color!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 2, 3 };
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        // 사탕 3개 제거 시 캔디가 위태한 위치로 변경됨
        SetButton(true, true, false, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 5,  
            5, 5, 
            6, 5, 
            6, 4 
        }, 3, 1, "Make a match on the Sugar Coating and cover the Marshmallow", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 2, 3 };
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(1.0f);

        // 계산대 최상층을 캔디로 차지하도록 함.
        SetButton(false, false, true, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 4, 
            2, 3, 
            4, 2, 
            5, 2,
            8, 4,
            8, 3,
        }, 0, 5, "Keep covering the marshmallows.", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.isTouchOnTarget = false;
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Phase one puts the hand on (6,7) sliding +X, with trackers on (6,7) and (7,7). After 0.1 s,
    /// phase two puts the hand on (7,7) sliding -X, with trackers on (7,7) and (6,7). Phase three
    /// is view-only over eight cells, with both text and buttons placed above centre.
    /// </summary>
    IEnumerator tutorial_2_A()
    {
        yield return StartCoroutine(TutorialEnter());
        SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            6, 7, 
            7, 8, 
            7, 7, 
            7, 6, 
            7, 5
        }, 0, 2, "Match 4 of the same candies\nand see what happens!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 0, 2 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(0.1f);
        SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        { 
            6, 5, 
            6, 6, 
            6, 7, 
            7, 7
        }, 3, 4, "Well done! Match again\nand watch what it does!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 3, 2 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));


        // 특수 젤리 배치
        SetButton(false, false, true, dlgBound - 3.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 0,
            0, 1,
            0, 2,
            0, 3,
            5, 0,
            6, 0,
            7, 0,
            8, 0
        }, 0, 5, "Match the special lollipop more", new Vector3(0, dlgBound - 1.5f, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Phase one puts the hand on (5,7) sliding -Y, with trackers on (5,6) and (5,7). Phase two
    /// puts it on (5,7) again, tracking (5,7) and (5,6). Phase three is view-only over rows y 4 and
    /// y 2, columns 0 to 3.
    /// </summary>
    IEnumerator tutorial_2_B()
    {
        yield return StartCoroutine(TutorialEnter());
        SetButton(true, false, false, -dlgBound + 0.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 6, 
            4, 6, 
            5, 6, 
            6, 6, 
            5, 7
        }, 4, 3, "Match 4 of the same candies\nand see what happens!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 2, 4 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(0.1f);
        SetButton(true, true, false, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        { 
            3, 7, 
            4, 7, 
            5, 6, 
            5, 7
        }, 3, 3, "Well done! Match again\nand watch what it does!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 3, 2 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));


        // 특수 젤리 배치
        SetButton(false, false, true, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 4,
            1, 4,
            2, 4,
            3, 4,
            0, 2,
            1, 2,
            2, 2,
            3, 2,
        }, 0, 5, "Match the special lollipop more", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Two swap phases with no view-only step, so the done button never appears. Phase one: hand on
    /// (6,4) sliding +X, trackers on (6,4) and (7,4). Phase two: hand on (7,2) sliding -Y, trackers
    /// on (7,2) and (7,1).
    /// </summary>
    IEnumerator tutorial_2_D()
    {
        yield return StartCoroutine(TutorialEnter());
        SetButton(true, false, false, -dlgBound + 0.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            6, 4, 
            7, 2, 
            7, 3, 
            7, 4, 
            7, 5
        }, 0, 2, "Match 4 of the same candies\nand see what happens!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 0, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(0.1f);
        SetButton(true, true, false, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        { 
            5, 1, 
            6, 1, 
            7, 1, 
            7, 2
        }, 3, 3, "Well done! Match again\nand watch what it does!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 3, 2 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Text and buttons alternate above and below centre. Phase one: hand on (3,5) sliding -Y,
    /// trackers on (3,5) and (3,4). Phase two: hand on (4,2) sliding +Y, trackers on (4,2) and
    /// (4,3). After 1.5 s, phase three: hand on (2,2) sliding +X, trackers on (3,2) and (2,2).
    /// </summary>
    IEnumerator tutorial_3()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, false, dlgBound - 0.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 4,
            2, 3,
            3, 3,
            3, 4,
            3, 5
        }, 4, 3, "Let's make a square shape to create a bee!", new Vector3(0, dlgBound + 1.5f, 0));
        firstPhase.movableBlks = new int[] { 4, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(0.1f);
        SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        { 
            3, 3,
            4, 2,
            4, 3,
            5, 3
        }, 1, 1, "Bees will always seek out important pieces. Match\nand watch what it does!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 1, 2 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(1.5f);
        SetButton(false, false, false, dlgBound - 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 2,
            3, 1,
            3, 2,
            4, 1,
            4, 2
        }, 0, 2, "Make another Square match!", new Vector3(0, dlgBound + 1.5f, 0));
        firstPhase.movableBlks = new int[] { 2, 0 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// The cells of tutorial_3 with skip shown, upper text at dlgBound - 0.2 and a 0.5 s pause
    /// instead of 1.5 s. A fourth phase puts the hand on (3,1) sliding +X, with trackers on (3,1)
    /// and (4,1), and shows done.
    /// </summary>
    IEnumerator tutorial_3_C()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, dlgBound + 2.0f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 4,
            2, 3,
            3, 3,
            3, 4,
            3, 5
        }, 4, 3, "Let's make a square shape to create a bee!", new Vector3(0, dlgBound - 0.2f, 0));
        firstPhase.movableBlks = new int[] { 4, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(0.1f);
        SetButton(true, false, false, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        { 
            3, 3,
            4, 2,
            4, 3,
            5, 3
        }, 1, 1, "Bees will always seek out important pieces. Match\nand watch what it does!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 1, 2 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(0.5f);
        SetButton(true, false, false, dlgBound + 2.0f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 2,
            3, 1,
            3, 2,
            4, 1,
            4, 2
        }, 0, 2, "Make another Square match!", new Vector3(0, dlgBound - 0.2f, 0));
        firstPhase.movableBlks = new int[] { 2, 0 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, true, dlgBound + 2.0f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 1,
            4, 1,
            4, 2,
            4, 3
        }, 0, 2, "Good job! Now,\nlet's match it", new Vector3(0, dlgBound - 0.2f, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// The cells and positions of tutorial_3, with skip shown in the first two phases and done in
    /// the third.
    /// </summary>
    IEnumerator tutorial_3_D()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, dlgBound - 0.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 4,
            2, 3,
            3, 3,
            3, 4,
            3, 5
        }, 4, 3, "Let's make a square shape to create a bee!", new Vector3(0, dlgBound + 1.5f, 0));
        firstPhase.movableBlks = new int[] { 4, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(0.1f);
        SetButton(true, false, false, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        { 
            3, 3,
            4, 2,
            4, 3,
            5, 3
        }, 1, 1, "Bees will always seek out important pieces. Match\nand watch what it does!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 1, 2 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));


        yield return new WaitForSeconds(1.5f);
        SetButton(false, false, true, dlgBound - 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 2,
            3, 1,
            3, 2,
            4, 1,
            4, 2
        }, 0, 2, "Make another Square match!", new Vector3(0, dlgBound + 1.5f, 0));
        firstPhase.movableBlks = new int[] { 2, 0 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Four swap phases, then a mission view. Hands and trackers: (2,8) sliding -Y tracking
    /// (2,8),(2,7); (2,5) sliding -Y tracking (2,4),(2,5); (6,4) sliding +Y tracking (6,4),(6,5);
    /// (6,4) sliding -Y tracking (6,3),(6,4). The last swap uses offsetX 4.
    /// </summary>
    IEnumerator tutorial_4()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 8,
            2, 7,
            2, 6,
            2, 5,
            3, 7,
            4, 7
        }, 0, 3, "Now, let's make L shape!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(true, false, false, -dlgBound + 1.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 4,
            2, 4,
            3, 4,
            2, 5
        }, 3, 3, "Look so delicious.\nNow use it to see\nthe amazing thing.", new Vector3(0, -dlgBound - 0.5f, 0));
        firstPhase.movableBlks = new int[] { 1, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(true, false, false, -dlgBound + 1.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            5, 5,
            6, 4,
            6, 5,
            6, 6,
            6, 7,
            7, 5
        }, 1, 1, "You are getting it, eh?\nLet's make T shape!", new Vector3(0, -dlgBound - 0.5f, 0));
        firstPhase.movableBlks = new int[] { 1, 2 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(true, false, false, dlgBound - 2.2f, 4);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            5, 3,
            6, 3,
            7, 3,
            6, 4
        }, 3, 3, "Excellent!\nLet's Match once more", new Vector3(0, dlgBound + 0.5f, 0));
        firstPhase.movableBlks = new int[] { 1, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));


        yield return new WaitForSeconds(0.5f);

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

        msg.fontSize = 6.5f;
        // Untargeted object phase: its mask takes no touches, so the phase ends only through
        // OnClickAny or a player move.
        firstPhase = MakePhase(new GameObject[] { missionTarget }, 0, false, "Now you can collect candies with various way!", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Buttons sit above centre while the text stays below. Phase one: hand on (4,4) sliding +Y,
    /// trackers on (4,4) and (4,5). Phase two: hand on (3,7) sliding -Y, trackers on (3,7) and
    /// (3,6). After 1.5 s, phase three: hand on (5,7) sliding -X, trackers on (5,7) and (4,7).
    /// </summary>
    IEnumerator tutorial_5_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, false, dlgBound - 0.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 4,
            4, 5,
            5, 5,
            4, 6,
            5, 6
        }, 0, 1, "Let's make a square shape to create a bee!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(0.1f);
        SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        { 
            2, 6,
            3, 6,
            4, 6,
            3, 7
        }, 3, 3, "Bees will always seek out important pieces. Match\nand watch what it does!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 3, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));


        yield return new WaitForSeconds(1.5f);
        SetButton(false, false, false, dlgBound - 0.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 7,
            4, 7,
            5, 7,
            3, 8,
            4, 8
        }, 2, 4, "Make another Square match!", new Vector3(0, -dlgBound - 1.5f, 0));
        firstPhase.movableBlks = new int[] { 2, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Phase one puts the hand on (4,4) sliding -Y across a five-wide row, with trackers on (4,4)
    /// and (4,3). After 0.5 s the font drops to 5.7 and phase two puts the hand on (4,3) sliding
    /// +Y, with both of its cells tracked.
    /// </summary>
    IEnumerator tutorial_5_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 1.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 4,
            3, 4,
            4, 4,
            5, 4,
            6, 4,
            4, 3
        }, 2, 3, "If you match five candies,\nRainbow Lollipop will be appear.", new Vector3(0, -dlgBound - 1.0f, 0));
        firstPhase.movableBlks = new int[] { 2, 5 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(0.5f);

        SetButton(true, false, false, -dlgBound + 1.3f, 4.7f);
        msg.fontSize = 5.7f;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 3,
            4, 4
        }, 0, 1, "Match with Blue cadies with Rainbow Lollipop", new Vector3(0, -dlgBound - 1.0f, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// The swap phases set no movableBlks, so every highlighted cell is tracked. Phase one: hand on
    /// (0,5) sliding +X. Phase two: hand on (6,2) sliding +Y over four cells. Phase three
    /// highlights bossMissionTarget with done and no touch target.
    /// </summary>
    IEnumerator tutorial_6_A()
    {
        // This delay runs before TutorialEnter's stability wait, so both apply one after the
        // other.
        yield return new WaitForSeconds(1.0f); // For Start~!
        yield return StartCoroutine(TutorialEnter());
        SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 5,
            1, 5
        }, 0, 2, "Watch Out!\nHit Big Marsh 7 times to defeat it!", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(true, false, false, -dlgBound + 1.3f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            5, 3,
            6, 2,
            6, 3,
            7, 3
        }, 1, 1, "Get the bees and they will help you to beat Big Marsh", new Vector3(0, -dlgBound - 1.0f, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        firstPhase = MakePhase(new GameObject[] { bossMissionTarget }, 0, false, "Keep going! You have almost defeated Big Marsh", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        yield return StartCoroutine(TutorialExit());
    }


    /// <summary>
    /// One swap phase with the hand on (4,4) sliding +Y and all four cells tracked, followed by the
    /// untargeted bossMissionTarget view with done.
    /// </summary>
    IEnumerator tutorial_6_B()
    {
        yield return new WaitForSeconds(1.0f); // For Start~!
        yield return StartCoroutine(TutorialEnter());
        SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 4,
            3, 5,
            4, 5,
            5, 5
        }, 0, 1, "Watch Out!\nHit Big Marsh 6 times to defeat it!", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        firstPhase = MakePhase(new GameObject[] { bossMissionTarget }, 0, false, "Keep going! You have almost defeated Big Marsh", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Two swap phases around (3,3), all cells tracked. The first slides the hand +Y and the second
    /// -Y. The tutorial ends with the untargeted bossMissionTarget view.
    /// </summary>
    IEnumerator tutorial_6_C()
    {
        yield return new WaitForSeconds(1.0f); // For Start~!
        yield return StartCoroutine(TutorialEnter());
        SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 4,
            3, 4,
            3, 3,
            4, 4,
            5, 4,
        }, 2, 1, "Watch Out! Hit Big Marsh\n6 times to defeat it!", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 2,
            3, 2,
            3, 3,
            4, 2
        }, 2, 3, "Great! Continue to hit\nBig Marsh with Line Breaker\nfrom the distance", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        firstPhase = MakePhase(new GameObject[] { bossMissionTarget }, 0, false, "Keep going! You have\nalmost defeated Big Marsh", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Before any phase, frames missionTarget with an untouchable mask in overlay space, using the
    /// same camera conversion as PhaseEnter, and asks PlayOverlayHandler to show its mission mask.
    /// Phase one highlights (5,6) for viewing only, so tapping it ends the phase. Phase two puts
    /// the hand on (5,8) sliding -Y, with all four cells tracked.
    /// </summary>
    IEnumerator tutorial_7()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, true, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        // 판 외부 빈칸(젤리 부서지는 부분)을 미션 오브젝트로 추가함
        Bounds bb = Scene.GetRenderBound(missionTarget);
        bb.Expand(new Vector3(0.5f, 0.5f, 0.5f));

        Camera ownCam = Scene.FindCameraForObject(missionTarget);
        bb.center = ownCam.transform.InverseTransformPoint(bb.center);
        bb.center += camPos;

        // This mask is not part of any phase, so PhaseExit leaves it alone and it stays through
        // phase one.
        var mask = MakeMaskFor(bb, false);
        Scene.SendMessage<PlayOverlayHandler>("ShowMissionMask", null);

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            5, 6
        }, 0, 5, "Find Golden Candy!\n The marshmallow hid the golden candy!", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        // 마스크 해제
        Scene.SendMessage<PlayOverlayHandler>("CloseMissionMask", null);

        // Destroyed by hand after the mission mask is closed, since no phase owns it.
        GameObject.Destroy(mask.gameObject);

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            5, 7,
            3, 7,
            4, 7,
            5, 8
        }, 3, 3, "Match candies next to the ground \nto clear it", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }
    /// <summary>
    /// Swap phases one and two have text and buttons above centre, phases three and four below.
    /// Hands and trackers: (0,2) +X tracking (0,2),(1,2); (3,2) +X tracking (3,2),(4,2); (4,6) -X
    /// tracking (4,6),(3,6); (4,6) +X tracking (4,6),(5,6). After 0.5 s, an untargeted
    /// missionTarget view with done.
    /// </summary>
    IEnumerator tutorial_8()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, dlgBound - 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 2,
            1, 2,
            2, 2,
            3, 2,
            1, 3,
            1, 4

        }, 0, 2, "Now, let's make L shape!", new Vector3(0, dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(true, false, false, dlgBound - 2.3f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 2,
            4, 1,
            4, 2,
            4, 3,
        }, 0, 2, "Look so delicious.\nNow use it to see\nthe amazing thing.", new Vector3(0, dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 2 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(true, false, false, -dlgBound + 1.8f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 6,
            2, 6,
            3, 5,
            3, 6,
            3, 7,
            4, 6
        }, 5, 4, "You are getting it, eh?\nLet's make T shape!", new Vector3(0, -dlgBound - 0.5f, 0));
        firstPhase.movableBlks = new int[] { 5, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(true, false, false, -dlgBound + 2.3f, 4.0f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 6,
            5, 5,
            5, 6,
            5, 7
        }, 0, 2, "Excellent!\nLet's Match once more", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 2 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));


        yield return new WaitForSeconds(0.5f);

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        msg.fontSize = 6.5f;
        firstPhase = MakePhase(new GameObject[] { missionTarget }, 0, false, "Now you can collect candies with various way!", new Vector3(0, -dlgBound, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Unlocks the hammer in game data and saves, then queues a reward popup for 4 hammers and
    /// ends. The walkthrough continues in TutorialItemHammer, which the popup's close callback
    /// starts after item buttons are rearranged. No SetButton runs first, so the buttons stay
    /// hidden from TutorialEnter.
    /// </summary>
    IEnumerator tutorial_9()
    {
        yield return StartCoroutine(TutorialEnter());

        RewardItem rewardInfo = new RewardItem();
        rewardInfo.Count = 4;
        rewardInfo.Title = "Free Booster";
        rewardInfo.Description = "Honeybee gives you\nfour hammers!";
        rewardInfo.Type = REWARD_ITEM_TYPE.HAMMER;
        rewardInfo.From = "tutorial";

        DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();

        Scene.QueuePopup("RewardPopup", rewardInfo,
            (close) =>
            {
                Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);
                StartCoroutine(TutorialItemHammer());
            });
    }

    /// <summary>
    /// One view-only cell (1,0) with dir 0 and the done button, with the text placed at dlgBound -
    /// 5.0.
    /// </summary>
    IEnumerator tutorial_9_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, dlgBound - 2.7f, 4.7f);

        Phase firstPhase = null;
        msg.fontSize = 6.5f;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 0
        }, 0, 0, "This time, let's collect \na special candy \nin a different way", new Vector3(0, dlgBound - 5.0f, 0));
        firstPhase.isTouchOnTarget = false;
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same reward flow as tutorial_9, but the close callback continues into TutorialItemHammer_C.
    /// </summary>
    IEnumerator tutorial_9_C()
    {
        yield return StartCoroutine(TutorialEnter());

        RewardItem rewardInfo = new RewardItem();
        rewardInfo.Count = 4;
        rewardInfo.Title = "Free Booster";
        rewardInfo.Description = "Honeybee gives you\nfour hammers!";
        rewardInfo.Type = REWARD_ITEM_TYPE.HAMMER;
        rewardInfo.From = "tutorial";

        DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();

        Scene.QueuePopup("RewardPopup", rewardInfo,
            (close) =>
            {
                Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);
                StartCoroutine(TutorialItemHammer_C());
            });
    }
    /// <summary>
    /// Same two phases, cells and font sizes as tutorial_5_B.
    /// </summary>
    IEnumerator tutorial_10()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 1.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 4,
            3, 4,
            4, 4,
            5, 4,
            6, 4,
            4, 3
        }, 2, 3, "If you match five candies,\nRainbow Lollipop will be appear.", new Vector3(0, -dlgBound - 1.0f, 0));
        firstPhase.movableBlks = new int[] { 2, 5 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return new WaitForSeconds(0.5f);

        SetButton(true, false, false, -dlgBound + 1.3f, 4.7f);
        msg.fontSize = 5.7f;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 3,
            4, 4
        }, 0, 1, "Match with Blue cadies with Rainbow Lollipop", new Vector3(0, -dlgBound - 1.0f, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Runs from the popup callback without TutorialEnter, because the calling tutorial already ran
    /// it. Phase one targets the object named item_hammer, so touching its mask clicks that button
    /// and ends the phase. Phase two highlights (4,5) with a tap hint, and touching that single
    /// cell ends it.
    /// </summary>
    IEnumerator TutorialItemHammer()
    {
        SetButton(true, false, false, dlgBound - 2.7f, 4.0f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakePhase(new GameObject[]
        { 
            GameObject.Find("item_hammer")
        }, 0, true, "Click a candy on the board\nafter you click the Candy Hammer.", new Vector3(0, dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        // No buttons are visible here, so the cell tap, OnClickAny or a move ends the phase.
        SetButton(false, false, false, -dlgBound + 2.3f, 4.0f); ;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 5
        }, 0, 5, "You can use Candy Hammer to smash it", new Vector3(0, -dlgBound, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same as TutorialItemHammer, but the tap cell is (4,4) and skip stays visible in phase two.
    /// </summary>
    IEnumerator TutorialItemHammer_C()
    {
        SetButton(true, false, false, dlgBound - 2.7f, 4.0f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakePhase(new GameObject[]
        { 
            GameObject.Find("item_hammer")
        }, 0, true, "Click a candy on the board\nafter you click the Candy Hammer.", new Vector3(0, dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));
        

        SetButton(true, false, false, -dlgBound + 2.3f, 4.0f); ;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 4
        }, 0, 5, "You can use Candy Hammer to smash it", new Vector3(0, -dlgBound, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));
        
        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same structure as tutorial_7. The view-only cell is (2,5), and the swap phase puts the hand
    /// on (0,5) sliding +X, with cells (1,3),(1,4),(1,5),(0,5) all tracked.
    /// </summary>
    IEnumerator tutorial_11()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, true, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        // 판 외부 빈칸(젤리 부서지는 부분)을 미션 오브젝트로 추가함
        Bounds bb = Scene.GetRenderBound(missionTarget);
        bb.Expand(new Vector3(0.5f, 0.5f, 0.5f));

        Camera ownCam = Scene.FindCameraForObject(missionTarget);
        bb.center = ownCam.transform.InverseTransformPoint(bb.center);
        bb.center += camPos;

        var mask = MakeMaskFor(bb, false);
        Scene.SendMessage<PlayOverlayHandler>("ShowMissionMask", null);

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 5
        }, 0, 5, "Find Golden Candy!\n The marshmallow hid the golden candy!", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        // 마스크 해제
        Scene.SendMessage<PlayOverlayHandler>("CloseMissionMask", null);

        GameObject.Destroy(mask.gameObject);

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 3, 
            1, 4,
            1, 5,
            0, 5
        }, 3, 2, "Match candies next to the ground \nto clear it", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same reward flow as tutorial_9, continuing into TutorialItemHammer.
    /// </summary>
    IEnumerator tutorial_12_A()
    {
        yield return StartCoroutine(TutorialEnter());

        RewardItem rewardInfo = new RewardItem();
        rewardInfo.Count = 4;
        rewardInfo.Title = "Free Booster";
        rewardInfo.Description = "Honeybee gives you\nfour hammers!";
        rewardInfo.Type = REWARD_ITEM_TYPE.HAMMER;
        rewardInfo.From = "tutorial";

        DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();

        Scene.QueuePopup("RewardPopup", rewardInfo,
            (close) =>
            {
                Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);
                StartCoroutine(TutorialItemHammer());
            });
    }

    /// <summary>
    /// Grants 4 honey_brush through Wallet, saves, unlocks the item and asks for item buttons to be
    /// rearranged. The 0.2 s pause separates that request from the name lookup of
    /// item_spreader_brush. Phase one forwards a touch to that button, and phase two asks for a tap
    /// on (0,2).
    /// </summary>
    IEnumerator tutorial_12_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, dlgBound - 2.7f, 4.0f);
        Phase firstPhase = null;
        msg.fontSize = 6;

        Wallet.Gain("honey_brush", 4, "tutorial");
        Wallet.Save();
        DataContainer<Data.Root>.Data.gameData.record.HoneyBrushUnlocked = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();
        Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

        yield return new WaitForSeconds(0.2f);

        firstPhase = MakePhase(new GameObject[] { GameObject.Find("item_spreader_brush") }, 0, true, "You can clean a horizontal line\nwith the Honey Brush!", new Vector3(0, dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        SetButton(false, false, false, dlgBound - 2.7f, 4.0f);
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 2,
        }, 0, 5, "Touch the line that you want to remove.", new Vector3(0, dlgBound, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same as tutorial_12_B, but the tap cell is (0,7) near the bottom of the board, so text and
    /// buttons move to dlgBound - 12.0 and dlgBound - 14.5, and skip stays visible.
    /// </summary>
    IEnumerator tutorial_12_C()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, dlgBound - 2.7f, 4);
        Phase firstPhase = null;
        msg.fontSize = 6;

        Wallet.Gain("honey_brush", 4, "tutorial");
        Wallet.Save();
        DataContainer<Data.Root>.Data.gameData.record.HoneyBrushUnlocked = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();
        Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

        yield return new WaitForSeconds(0.2f);

        firstPhase = MakePhase(new GameObject[] { GameObject.Find("item_spreader_brush") }, 0, true, "You can clean a horizontal\nline with the Honey Brush!\nClick the Honey Brush!", new Vector3(0, dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        SetButton(true, false, false, dlgBound - 14.5f, 4.0f);
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 7,
        }, 0, 5, "Touch the line that you want to remove.", new Vector3(0, dlgBound - 12.0f, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same as tutorial_12_B, with the tap cell (3,4).
    /// </summary>
    IEnumerator tutorial_13_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, dlgBound - 2.7f, 4.0f);
        Phase firstPhase = null;
        msg.fontSize = 6;

        Wallet.Gain("honey_brush", 4, "tutorial");
        Wallet.Save();
        DataContainer<Data.Root>.Data.gameData.record.HoneyBrushUnlocked = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();
        Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

        yield return new WaitForSeconds(0.2f);

        firstPhase = MakePhase(new GameObject[] { GameObject.Find("item_spreader_brush") }, 0, true, "You can clean a horizontal line\nwith the Honey Brush!", new Vector3(0, dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        SetButton(false, false, false, dlgBound - 2.7f, 4.0f);
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 4,
        }, 0, 5, "Touch the line that you want to remove.", new Vector3(0, dlgBound, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// View-only phase over 13 cells with done. The text Y is 0, which is not above zero, so the
    /// board slides in from below. The buttons use a fixed Y of -2.7 rather than dlgBound.
    /// </summary>
    IEnumerator tutorial_13_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -2.7f, 4.0f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 8,
            2, 8, 
            6, 8, 
            7, 8, 
            
            0, 1,
            1, 1,
            2, 1,
            3, 1,
            4, 1,
            5, 1,
            6, 1,
            7, 1,
            8, 1
        }, 0, 5, "Let's Fondue Time!\nBring the Marshmallow \nto the Choco Fondue!", new Vector3(0, 0.0f, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

        /// <summary>
        /// Same phase, cells and positions as tutorial_13_B.
        /// </summary>
        IEnumerator tutorial_14()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -2.7f, 4.0f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 8,
            2, 8, 
            6, 8, 
            7, 8, 
            
            0, 1,
            1, 1,
            2, 1,
            3, 1,
            4, 1,
            5, 1,
            6, 1,
            7, 1,
            8, 1
        }, 0, 5, "Let's Fondue Time!\nBring the Marshmallow \nto the Choco Fondue!", new Vector3(0, 0.0f, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));


        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Grants and unlocks 4 honey_stick like the brush tutorials. It then forwards a touch to
    /// item_spreader_stick and asks for a tap on (3,7), with text below centre.
    /// </summary>
    IEnumerator tutorial_15()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, dlgBound - 2.7f, 4.0f);
        Phase firstPhase = null;
        msg.fontSize = 6;

        Wallet.Gain("honey_stick", 4, "tutorial");
        Wallet.Save();
        DataContainer<Data.Root>.Data.gameData.record.HoneyStickUnlocked = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();
        Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

        yield return new WaitForSeconds(0.2f);
        
        firstPhase = MakePhase(new GameObject[] { GameObject.Find("item_spreader_stick") }, 0, true, "Touch the Honey Stick", new Vector3(0, dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        SetButton(false, false, false, -dlgBound + 2.3f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 7,
        }, 0, 5, "Touch the line that you\n want to remove.", new Vector3(0, -dlgBound, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Phase one shows bossMissionTarget, untargeted, with skip and next. Phase two highlights
    /// (2,4) to (5,4) with dir 0, so there is no hand; it is a touch phase with four cells, so
    /// touches do not end it and only a move or OnClickAny does.
    /// </summary>
    IEnumerator tutorial_16_C()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, true, false, -dlgBound + 2.5f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakePhase(new GameObject[] { bossMissionTarget }, 0, false, "If his health gauge drops below a certain point, He will be angry!", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        SetButton(false, false, true, -dlgBound + 2.2f, 4.7f);

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 4,
            3, 4,
            4, 4,
            5, 4
        }, 0, 0, "Look out!\nHe is starting to disturb!", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());

    }

    /// <summary>
    /// One swap phase: hand on (6,7) sliding +Y, trackers on (6,7) and (6,8), with skip shown.
    /// </summary>
    IEnumerator tutorial_17()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            6, 7,
            6, 8,
            5, 7,
            7, 7
        }, 0, 1, "You can collect Doughnut on the board! Match candies next to the Doughnut!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// One swap phase with done shown from the start: hand on (4,8) sliding -Y, trackers on (4,8)
    /// and (4,7).
    /// </summary>
    IEnumerator tutorial_17_C()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 7,
            3, 7,
            4, 8,
            4, 7,
            5, 7
        }, 2, 3, "You can collect Doughnut on the board! Match candies next to the Doughnut!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 2, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }


    /// <summary>
    /// Grants and unlocks 4 magic_wand, forwards a touch to item_magic_wand, then asks for a tap on
    /// (4,4), the last phase with no visible buttons.
    /// </summary>
    IEnumerator tutorial_19()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 2.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6.5f;

        Wallet.Gain("magic_wand", 4, "tutorial");
        Wallet.Save();
        DataContainer<Data.Root>.Data.gameData.record.MagicWandUnlocked = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();
        Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);
        
        yield return new WaitForSeconds(0.2f);

        firstPhase = MakePhase(new GameObject[] { GameObject.Find("item_magic_wand") }, 0, true, "The Magic Wand removes all the same colors\nNow Click the Magic Wand.", new Vector3(0, -dlgBound+0.5f, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        SetButton(false, false, false, -dlgBound + 2.3f, 4.7f);
        buttons.SetActive(true);

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 4,
        }, 0, 5, "Select a Candy that you want to remove.", new Vector3(0, -dlgBound + 0.5f, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// One swap phase: hand on (5,5) sliding -Y, trackers on (5,4) and (5,5), with done shown.
    /// </summary>
    IEnumerator tutorial_22()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            5, 4,
            3, 4,
            4, 4,
            5, 5

        }, 3, 3, "You can clean Cocoa on the board!\nMatch candies on the Cocoa!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Phase one: hand on (5,6) sliding -Y, trackers on (5,5) and (5,6), with skip. Phase two: hand
    /// on (4,3) sliding +Y, trackers on (4,4) and (4,3), with done.
    /// </summary>
    IEnumerator tutorial_23()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            5, 5,
            3, 5,
            4, 5,
            5, 6
        }, 3, 3, "Cocoa Marshmallow avoids Match!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 4, 
            4, 4, 
            5, 4, 
            4, 3
        }, 3, 1, "Attack with Special Lollipop!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 1, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Grants and unlocks 4 change_lollipop and forwards a touch to item_change_lollipop. It then
    /// asks for a tap on (3,8) with the text below centre, then a tap on (3,1) with text and
    /// buttons above centre.
    /// </summary>
    IEnumerator tutorial_26()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 2.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6;

        Wallet.Gain("change_lollipop", 4, "tutorial");
        Wallet.Save();
        DataContainer<Data.Root>.Data.gameData.record.ChangeLollipopUnlocked = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();
        Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

        yield return new WaitForSeconds(0.2f);

        firstPhase = MakePhase(new GameObject[] { GameObject.Find("item_change_lollipop") }, 0, true, "Jenny gave you the Lollipop Switcher!\nFirst, Touch here!", new Vector3(0, -dlgBound + 0.5f, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        SetButton(false, false, false, -dlgBound + 2.3f, 4.7f);
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 8,
        }, 0, 5, "Well done, Click the sweets", new Vector3(0, -dlgBound, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, false, dlgBound - 2.7f, 4.0f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 1,
        }, 0, 5, "Next, Choose the Candy that you want to switch.", new Vector3(0, dlgBound, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// One swap phase with all buttons hidden: hand on (6,6) sliding +Y, and all four cells tracked
    /// because no movableBlks is set.
    /// </summary>
    IEnumerator tutorial_27_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            5, 7,
            6, 7,

            6, 6,
            7, 7
        }, 2, 1, "Match the special candy first\nand see what happens!", new Vector3(0, -dlgBound - 1.5f, 0));

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }


    /// <summary>
    /// Grants and unlocks 4 mystic_powder, then runs a single targeted phase on item_mystic_powder;
    /// touching it clicks the button and ends the tutorial.
    /// </summary>
    IEnumerator tutorial_28()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 2.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6;

        Wallet.Gain("mystic_powder", 4, "tutorial");
        Wallet.Save();
        DataContainer<Data.Root>.Data.gameData.record.MysticPowderUnlocked = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();
        Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

        yield return new WaitForSeconds(0.2f);

        firstPhase = MakePhase(new GameObject[] { GameObject.Find("item_mystic_powder") }, 0, true, "Drag your finger on the 5 candies\nto collect them", new Vector3(0, -dlgBound + 0.5f, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// After a 1 s delay, one swap phase: hand on (4,5) sliding +Y, trackers on (4,5) and (4,6),
    /// with done.
    /// </summary>
    IEnumerator tutorial_32_1()
    {
        yield return new WaitForSeconds(1.0f); // For Start~!
        yield return StartCoroutine(TutorialEnter());
        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 5,
            3, 6,
            4, 6,
            5, 6
        }, 0, 1, "Watch out! \n Lazy Marsh can bother you", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 2 };
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// A single untargeted bossMissionTarget view with done; registered for stage 32, step 1.
    /// </summary>
    IEnumerator tutorial_32_2()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 1.8f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakePhase(new GameObject[] { bossMissionTarget }, 0, false, "If he gets angry,\n He will attack more often", new Vector3(0, -dlgBound, 0));
        yield return StartCoroutine(CoProcessPhase(firstPhase));


        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// View-only phase over 13 cells in rows y 5 and y 4, with done.
    /// </summary>
    IEnumerator tutorial_33()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6.5f;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 5,
            2, 5,
            3, 5,
            5, 5,
            6, 5,
            7, 5,
            
            1, 4,
            2, 4,
            3, 4,
            4, 4,
            5, 4,
            6, 4,
            7, 4
        }, 0, 5, "Make a match next to the Waffle to clear them.", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// One vertical swap: hand on (4,8) sliding -Y, with both cells tracked.
    /// </summary>
    IEnumerator tutorial_35()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6.5f;

        firstPhase = MakeExplicitBlockPhase(new int[]  
        {
            4, 8,
            4, 7 
        }, 0, 3, "Combine special lollipops.", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// After a 1.3 s delay, a view-only phase over a 12-cell path, with done.
    /// </summary>
    IEnumerator tutorial_48()
    {
        yield return new WaitForSeconds(1.3f); // For Start~!
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 8,
            1, 7,
            1, 6,
            2, 6,
            2, 5,
            3, 5,
            4, 5,
            5, 5,
            5, 6,
            6, 6,
            6, 7,
            6, 8
        }, 0, 5, "Watch Out! Big Marsh throws Waffle!", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Phase one is view-only over 20 cells grouped as 2x2 blocks. Phase two puts the hand on (6,7)
    /// sliding -Y, with trackers on (6,6) and (6,7).
    /// </summary>
    IEnumerator tutorial_49_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            // top left
            1, 1, 2, 1,
            1, 2, 2, 2,

            // top right
            1, 4, 2, 4,
            1, 5, 2, 5,

            // bottom-left
            4, 7, 5, 7,
            4, 8, 5, 8,

            // bottom-right
            7, 1, 8, 1,
            7, 2, 8, 2,
            7, 4, 8, 4, 
            7, 5, 8, 5,
        }, 0, 5, "In a few days, it is Jenny's mother's birthday.\nPlease help her gather the cake.", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 6,
            5, 6,
            6, 6,
            6, 7
        }, 3, 3, "Make 8 matches next to a cake to collect it.", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 2, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());

        yield break;
    }

    /// <summary>
    /// Text and buttons above centre. The hand sits on (4,0) sliding +X, with trackers on (4,0) and
    /// (5,0).
    /// </summary>
    IEnumerator tutorial_49_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, dlgBound - 2.7f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6.5f;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 0,
            5, 0,
            5, 1,
            5, 2
        }, 0, 2, "Match the small Marshmallow\nwith the same color of the candies!", new Vector3(0, dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Hand on (4,8) sliding +X, trackers on (4,8) and (5,8), with done.
    /// </summary>
    IEnumerator tutorial_65()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 8,
            5, 6,
            5, 7,
            5, 8
        }, 0, 2, "Candy in the Cage can't be moved.\nMake a match with \nthe candies in the cage", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// After a 1.3 s delay, a view-only 2x2 block at (3..4, 7..8), with done.
    /// </summary>
    IEnumerator tutorial_80()
    {
        yield return new WaitForSeconds(1.3f); // For Start~!
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 8,
            4, 8,
            3, 7,
            4, 7
        }, 0, 5, "Micolas Cage eats everything \non the board \n and spits out Cage!", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Hand on (4,7) sliding -X, trackers on (3,7) and (4,7), with done.
    /// </summary>
    IEnumerator tutorial_81()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 4,
            3, 5,
            3, 6,
            3, 7,
            4, 7
        }, 4, 4, "Make a match with same color next to\nGUM to remove it!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 3, 4 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Hand on (4,5) sliding +Y, trackers on (4,6) and (4,5), with done.
    /// </summary>
    IEnumerator tutorial_97_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 6,
            4, 6,
            5, 6,
            
            4, 5
        }, 3, 1, "Make 2 matches next to a Chocolate\nto crumble it and clear the way!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 1, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Hand on (5,5) sliding -X, trackers on (4,5) and (5,5), with done.
    /// </summary>
    IEnumerator tutorial_97_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 3,
            4, 4,
            4, 5,
            
            5, 5
        }, 3, 4, "Make a color match with the Move Bomb\nbefore Game Over!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 2, 3 };
        
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same cells, hand and positions as tutorial_49_B.
    /// </summary>
    IEnumerator tutorial_113_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, dlgBound - 2.7f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6.5f;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 0,
            5, 0,
            5, 1,
            5, 2
        }, 0, 2, "Match the small Marshmallow\nwith the same color of the candies!", new Vector3(0, dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// View-only single cell (4,0), with text and buttons above centre.
    /// </summary>
    IEnumerator tutorial_113_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, dlgBound - 2.7f, 4.0f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 0, 
        }, 0, 5, "Collect the Honey by matching next to\nit to stop it from growing!", new Vector3(0, dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// View-only phase over 17 cells: row y 4 from x 0 to 8 and row y 0 from x 0 to 7, with the
    /// text above centre.
    /// </summary>
    IEnumerator tutorial_129()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, dlgBound - 2.2f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 4,
            1, 4,
            2, 4,
            3, 4,
            4, 4,
            5, 4,
            6, 4,
            7, 4,
            8, 4,

            0, 0,
            1, 0,
            2, 0,
            3, 0,
            4, 0,
            5, 0,
            6, 0,
            7, 0
        }, 0, 5, "Every turn you make,\nThe Conveyor Belt will move!", new Vector3(0, dlgBound + 0.5f, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Phase one: hand on (6,4) sliding -X, trackers on (5,4) and (6,4), with skip. Phase two: hand
    /// on (3,4) sliding +X, trackers on (3,4) and (4,4), with done.
    /// </summary>
    IEnumerator tutorial_144()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            5, 4,
            5, 5,
            5, 6,

            6, 4
        }, 3, 4, "Dr.Mastrange must be attacked twice!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 4,
            4, 4,
            4, 5,
            4, 6,
        }, 0, 2, "Keep going! Match One More!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

        /// <summary>
        /// View-only 2x2 block at (1..2, 6..7) with font size 6 and done.
        /// </summary>
        IEnumerator tutorial_145()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 6,
            1, 7,
            2, 6,
            2, 7
        }, 0, 5, "The Color Changer will replace\nColor of the candies per each move.", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

        /// <summary>
        /// View-only phase over two 2x2 blocks at (2..3, 5..6) and (5..6, 5..6), with done.
        /// </summary>
        IEnumerator tutorial_166()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 5,
            2, 6,
            3, 5,
            3, 6,

            5, 5,
            5, 6,
            6, 5,
            6, 6
        }, 0, 5, "The Jenny's Plate rotates ingredients\nat 90 degrees per each move.", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

        /// <summary>
        /// No fontSize is set, so msg keeps the size left by the previous tutorial. The hand sits
        /// on (4,5) sliding +Y, with trackers on (4,6) and (4,5).
        /// </summary>
        IEnumerator tutorial_187_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 6,
            4, 6,
            5, 6,
            
            4, 5
        }, 3, 1, "Magic Candy changes color\nby itself on every turn!\nMatch the same color next to the Magic Candy!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 1, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

        /// <summary>
        /// Phase one: hand on (7,4) sliding +Y, trackers on (7,4) and (7,5). After a 2 s pause and
        /// a switch to font 7, phase two: hand on (1,7) sliding -Y, trackers on (1,6) and (1,7).
        /// </summary>
        IEnumerator tutorial_187_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6.5f;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            7, 4,
            7, 5,
            7, 6,
            7, 7
        }, 0, 1, "Place the same colored candy\n on the candy cutter.", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));


        yield return new WaitForSeconds(2.0f);

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

        msg.fontSize = 7f;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 4,
            1, 5,
            1, 6,
            1, 7
        }, 3, 3, "Try one more!\n it will turn into a good thing", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 2, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

        /// <summary>
        /// No fontSize is set. Buttons sit at a fixed Y of 2 and the text at Y 0, which slides in
        /// from below; cells (1,1) and (7,1) are view-only.
        /// </summary>
        IEnumerator tutorial_208()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, 2,4.7f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 1,
            7, 1
        }, 0, 5, "Candies on the Switch Funnel\nwill teleport between other funnels!", new Vector3(0, 0, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

        /// <summary>
        /// Hand on (2,5) sliding +Y, trackers on (2,5) and (2,6), with done shifted to X 4.8. No
        /// fontSize is set.
        /// </summary>
        IEnumerator tutorial_229_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.8f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 5,
            2, 6,
            2, 7,
            2, 8
        }, 0, 1, "Make a match next to it,\nand the Meringue cookie will turn into\na candy of the same color.", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same cells and hand as tutorial_97_A, with font size 7; registered for stage 229.
    /// </summary>
    IEnumerator tutorial_229_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 6,
            4, 6,
            5, 6,
            
            4, 5
        }, 3, 1, "Make 2 matches next to a Chocolate\nto crumble it and clear the way!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 1, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Text and buttons above centre, with done at X 1.5. The hand sits on (3,2) sliding -Y, with
    /// trackers on (3,1) and (3,2).
    /// </summary>
    IEnumerator tutorial_250_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, dlgBound - 2.5f, 1.5f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 1, 
            4, 1, 
            5, 1, 
            
            3, 2 
        }, 3, 3, "Match next to Muffin Cup!\nMuffin Cup will give you Special Lollipop\nto help you!", new Vector3(0, dlgBound + 0.5f, 0));
        firstPhase.movableBlks = new int[] { 0, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same two phases as tutorial_49_A: a 20-cell view, then the hand on (6,7) sliding -Y tracking
    /// (6,6) and (6,7).
    /// </summary>
    IEnumerator tutorial_250_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 1,
            2, 1,
            1, 2,
            2, 2,

            1, 4, 
            2, 4,
            1, 5,
            2, 5,

            4, 7, 
            5, 7,
            4, 8,
            5, 8,

            7, 1,
            8, 1,
            7, 2,
            8, 2,
            
            7, 4, 
            8, 4,
            7, 5,
            8, 5
        }, 0, 5, "In a few days, it is Jenny's mother's birthday.\nPlease help her gather the cake.", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 6,
            5, 6,
            6, 6,
            
            6, 7
        }, 3, 3, "Make 8 matches next to a cake to collect it.", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 2, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Hand on (3,6) sliding -Y, trackers on (3,5) and (3,6), with done.
    /// </summary>
    IEnumerator tutorial_271()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 5,
            4, 5,
            5, 5,
            
            3, 6
        }, 3, 3, "Match all colors next to the Candy Jar\nto clear the board", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Phase one is view-only over nine cells, with skip and next. Phase two puts the hand on (2,6)
    /// sliding -Y, with trackers on (2,5) and (2,6), and shows done.
    /// </summary>
    IEnumerator tutorial_313_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, true, false, -dlgBound + 2.5f, 4.8f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 3, 
            1, 4, 
            1, 5, 
            3, 6,
            4, 6, 
            5, 6,
            7, 3,
            7, 4,
            7, 5
            
        }, 0, 5, "Ribbons block game pieces\nfrom passing through\nand can be destroyed!", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, true, -dlgBound + 2.5f, 4.8f);

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 5, 
            1, 5, 
            2, 5, 
            3, 5, 
            
            2, 6
            
        }, 4, 3, "Matches can still be made through ribbons.\ngive it a try to see what I mean.", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 2, 4 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same cells, hand and text as tutorial_187_A, without setting fontSize.
    /// </summary>
    IEnumerator tutorial_313_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 6,
            4, 6,
            5, 6,
            
            4, 5
        }, 3, 1, "Magic Candy changes color\nby itself on every turn!\nMatch the same color next to the Magic Candy!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 1, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// View-only 2x2 block at (3..4, 2..3), with done at X 4.5.
    /// </summary>
    IEnumerator tutorial_355_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.0f, 4.5f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 2,
            4, 2,
            3, 3,
            4, 3
        }, 0, 5, "Make a match next to the\nCandy Tree enough times\nand it will pop!", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// View-only single cell (4,4), with text and buttons above centre and done at X 4.
    /// </summary>
    IEnumerator tutorial_439_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, dlgBound - 2.0f, 4.0f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 4
        }, 0, 5, "If theres no Honey on the board,\nthe Honey Jar will create more!", new Vector3(0, dlgBound + 0.5f, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same two phases, cells and pause as tutorial_187_B.
    /// </summary>
    IEnumerator tutorial_523_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 6.5f;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            7, 4,
            7, 5,
            7, 6,
            7, 7
        }, 0, 1, "Place the same colored candy\n on the candy cutter.", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));
        

        yield return new WaitForSeconds(2.0f);

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

        msg.fontSize = 7f;
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 4,
            1, 5,
            1, 6,
            1, 7
        }, 3, 3, "Try one more!\n it will turn into a good thing", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 2, 3 };
        
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same view-only phase and fixed positions as tutorial_208.
    /// </summary>
    IEnumerator tutorial_523_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, 2,4.7f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 1,
            7, 1
        }, 0, 5, "Candies on the Switch Funnel\nwill teleport between other funnels!", new Vector3(0, 0, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same cells and hand as tutorial_97_B.
    /// </summary>
    IEnumerator tutorial_544_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 3,
            4, 4,
            4, 5,
            
            5, 5
        }, 3, 4, "Make a color match with the Move Bomb\nbefore Game Over!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 2, 3 };
        
        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }
        /// <summary>
        /// Same cells, hand and X 4.8 button offset as tutorial_229_A.
        /// </summary>
        IEnumerator tutorial_544_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.3f, 4.8f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            2, 5,
            2, 6,
            2, 7,
            2, 8
        }, 0, 1, "Make a match next to it,\nand the Meringue cookie will turn into\na candy of the same color.", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 0, 1 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same view-only cell (4,0) and upper placement as tutorial_113_B.
    /// </summary>
    IEnumerator tutorial_565_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, dlgBound - 2.7f, 4.0f);
        Phase firstPhase = null;
        msg.fontSize = 7;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 0
        }, 0, 5, "Collect the Honey by matching next to\nit to stop it from growing!", new Vector3(0, dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same cells, hand and X 1.5 button offset as tutorial_250_A.
    /// </summary>
    IEnumerator tutorial_565_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, dlgBound - 2.5f, 1.5f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 1, 
            4, 1, 
            5, 1, 
            
            3, 2 
        }, 3, 3, "Match next to Muffin Cup!\nMuffin Cup will give you Special Lollipop\nto help you!", new Vector3(0, dlgBound + 0.5f, 0));
        firstPhase.movableBlks = new int[] { 0, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

        /// <summary>
        /// Same two phases as tutorial_313_A: a nine-cell view, then the hand on (2,6) tracking
        /// (2,5) and (2,6).
        /// </summary>
        IEnumerator tutorial_586_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, true, false, -dlgBound + 2.5f, 4.8f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 3, 
            1, 4, 
            1, 5, 
            3, 6,
            4, 6, 
            5, 6,
            7, 3,
            7, 4,
            7, 5
            
        }, 0, 5, "Ribbons block game pieces\nfrom passing through\nand can be destroyed!", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, true, -dlgBound + 2.5f, 4.8f);

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            0, 5, 
            1, 5, 
            2, 5, 
            3, 5, 
            
            2, 6
            
        }, 4, 3, "Matches can still be made through ribbons.\ngive it a try to see what I mean.", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 2, 4 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same view-only cell (4,4) as tutorial_439_B.
    /// </summary>
    IEnumerator tutorial_607_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, dlgBound-2f, 4);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            4, 4
        }, 0, 5, "If theres no Honey on the board,\nthe Honey Jar will create more!", new Vector3(0, dlgBound + 0.5f, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same view-only 2x2 block as tutorial_355_A.
    /// </summary>
    IEnumerator tutorial_607_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.0f, 4.5f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 2,
            4, 2,
            3, 3,
            4, 3
        }, 0, 5, "Make a match next to the\nCandy Tree enough times\nand it will pop!", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Phase one: hand on (4,4) sliding +Y, trackers on (4,5) and (4,4), with skip and next. Phase
    /// two is view-only over the 3x3 block x 3..5, y 3..5, with done at X 5.0.
    /// </summary>
    IEnumerator tutorial_649_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, true, false, -dlgBound + 2f, 4.5f);
        Phase firstPhase = null;
        

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 5,
            4, 5, 
            5, 5, 
            4, 4
        }, 3, 1, "The Honey Bread can be moved!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 1, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, true, -dlgBound + 2.5f, 5.0f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 5,
            4, 5, 
            5, 5, 
            3, 4,
            4, 4, 
            5, 4, 
            3, 3,
            4, 3, 
            5, 3
        }, 0, 5, "When the Honey Bread is\ncleared, it will leave behind\na spreader that will start\nspreading out.", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// View-only phase over row y 6, cells x 1..3 and 5..7, with done.
    /// </summary>
    IEnumerator tutorial_691_A()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.5f, 4.0f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 6, 
            2, 6, 
            3, 6, 

            5, 6, 
            6, 6, 
            7, 6
            
        }, 0, 5, "Lollipops that go through the\nglazer need an additional\nmatch to clear them!", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same two phases as tutorial_649_A.
    /// </summary>
    IEnumerator tutorial_691_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(true, true, false, -dlgBound + 2f, 4.5f);
        Phase firstPhase = null;
        

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 5,
            4, 5, 
            5, 5, 
            4, 4
        }, 3, 1, "The Honey Bread can be moved!", new Vector3(0, -dlgBound, 0));
        firstPhase.movableBlks = new int[] { 1, 3 };

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        SetButton(false, false, true, -dlgBound + 2.5f, 5.0f);
        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            3, 5,
            4, 5, 
            5, 5, 
            3, 4,
            4, 4, 
            5, 4, 
            3, 3,
            4, 3, 
            5, 3
        }, 0, 5, "When the Honey Bread is\ncleared, it will leave behind\na spreader that will start\nspreading out.", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }

    /// <summary>
    /// Same view-only row as tutorial_691_A.
    /// </summary>
    IEnumerator tutorial_712_B()
    {
        yield return StartCoroutine(TutorialEnter());

        SetButton(false, false, true, -dlgBound + 2.5f, 4.0f);
        Phase firstPhase = null;

        firstPhase = MakeExplicitBlockPhase(new int[]
        {
            1, 6, 
            2, 6, 
            3, 6, 

            5, 6, 
            6, 6, 
            7, 6
            
        }, 0, 5, "Lollipops that go through the\nglazer need an additional\nmatch to clear them!", new Vector3(0, -dlgBound, 0));
        firstPhase.isTouchOnTarget = false;

        yield return StartCoroutine(CoProcessPhase(firstPhase));

        yield return StartCoroutine(TutorialExit());
    }
    #endregion

    /// <summary>
    /// Returns the id of the first condition, in MakeConditionsC order, whose Check passes, or null
    /// when none does. Example: stage 32 with step 1 returns tutorial_32_2 until its key exists,
    /// then null. It records nothing; only Activate does.
    /// </summary>
    public static string GetAvailable(int stage, int step)
    {
        if (conditions == null)
            MakeConditionsC();

        foreach (var cond in conditions)
        {
            if (cond.Check(stage, step))
                return cond.id;
        }

        return null;
    }

    /// <summary>
    /// Finds the condition with this id, makes it currentCond, opens the overlay and marks the
    /// condition done; an unknown id does nothing. conditions must already have been built by
    /// GetAvailable.
    /// </summary>
    public static void Activate(string condId)
    {
        foreach (var cond in conditions)
        {
            if (cond.id == condId)
            {
                // Set before ShowOverlay so that OnEnterUIOveray finds the id to start.
                currentCond = cond;
                Scene.ShowOverlay("TutorialOverlay", null);
                // Marked done on activation, not on completion.
                cond.Done();
                break;
            }
        }
    }

    /// <summary>
    /// Closes the overlay only while an instance has entered it; otherwise it does nothing.
    /// </summary>
    public static void Deactivate()
    {
        if (instance != null)
            Scene.CloseOverlay("TutorialOverlay");
    }

    /// <summary>
    /// Returns null when this object is inactive or no condition is active, and the active id
    /// otherwise.
    /// </summary>
    public string GetActiveTutorialId()
    {
        if ( !gameObject.activeSelf ) {
            return null;
        }

        if ( currentCond == null ) {
            return null;
        }

        return currentCond.id;
    }

    #region Static Definitions

    /// <summary>
    /// Fills the list once, in order. GetAvailable takes the first match, and every predicate is an
    /// exact stage and step test, so the two stage 32 entries are told apart by step. Entries built
    /// with true are offered until their key is written; entries built with false rerun whenever
    /// their stage and step match.
    /// </summary>
    static void MakeConditionsC()
    {
        Debugger.Assert(conditions == null);

        conditions = new List<Condition>();

        // 첫 시작
        conditions.Add(new Condition("tutorial_1_B", (int stage, int step) => { return (stage == 1 && step == 0); }, false));

        // 초코폰듀 튜토리얼
        conditions.Add(new Condition("tutorial_2_B", (int stage, int step) => { return (stage == 2 && step == 0); }, false));

        // 꿀벌 튜토리얼
        conditions.Add(new Condition("tutorial_3_C", (int stage, int step) => { return (stage == 3 && step == 0); }, false));

        // L, T 튜토리얼
        conditions.Add(new Condition("tutorial_4", (int stage, int step) => { return (stage == 4 && step == 0); }, false));
        
        // Bee 튜토리얼 2차
        conditions.Add(new Condition("tutorial_5_B", (int stage, int step) => { return (stage == 5 && step == 0); }, false));

        // 보스 튜토리얼
        conditions.Add(new Condition("tutorial_6_C", (int stage, int step) => { return (stage == 6 && step == 0); }, false));

        // 젤리 튜토리얼
        conditions.Add(new Condition("tutorial_7", (int stage, int step) => { return (stage == 7 && step == 0); }, true));

        // Stage 9, once only: the reward popup flow that leads into TutorialItemHammer_C.
        conditions.Add(new Condition("tutorial_9_C", (int stage, int step) => { return (stage == 9 && step == 0); }, true));
        
        // Stage 12, once only: the Honey Brush walkthrough ending on cell (0,7).
        conditions.Add(new Condition("tutorial_12_C", (int stage, int step) => { return (stage == 12 && step == 0); }, true));
        
        // 스프레더 끼얹기 튜토리얼
        conditions.Add(new Condition("tutorial_13_B", (int stage, int step) => { return (stage == 13 && step == 0); }, false));
        
        // Stage 15, once only: the Honey Stick walkthrough.
        conditions.Add(new Condition("tutorial_15", (int stage, int step) => { return (stage == 15 && step == 0); }, true));

        //보스 격노 튜토리얼
         conditions.Add(new Condition("tutorial_16_C", (int stage, int step) => { return (stage == 16 && step == 1); }, false));
        // 도넛 사탕 튜토리얼
        conditions.Add(new Condition("tutorial_17_C", (int stage, int step) => { return (stage == 17 && step == 0); }, false));
        
        //마법봉 튜토리얼
        conditions.Add(new Condition("tutorial_19", (int stage, int step) => { return (stage == 19 && step == 0); }, true));
        
        // 코코아 튜토리얼
        conditions.Add(new Condition("tutorial_22", (int stage, int step) => { return (stage == 22 && step == 0); }, true));

        //스페셜 캔디 튜토리얼
         conditions.Add(new Condition("tutorial_23", (int stage, int step) => { return (stage == 23 && step == 0); }, true));
        // 체인지 롤리팝
        conditions.Add(new Condition("tutorial_26", (int stage, int step) => { return (stage == 26 && step == 0); }, true));
        
        // 특수사탕 튜토리얼
        conditions.Add(new Condition("tutorial_28", (int stage, int step) => { return (stage == 28 && step == 0); }, true));

        // 탐욕보스 튜토리얼
        conditions.Add(new Condition("tutorial_32_1", (int stage, int step) => { return (stage == 32 && step == 0); }, true));
        // Matches step 1 only, so it never competes with tutorial_32_1 for step 0.
        conditions.Add(new Condition("tutorial_32_2", (int stage, int step) => { return (stage == 32 && step == 1); }, true));

        // 왜플 보스 튜토리얼
        conditions.Add(new Condition("tutorial_33", (int stage, int step) => { return (stage == 33 && step == 0); }, true));

        //특수풍선 꽝 튜토리얼
        conditions.Add(new Condition("tutorial_35", (int stage, int step) => { return (stage == 35 && step == 0); }, false));

        // 와플바 튜토리얼
        conditions.Add(new Condition("tutorial_48", (int stage, int step) => { return (stage == 48 && step == 0); }, true));

        // 여러종류 수집 튜토리얼
        conditions.Add(new Condition("tutorial_49_B", (int stage, int step) => { return (stage == 49 && step == 0); }, true));
        
        // 케이지 튜토리얼
        conditions.Add(new Condition("tutorial_65", (int stage, int step) => { return (stage == 65 && step == 0); }, true));
        
        // 츄잉껌 튜토리얼
        conditions.Add(new Condition("tutorial_80", (int stage, int step) => { return (stage == 80 && step == 0); }, true));
        
        // 니콜라스 케이지 튜토리얼
        conditions.Add(new Condition("tutorial_81", (int stage, int step) => { return (stage == 81 && step == 0); }, true));
        
        // 체커 초콜렛 튜토리얼
        conditions.Add(new Condition("tutorial_97_B", (int stage, int step) => { return (stage == 97 && step == 0); }, true));
        
        // 시한폭탄 튜토리얼
        conditions.Add(new Condition("tutorial_113_B", (int stage, int step) => { return (stage == 113 && step == 0); }, true));
        
        // 컨베이어 벨트 튜토리얼
        conditions.Add(new Condition("tutorial_129", (int stage, int step) => { return (stage == 129 && step == 0); }, true));
        
        // 디테일 카운트 튜토리얼
        conditions.Add(new Condition("tutorial_144", (int stage, int step) => { return (stage == 144 && step == 0); }, true));
        
        // 컬러체인지 튜토리얼
        conditions.Add(new Condition("tutorial_145", (int stage, int step) => { return (stage == 145 && step == 0); }, true));
       
       
        //제니의 콜라보 접시 튜토리얼
        conditions.Add(new Condition("tutorial_166", (int stage, int step) => { return (stage == 166 && step == 0); }, true));
     
        //매직 캔디 튜토리얼
        conditions.Add(new Condition("tutorial_187_B", (int stage, int step) => { return (stage == 187 && step == 0); }, true));
       
        //스위치 퍼널 튜토리얼
        conditions.Add(new Condition("tutorial_229_B", (int stage, int step) => { return (stage == 229 && step == 0); }, true));
       
        //한층 어려움 푸딩초코 초콜릿
        conditions.Add(new Condition("tutorial_250_B", (int stage, int step) => { return (stage == 250 && step == 0); }, true));
        
        //머핀 컵 튜토리얼
        conditions.Add(new Condition("tutorial_271", (int stage, int step) => { return (stage == 271 && step == 0); }, true));
       
        // 사탕 분수 튜토리얼
        conditions.Add(new Condition("tutorial_313_B", (int stage, int step) => { return (stage == 313 && step == 0); }, false));

        // 사탕 나무 튜토리얼
        conditions.Add(new Condition("tutorial_439_B", (int stage, int step) => { return (stage == 439 && step == 0); }, false));

        // 사탕 수리 이치몬 튜토리얼
        conditions.Add(new Condition("tutorial_523_B", (int stage, int step) => { return (stage == 523 && step == 0); }, false));

        // 한층 어려움 디테일 카운트
        conditions.Add(new Condition("tutorial_544_B", (int stage, int step) => { return (stage == 544 && step == 0); }, false));
        
        // 한층 어려움 스위치 퍼널
        conditions.Add(new Condition("tutorial_565_B", (int stage, int step) => { return (stage == 565 && step == 0); }, false));

        // 한층 어려움 사탕 분수
        conditions.Add(new Condition("tutorial_586_B", (int stage, int step) => { return (stage == 586 && step == 0); }, false));

        // 한층 어려움 사탕 나무
        conditions.Add(new Condition("tutorial_607_B", (int stage, int step) => { return (stage == 607 && step == 0); }, false));
        
        // 한층 어려움 글레이져 글레이져
        conditions.Add(new Condition("tutorial_691_B", (int stage, int step) => { return (stage == 691 && step == 0); }, false));
        
        // 한층 어려움 쿠키를 맛있게 굽는 법
        conditions.Add(new Condition("tutorial_712_B", (int stage, int step) => { return (stage == 712 && step == 0); }, false));
    }

    #endregion
}
