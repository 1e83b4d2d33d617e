/*
 * Each instance is one square of a 9-column editor grid: it stores what is placed on that square
 * in plain fields and shows it through a stack of child Images and Text labels. Painting goes from
 * LEHelper.CurrentItem into the cell: OnPointerEnter with the left button held calls UpdateCell,
 * which hands the item to one Update* method per item type. Erasing goes through Remove while the
 * right button is held, and the mouse wheel changes small per-cell counters. Loading goes the
 * other way: the fields are assigned first, then UpdateForLoadedLevelData rebuilds every image
 * from LevelEditorSceneHandler lookup tables and the JSON strings. Multi-square objects are
 * written by an anchor cell into its neighbours through LEHelper.Cells, using row-major indices
 * where +1 is the next column and +9 the next row. UpdateImageActive is run after most changes so
 * that each layer's GameObject is active exactly when its sprite is set.
 */
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;

/// <summary>
/// The Image and Text fields below are dereferenced throughout without null checks, so every one of
/// them must be assigned before any method here runs.
/// </summary>
public class LECell : MonoBehaviour
{
    /// <summary>
    /// Square background. ResetAllImages gives it a colour by Index parity, and
    /// UpdateForLoadedLevelData hides it for panel indices 1, 2 and 3.
    /// </summary>
    public Image defaultImg;
    public Image shadeImg;
    public Image conveyorImg;
    public Image portalImg;
    public Image dropDirectionImg;
    /// <summary>
    /// A panel is drawn on backPanelImg or frontPanelImg depending on its Location: 0 selects the
    /// front image and any other value selects the back image.
    /// </summary>
    public Image backPanelImg;
    public Image frontPanelImg;
    /// <summary>
    /// Visible only when the piece is not the gold piece, the panel allows pieces and startPiece is
    /// true (see UpdateImageActive).
    /// </summary>
    public Image pieceImg;
    public Image puzzleImg;
    public Image bossAngryBlockerImg;
    public Image bossStartBlockerImg;

    /// <summary>
    /// Each label below is shown only while its matching property is above zero. Its property
    /// setter refreshes the text.
    /// </summary>
    public Text fallbackTimeLabel;
    public Text portalIndexLabel;
    public Text conveyorPortalIndexLabel;
    public Text switchPanelIndexLabel;
    public Text glassPanelConditionIndexLabel;
    public Image sinkerGoalImg;
    public Image climberSpawnImg;
    public Image selectionImg;
    /// <summary>
    /// Takes the place of pieceImg for the HIDDEN_BLOCK piece. UpdatePiece and the reset methods
    /// clear it.
    /// </summary>
    public Image goldImg;

    /// <summary>
    /// ResetPanel, RemovePanel and ResetAllData write -1 here. The panel variant is picked with
    /// Max(0, pStrength - 1), so -1, 0 and 1 all select variant 0 and a strength of 3 selects
    /// variant 2.
    /// </summary>
    public int pStrength = - 1; // 0이 아닌 -1로 해야함!
    /// <summary>
    /// -1 means no shade. Any other value indexes leScene.shade.variantImages when a level is
    /// loaded.
    /// </summary>
    public int backlayers = - 1;
    /// <summary>
    /// Indexes leScene.panels. RemovePanel sets it to 0 and ResetPanel sets it to 1 by default.
    /// Most panel behaviour in this class is chosen by comparing it with literal numbers.
    /// </summary>
    public int panelIndex = 0;
    /// <summary>
    /// Indexes leScene.pieces through GetPieceIndex. IsTimeBomb and IsGoldPiece also read it.
    /// </summary>
    public int pieceIndex = 0;
    /// <summary>
    /// Indexes leScene.dropDirectionRoot.variantImages when a level is loaded. UpdateDropDirection
    /// also turns the image by (dropDirection - 1) * 90 degrees.
    /// </summary>
    public int dropDirection = 0;
    /// <summary>
    /// Picks a colour variant for pieces and for the icing, cookie-cutter and jam-jar panels. The
    /// jam jar reads colorIndex - 1, so colour 1 maps to variant 0.
    /// </summary>
    public int colorIndex = 0;
    /// <summary>
    /// The three strings below hold JsonFx-serialised info objects. An empty string means the layer
    /// has no extra data.
    /// </summary>
    public string panelInfo = string.Empty;
    public string conveyorInfo = string.Empty;
    public string puzzleInfo = string.Empty;
    /// <summary>
    /// RemovePiece sets this to false when Shift is held. While it is false the piece image stays
    /// hidden even though pieceIndex is kept.
    /// </summary>
    public bool startPiece = true;
    /// <summary>
    /// UpdateETC sets this for item index 0 and the next flag for item index 1. RemoveETC clears
    /// both.
    /// </summary>
    public bool hasTreaserGoal = false;
    public bool hasPenguinSpawn = false;
    /// <summary>
    /// 0 means no portal. Type 1 is drawn unrotated and 20 units down. Any other type is turned 180
    /// degrees and drawn 20 units up, with its sprite taken from leScene.portal[portalType - 1].
    /// </summary>
    public int portalType = 0;
    /// <summary>
    /// UpdateBossBlocker sets the start flag for BossBlocker 1 and the angry flag for BossBlocker
    /// 2.
    /// </summary>
    public bool isBossStartBlocker = false;
    public bool isBossAngryBlocker = false;

    /// <summary>
    /// Set only by Init. It is this square's row-major position in the 9-wide grid and matches its
    /// slot in LEHelper.Cells.
    /// </summary>
    public int Index { get; private set; }
    /// <summary>
    /// Column is Index % 9 and row is Index / 9. For example, Index 22 gives (4, 2).
    /// </summary>
    public Point PT { get; private set; }
    public int X { get { return PT.X; } }
    public int Y { get { return PT.Y; } }

    /// <summary>
    /// Set by OnPointerEnter and cleared by OnPointerExit. All three trackers called from Update do
    /// nothing while it is false.
    /// </summary>
    private bool isMouseOver = false;

    /// <summary>
    /// Filled lazily from LevelEditorSceneHandler.Instance, but only in UpdateForLoadedLevelData
    /// and the GlassPanelConditionIndex setter. Other methods read the singleton directly.
    /// DrawCreatorPieceGlass relies on the setter having filled this first.
    /// </summary>
    private LevelEditorSceneHandler leScene;

    private int portalIndex;

    /// <summary>
    /// Setting a value of 0 or below hides the label and empties its text. The getter returns the
    /// stored value unchanged.
    /// </summary>
    public int PortalIndex
    {
        get { return portalIndex; }
        set
        {
            portalIndex = value;
            portalIndexLabel.gameObject.SetActive(portalIndex > 0);
            portalIndexLabel.text = portalIndex > 0 ? portalIndex.ToString() : string.Empty;
        }
    }

    private int fallbackTime;

    /// <summary>
    /// Only the wheel and ChangeFallbackTime raise it, and only while the piece is a time bomb. The
    /// reset and remove methods set it to 0 unless the piece is still a time bomb.
    /// </summary>
    public int FallbackTime
    {
        get { return fallbackTime; }
        set
        {
            fallbackTime = value;
            fallbackTimeLabel.gameObject.SetActive(fallbackTime > 0);
            fallbackTimeLabel.text = fallbackTime > 0 ? fallbackTime.ToString() : string.Empty;
        }
    }

    private int conveyorPortalIndex;

    /// <summary>
    /// Written by DrawConveyor from the stored conveyor info and by the Ctrl+wheel branch in
    /// TrackingConveyorDrawing. TrackingConveyorDrawing copies it back into the info before
    /// redrawing.
    /// </summary>
    public int ConveyorPortalIndex
    {
        get { return conveyorPortalIndex; }
        set
        {
            conveyorPortalIndex = value;
            conveyorPortalIndexLabel.gameObject.SetActive(conveyorPortalIndex > 0);
            conveyorPortalIndexLabel.text = conveyorPortalIndex > 0 ? conveyorPortalIndex.ToString() : string.Empty;
        }
    }

    private int switchPanelGroupIndex;

    /// <summary>
    /// Has no label. It is copied from the placed item in UpdatePanel or from loaded info, then
    /// serialised by TrackingSwitchPanel together with SwitchPanelIndex.
    /// </summary>
    public int SwitchPanelGroupIndex
    {
        get { return switchPanelGroupIndex; }
        set
        {
            switchPanelGroupIndex = value;
        }
    }

    private int switchPanelIndex;

    /// <summary>
    /// The wheel with Alt+S changes this on switch panels, and TrackingSwitchPanel then rewrites
    /// panelInfo.
    /// </summary>
    public int SwitchPanelIndex
    {
        get { return switchPanelIndex; }
        set
        {
            switchPanelIndex = value;
            switchPanelIndexLabel.gameObject.SetActive(switchPanelIndex > 0);
            switchPanelIndexLabel.text = switchPanelIndex > 0 ? switchPanelIndex.ToString() : string.Empty;
        }
    }

    private int glassPanelConditionIndex;

    /// <summary>
    /// The setter has side effects. It clamps the value, updates the label and then calls
    /// DrawCreatorPieceGlass, which rewrites panelInfo on a glass panel and clears panelInfo on any
    /// other panel.
    /// </summary>
    public int GlassPanelConditionIndex
    {
        get { return glassPanelConditionIndex; }
        set
        {
            if (leScene == null)
                leScene = LevelEditorSceneHandler.Instance;
            
            // Min runs before Max, so Max wins. With 4 probability entries, a value of 7 becomes 3
            // and -2 becomes 0. With no entries, Min gives -1 and Max turns that into 0.
            glassPanelConditionIndex = Mathf.Min(value,
                leScene.winningConditions.Preset.regenPieceConvertProbability.Length - 1);
            glassPanelConditionIndex = Mathf.Max(0, glassPanelConditionIndex);
            glassPanelConditionIndexLabel.gameObject.SetActive(glassPanelConditionIndex > 0);
            glassPanelConditionIndexLabel.text = glassPanelConditionIndex > 0 ? glassPanelConditionIndex.ToString() : string.Empty;

            DrawCreatorPieceGlass();
        }
    }

    /// <summary>
    /// All three trackers run every frame for every cell. Each one returns early unless the pointer
    /// is over this cell.
    /// </summary>
    void Update()
    {
        TrackingMouseWheel();
        TrackingConveyorDrawing();
        TrackingEraser();
    }

    /// <summary>
    /// Hover is recorded even when no button is down. Painting happens only while the left button
    /// is held, so dragging across the grid paints every square entered.
    /// </summary>
    public void OnPointerEnter()
    {
        isMouseOver = true;
        
        if (!Input.GetKey (KeyCode.Mouse0))
            return;
        
        // UpdateCell does its own null check on CurrentItem, so it runs before the check below.
        UpdateCell();
        
        if (LEHelper.CurrentItem == null)
            return;

        string debug = LEHelper.CurrentItem.type.ToString();
        
        Debug.Log("OnPointerEnter : 타입 :: " + debug + " / 인덱스 :: " + LEHelper.CurrentItem.index);
        
        // The cell is appended each time the pointer enters it with the button held, so crossing
        // the same square twice adds it twice.
        if (LEHelper.CurrentItem.Type == (int)LEItem.TYPE.CONVEYOR)
        {
            LEHelper.conveyorList.Add(this);
        }
    }

    public void OnPointerExit()
    {
        isMouseOver = false;
    }

    /// <summary>
    /// Returns its argument unchanged. Most piece-table lookups go through it, so it is where a
    /// stored piece index becomes a leScene.pieces slot.
    /// </summary>
    public int GetPieceIndex (int pieceIndex)
    {
        return pieceIndex;
    }

    /// <summary>
    /// Maps SINKER_1 to SINKER_5 onto variant indices 0 to 4. Any other piece returns -1.
    /// </summary>
    public int GetTreasureIndex (int pieceIndex)
    {
        int treasureIndex = -1;
        
        switch (pieceIndex)
        {
            case (int)PIECES.SINKER_1 :
                treasureIndex = 0;
                break;

            case (int)PIECES.SINKER_2 :
                treasureIndex = 1;
                break;

            case (int)PIECES.SINKER_3 :
                treasureIndex = 2;
                break;

            case (int)PIECES.SINKER_4 :
                treasureIndex = 3;
                break;

            case (int)PIECES.SINKER_5 :
                treasureIndex = 4;
                break;
        }

        return treasureIndex;
    }

    /// <summary>
    /// Maps five blocker pieces onto variant indices 0 to 4, in the order DEFAULT_BLOCKER,
    /// MULTI_BLOCKER_1, MULTI_BLOCKER_2, INCREASER_HOLDER, CHANGER_TO_NORMALBLOCK. Any other piece
    /// returns -1.
    /// </summary>
    public int GetBlockerIndex (int pieceIndex)
    {
        int blockerIndex = -1;

        switch (pieceIndex)
        {
            case (int)PIECES.DEFAULT_BLOCKER :
                blockerIndex = 0;
                break;

            case (int)PIECES.MULTI_BLOCKER_1 :
                blockerIndex = 1;
                break;

            case (int)PIECES.MULTI_BLOCKER_2 :
                blockerIndex = 2;
                break;

            case (int)PIECES.INCREASER_HOLDER :
                blockerIndex = 3;
                break;

            case (int)PIECES.CHANGER_TO_NORMALBLOCK :
                blockerIndex = 4;
                break;
        }

        return blockerIndex;
    }

    private bool IsGoldPiece (int pieceIndex)
    {
        return pieceIndex == (int)PIECES.HIDDEN_BLOCK;    
    }

    /// <summary>
    /// Rebuilds every image from the fields after they have been assigned, for example from loaded
    /// level data. It works in order: piece, panel background, panel info override, conveyor,
    /// shade, portal, goal flags, drop direction, puzzle, boss blockers, and finally visibility.
    /// The panel target image chosen early is reused by the panelInfo switch later on.
    /// </summary>
    public void UpdateForLoadedLevelData()
    {
        if (leScene == null)
        {
            leScene = LevelEditorSceneHandler.Instance;
        }
        
        // Only the sprites are cleared here. The piece colour and rotation are left as they were,
        // and UpdateImageActive hides the image at the end.
        bool noPieceShown = !CanPlacePiece() || !startPiece;
        
        if (noPieceShown)
        {
            pieceImg.sprite = null;
            goldImg.sprite = null;
        }
        else
        {
            int treasureIndex = GetTreasureIndex(pieceIndex);
            
            // A sinker's treasure index wins over the blocker table and is used as a variant
            // index. For example, SINKER_3 gives 2 and draws variantImages[2] of that piece.
            int blockerIndex = treasureIndex > -1 ? treasureIndex : GetBlockerIndex (pieceIndex);
            
            // The gold piece is drawn in goldImg from variant 0, and pieceImg is left empty.
            if (IsGoldPiece(pieceIndex))
            {
                pieceImg.sprite = null;
                goldImg.sprite = leScene.pieces[GetPieceIndex(pieceIndex)].variantImages[0].sprite;
            }
            else if (blockerIndex > -1)
            {
                pieceImg.sprite = leScene.pieces[GetPieceIndex(pieceIndex)].variantImages[blockerIndex].sprite;
                pieceImg.color = leScene.pieces[GetPieceIndex(pieceIndex)].variantImages[blockerIndex].color;
                pieceImg.transform.rotation = leScene.pieces[GetPieceIndex(pieceIndex)].variantImages[blockerIndex].transform.rotation;
            }
            else if (leScene.pieces[GetPieceIndex(pieceIndex)].variantImages.Length > 0 && colorIndex > -1)
            {
                pieceImg.sprite = leScene.pieces[GetPieceIndex(pieceIndex)].variantImages[colorIndex].sprite;
                pieceImg.color = leScene.pieces[GetPieceIndex(pieceIndex)].variantImages[colorIndex].color;
                pieceImg.transform.rotation = leScene.pieces[GetPieceIndex(pieceIndex)].variantImages[colorIndex].transform.rotation;
            }
            else
            {
                pieceImg.sprite = leScene.pieces[GetPieceIndex(pieceIndex)].icon.sprite;
                pieceImg.color = leScene.pieces[GetPieceIndex(pieceIndex)].icon.color;
                pieceImg.transform.rotation = leScene.pieces[GetPieceIndex(pieceIndex)].icon.transform.rotation;
            }
        }

        defaultImg.gameObject.SetActive(panelIndex != 1 && 
                                        panelIndex != 3 && 
                                        panelIndex != 2);
        
        // Chosen before the branches below. The panelInfo switch further down overwrites this same
        // image.
        Image panelTargetImg = leScene.panels[panelIndex].Location == 0
            ? frontPanelImg
            : backPanelImg;

        // Panels 0, 1 and 2 take the else branch. Panel 3 is handled here through
        // GetCreatorPanelIndex, which maps it to variant 6.
        if (panelIndex != 0 && panelIndex != 1 && panelIndex != 2)
        {
            if (leScene.panels[panelIndex].variantImages.Length > 0)
            {
                // Creator panels take priority over the cake, icing, pie, jam and burst-cake
                // checks. For example, panel 14 maps to variant 2 and panel 32 maps to variant 8.
                int creatorPanelIndex = GetCreatorPanelIndex();

                if (creatorPanelIndex > -1)
                {
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[creatorPanelIndex].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[creatorPanelIndex].color;
                }
                else if (IsCakePanel())
                {
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[panelIndex - 18].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[panelIndex - 18].color;
                }
                else if (IsColorIcing() || IsCookieCutter())
                {
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[colorIndex].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[colorIndex].color;
                }
                else if (IsColorPie())
                {
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[panelIndex - 28].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[panelIndex - 28].color;
                }
                else if (IsJamJar())
                {
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[colorIndex - 1].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[colorIndex - 1].color;
                }
                else if (IsBurstCakePanel())
                {
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[panelIndex - 22].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[panelIndex - 22].color;
                }
                else
                {
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[Mathf.Max(0, pStrength - 1)].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[Mathf.Max(0, pStrength - 1)].color;
                }
            }
            else
            {
                panelTargetImg.sprite = leScene.panels[panelIndex].icon.sprite;
                panelTargetImg.color = leScene.panels[panelIndex].icon.color;
            }
        }
        else
        {
            // Panel 2 is the only one of these three that draws anything, using back variant 1.
            // Panels 0 and 1 leave both panel images empty.
            frontPanelImg.sprite = null;

            if (panelIndex == 2)
            {
                backPanelImg.sprite = leScene.panels[panelIndex].variantImages[1].sprite;
                backPanelImg.color = leScene.panels[panelIndex].variantImages[1].color;
            }
            else
            {
                backPanelImg.sprite = null;
            }
        }

        // For the panels listed below, the stored info replaces the sprite picked above. Info on
        // any other panel is dropped.
        bool hasPanelInfo = !string.IsNullOrEmpty(panelInfo);

        if (hasPanelInfo)
        {
            switch (panelIndex)
            {
                case 11 :
                    BossPanel.Info caveBossInfo = JsonReader.Deserialize<BossPanel.Info>(panelInfo);
                    // MakeWholeCave writes info indices 0 to 5, and % 4 wraps 4 and 5 onto
                    // variants 0 and 1. For example, index 5 draws variant 1.
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[caveBossInfo.Index % 4].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[caveBossInfo.Index % 4].color;
                    break;

                case 30 :
                    LavaCakePlatePanel.Info lavaCakePlateInfo = JsonReader.Deserialize<LavaCakePlatePanel.Info>(panelInfo);
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[lavaCakePlateInfo.Index].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[lavaCakePlateInfo.Index].color;
                    break;

                case 31 :
                    SwitchPanel.Info switchPanelInfo = JsonReader.Deserialize<SwitchPanel.Info>(panelInfo);
                    // Group indices start at 1, so group 1 uses variant 0. The assignments below
                    // also refresh the switch label.
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[switchPanelInfo.GroupIndex - 1].sprite;
                    SwitchPanelGroupIndex = switchPanelInfo.GroupIndex;
                    SwitchPanelIndex = switchPanelInfo.Index;
                    break;

                case 32 :
                    CreatorPieceGlassPanel.Info creatorPieceGlassInfo = JsonReader.Deserialize<CreatorPieceGlassPanel.Info>(panelInfo);
                    int[] probInfo = creatorPieceGlassInfo.PieceInfo;
                    // Finds the preset entry matching the stored probabilities. The setter then
                    // clamps it, shows the label, rewrites panelInfo and repaints the conditions
                    // view.
                    GlassPanelConditionIndex = leScene.winningConditions.GetRegenPieceConvertProbabilityIdx(probInfo);
                    break;

                case 33 :
                    PancakeFountainPlatePanel.Info pancakeFountainInfo = JsonReader.Deserialize<PancakeFountainPlatePanel.Info>(panelInfo);
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[pancakeFountainInfo.Index].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[pancakeFountainInfo.Index].color;
                    break;

                case 40 :
                case 41 :
                case 42 :
                case 44 :
                case 45 :
                    BossPanel.Info bossPanelInfo = JsonReader.Deserialize<BossPanel.Info>(panelInfo);
                    // Boss panels pick their variant from the panel index itself. For example,
                    // panel 44 draws variant 4.
                    panelTargetImg.sprite = leScene.panels[panelIndex].variantImages[panelIndex - 40].sprite;
                    panelTargetImg.color = leScene.panels[panelIndex].variantImages[panelIndex - 40].color;
                    break;

                default :
                    // Info stored on a panel that does not use it is discarded here, so it will
                    // not be written back later.
                    panelInfo = string.Empty;
                    break;
            }
        }

        bool hasConveyorInfo = !string.IsNullOrEmpty(conveyorInfo);

        if (hasConveyorInfo)
        {
            // DrawConveyor re-serialises the info and restores ConveyorPortalIndex, its sprite,
            // transform and portal marker.
            ConveyorControl.Info convInfo = JsonReader.Deserialize<ConveyorControl.Info>(conveyorInfo);
            DrawConveyor(convInfo);
        }

        if (backlayers != -1)
        {
            shadeImg.sprite = leScene.shade.variantImages[backlayers].sprite;
        }
        else
        {
            shadeImg.sprite = null;
        }

        if (portalType > 0)
        {
            RectTransform rect = portalImg.GetComponent<RectTransform>();

            // Uses the same placement as UpdatePortal, so loaded and hand-placed portals look the
            // same.
            if (portalType == 1)
            {
                rect.rotation = Quaternion.identity;
                rect.localPosition = Vector3.down * 20.0f;
            }
            else
            {
                rect.rotation = Quaternion.Euler (0.0f, 0.0f, 180.0f);
                rect.localPosition = Vector3.up * 20.0f;
            }

            portalImg.sprite = leScene.portal[portalType - 1].icon.sprite;
        }
        else
        {
            portalImg.sprite = null;
        }

        sinkerGoalImg.gameObject.SetActive(hasTreaserGoal);
        climberSpawnImg.gameObject.SetActive(hasPenguinSpawn);

        // The rotation here is copied from the template's transform, while UpdateDropDirection
        // computes it from the value. The two ways must stay consistent.
        dropDirectionImg.sprite = leScene.dropDirectionRoot.variantImages[dropDirection].sprite;
        dropDirectionImg.color = leScene.dropDirectionRoot.variantImages[dropDirection].color;
        dropDirectionImg.transform.rotation = leScene.dropDirectionRoot.variantImages[dropDirection].transform.rotation;

        bool hasPuzzleInfo = !string.IsNullOrEmpty(puzzleInfo);

        if (hasPuzzleInfo)
        {
            PuzzleControl.Info pzlInfo = JsonReader.Deserialize<PuzzleControl.Info>(puzzleInfo);
            // DrawPuzzle goes through UpdatePuzzle, which also paints the neighbouring squares
            // covered by the puzzle shape.
            DrawPuzzle(pzlInfo);
        }

        // Blocker sprites are only set here when their flag is true. Clearing them is left to
        // RemoveBossBlocker.
        if (isBossStartBlocker)
        {
            bossStartBlockerImg.sprite = leScene.bossBlockerRoot[0].icon.sprite;
            bossStartBlockerImg.transform.rotation = leScene.bossBlockerRoot[0].transform.rotation;
        }

        if (isBossAngryBlocker)
        {
            bossAngryBlockerImg.sprite = leScene.bossBlockerRoot[1].icon.sprite;
            bossAngryBlockerImg.transform.rotation = leScene.bossBlockerRoot[1].transform.rotation;
        }

        // Syncs each layer's active state with whether it now has a sprite.
        UpdateImageActive();
    }

    public void ActiveSelection(bool active)
    {
        selectionImg.gameObject.SetActive(active);
    }

    /// <summary>
    /// Treats the children of the "ConveyorPortal" child as one marker per direction, in transform
    /// order. It enables only the child at the given position, so index 2 turns on the third child.
    /// A negative index, or one past the last child, leaves them all hidden.
    /// </summary>
    void ActiveConveyorPortal(int index)
    {
        if (index < 0)
        {
            foreach (Transform tf in transform.Find("ConveyorPortal"))
            {
                tf.gameObject.SetActive(false);
            }

            return;
        }

        var num = 0;

        foreach (Transform tf in transform.Find("ConveyorPortal"))
        {
            tf.gameObject.SetActive(num == index);
            num++;
        }
    }

    #region -
    
    // 멤버 아이템 정보에 대한 변경
    public void UpdateCell()
    {
        // With no tool selected, dragging over a cell changes nothing.
        if (LEHelper.CurrentItem == null)
            return;

        switch ((LEItem.TYPE)LEHelper.CurrentItem.Type)
        {
            case LEItem.TYPE.PIECE:
                // Item index 34 placed on panel 38 goes to the gold path. On any other panel the
                // same item goes through UpdatePiece.
                if (LEHelper.CurrentItem.Index == 34 && panelIndex == 38)
                {
                    UpdateGold(LEHelper.CurrentItem);
                }
                else
                {
                    UpdatePiece(LEHelper.CurrentItem);
                }
                break;
            case LEItem.TYPE.PANEL:
                UpdatePanel(LEHelper.CurrentItem);
                break;
            case LEItem.TYPE.CONVEYOR:
                UpdateConveyor(LEHelper.CurrentItem);
                break;
            case LEItem.TYPE.SHADE:
                UpdateShade(LEHelper.CurrentItem);
                break;
            case LEItem.TYPE.ETC:
                UpdateETC(LEHelper.CurrentItem);
                break;
            case LEItem.TYPE.PORTAL:
                UpdatePortal(LEHelper.CurrentItem);
                break;
            case LEItem.TYPE.DROP_DIRECTION:
                UpdateDropDirection(LEHelper.CurrentItem);
                break;
            case LEItem.TYPE.PUZZLE:
                UpdatePuzzle(LEHelper.CurrentItem);
                break;
            case LEItem.TYPE.BOSS_BLOCKER:
                UpdateBossBlocker(LEHelper.CurrentItem);
                break;
        }
    }

    /// <summary>
    /// Must run before the rest of the class is used, because PT and the checkerboard colour both
    /// depend on Index.
    /// </summary>
    public void Init(int index)
    {
        Index = index;
        // For example, index 22 gives PT (4, 2) and index 80 gives (8, 8), the last square of a 9
        // by 9 grid.
        PT = new Point(index % 9, index / 9);

        ResetAllImages();
    }

    /// <summary>
    /// Unlike UpdatePiece, this skips the CanPlacePiece check and leaves colorIndex and pStrength
    /// unchanged.
    /// </summary>
    private void UpdateGold(LEItem item)
    {
        startPiece = true;
        pieceIndex = item.Index;
        pieceImg.sprite = null;
        goldImg.sprite = item.Icon.sprite;
        UpdateImageActive();
    }

    private void UpdatePiece(LEItem item)
    {
        // Pieces cannot be placed on panels outside the CanPlacePiece list. The click is ignored
        // there.
        if (!CanPlacePiece())
            return;
        
        startPiece = true;

        // pStrength is shared by the panel and the piece. On panel 5 the panel keeps its strength,
        // and the piece's strength is not stored.
        if (panelIndex != 5)
            pStrength = item.Strength;

        pieceIndex = item.Index;
        colorIndex = item.Color;
        goldImg.sprite = null;
        pieceImg.sprite = item.Icon.sprite;
        pieceImg.transform.rotation = item.Icon.transform.rotation;
        pieceImg.color = item.Icon.color;
        UpdateImageActive();
    }

    /// <summary>
    /// Clears the back image, panelInfo and colorIndex before the switch. Each case therefore
    /// starts from a clean panel layer, and only cases 35, 55 and 26 set a colour again.
    /// </summary>
    private void UpdatePanel(LEItem item)
    {
        backPanelImg.transform.rotation = Quaternion.identity;
        backPanelImg.transform.localScale = Vector3.one;

        backPanelImg.sprite = null;
        panelInfo = string.Empty;
        colorIndex = 0;

        // A time bomb keeps its countdown when the panel under it changes.
        if (!IsTimeBomb())
            FallbackTime = 0;
        
        // The item's Location decides which panel image the default case and the coloured cases
        // draw into.
        Image targeImg = item.Location == 0 ? frontPanelImg : backPanelImg;

        switch (item.Index)
        {
            // Restores the plain square and redraws the current piece with colour 0, which was
            // just written above.
            case 0:
                startPiece = true;
                panelIndex = item.Index;
                pStrength = item.Strength;
                defaultImg.gameObject.SetActive(true);
                pieceImg.sprite = LevelEditorSceneHandler.Instance.pieces[GetPieceIndex(pieceIndex)].variantImages[colorIndex].sprite;
                pieceImg.color = LevelEditorSceneHandler.Instance.pieces[GetPieceIndex(pieceIndex)].variantImages[colorIndex].color;
                break;

            // ResetPanel leaves panelIndex at 1, which hides the background and does not allow
            // pieces.
            case 1:
                shadeImg.sprite = null;
                backlayers = -1;
                ResetPanel();
                break;

            // The cave is 3 columns by 2 rows, so it needs X + 2 <= 8 and Y + 1 <= 8. Near the
            // edge only RemovePanel runs and the square is left with panel 0.
            case 11:
                RemovePanel();
                if (X < 7 && Y < 8)
                    MakeWholeCave(item);
                break;

            // Panel 3 goes straight into the back image without RemovePanel, and the background is
            // hidden.
            case 3:
                defaultImg.gameObject.SetActive(false);
                panelIndex = item.Index;
                pStrength = item.Strength;
                backPanelImg.sprite = item.Icon.sprite;
                backPanelImg.color = item.Icon.color;
                frontPanelImg.sprite = null;
                frontPanelImg.color = Color.white;
                break;

            // 2x2 shapes need room for X + 1 and Y + 1, hence X < 8 and Y < 8. The same rule
            // applies to the other 2x2 panels below.
            case 18 :
                RemovePanel();
                if (X < 8 && Y < 8)
                    MakeWholeCake(item);
                break;

            case 2 :
                shadeImg.sprite = null;
                backlayers = -1;
                ResetPanel(2);
                backPanelImg.sprite = item.Icon.sprite;
                backPanelImg.color = item.Icon.color;
                break;

            // These panels keep the item's colour, and UpdateForLoadedLevelData later uses it to
            // pick their variant.
            case 35:
            case 55:
            case 26:
                RemovePanel();
                defaultImg.gameObject.SetActive(true);
                panelIndex = item.Index;
                pStrength = item.Strength;
                targeImg.sprite = item.Icon.sprite;
                targeImg.color = item.Icon.color;
                colorIndex = item.Color;
                break;

            case 30:
                RemovePanel ();
                if (X < 8 && Y < 8)
                    MakeWholeLavaCake(item);
                break;
            
            case 33:
                RemovePanel ();
                if (X < 8 && Y < 8)
                    MakeWholePancakeFountain (item);
                break;

            case 40:
            case 41:
            case 42:
            case 44:
            case 45:
                RemovePanel();
                if (X < 8 && Y < 8)
                    MakeBoss(item);
                break;

            case 22 :
                RemovePanel ();
                if (X < 8 && Y < 8)
                    MakeWholeBurstCake (item);
                break;

            default:
                RemovePanel();
                defaultImg.gameObject.SetActive(true);
                panelIndex = item.Index;
                pStrength = item.Strength;
                targeImg.sprite = item.Icon.sprite;
                targeImg.color = item.Icon.color;
                break;
        }

        // The piece is cleared when the new panel does not allow one, for example panel 1 or panel
        // 3.
        if (!CanPlacePiece())
        {
            ResetPiece();
        }

        // Only the group comes from the item here. The index within the group is set later with
        // the wheel.
        if (IsSwitchPanel())
        {
            SwitchPanelGroupIndex = item.SwitchPanelGroupIndex;
        }

        UpdateImageActive();
    }

    /// <summary>
    /// Covers several squares from this anchor. Rows are 9 indices apart, so Index - 9 is the
    /// square in row Y - 1 of the same column. Each SetPuzzleData call clears the target's
    /// puzzleInfo, and that includes this cell, so the anchor's info is written last. If the shape
    /// does not fit, nothing is drawn and the existing puzzleInfo is kept.
    /// </summary>
    private void UpdatePuzzle(LEItem item)
    {
        PuzzleControl.Info info = new PuzzleControl.Info();
        info.CellIndex = Index;

        info.Rotate = item.puzzleRotate;

        // The child is looked up by rotation, for example "Rotate90" when Rotate is 90. The order
        // of its images matches the order of the cells written below.
        Image[] imgs = item.variants.transform.Find("Rotate" + info.Rotate).GetComponentsInChildren<Image>();

        bool isDrawable = true;

        if (item.gameObject.name == "Puzzle2x1")
        {
            info.ImageType = PuzzleControl.IMAGE_TYPE.PUZZLE2x1;

            // A vertical 2x1 uses this square and the one in row Y - 1, so it needs Y > 0. Any
            // rotation other than 0, 90 or 270 is not drawn.
            if ((item.puzzleRotate == 270 || item.puzzleRotate == 90) && Y > 0)
            {
                LEHelper.Cells[Index].SetPuzzleData(imgs[0], item.puzzleRotate);
                LEHelper.Cells[Index - 9].SetPuzzleData(imgs[1], item.puzzleRotate);
            }
            else if (item.puzzleRotate == 0 && X <= 7)
            {
                LEHelper.Cells[Index].SetPuzzleData(imgs[0], item.puzzleRotate);
                LEHelper.Cells[Index + 1].SetPuzzleData(imgs[1], item.puzzleRotate);
            }
            else
            {
                isDrawable = false;
            }
        }
        else if (item.gameObject.name == "Puzzle2x2" && X <= 7 && Y > 0)
        {
            info.ImageType = PuzzleControl.IMAGE_TYPE.PUZZLE2x2;

            LEHelper.Cells[Index].SetPuzzleData(imgs[0], item.puzzleRotate);
            LEHelper.Cells[Index + 1].SetPuzzleData(imgs[1], item.puzzleRotate);
            LEHelper.Cells[Index - 9].SetPuzzleData(imgs[2], item.puzzleRotate);
            LEHelper.Cells[Index - 8].SetPuzzleData(imgs[3], item.puzzleRotate);
        }
        else if (item.gameObject.name == "Puzzle2x3")
        {
            info.ImageType = PuzzleControl.IMAGE_TYPE.PUZZLE2x3;
            // Turned sideways, the 2x3 shape spans three columns (X to X + 2) and two rows. At
            // rotation 0 it spans two columns and three rows, which needs Y > 1 to reach Index -
            // 18.
            if ((item.puzzleRotate == 270 || item.puzzleRotate == 90) && X <= 6 && Y > 0)
            {
                LEHelper.Cells[Index].SetPuzzleData(imgs[0], item.puzzleRotate);
                LEHelper.Cells[Index + 1].SetPuzzleData(imgs[1], item.puzzleRotate);
                LEHelper.Cells[Index + 2].SetPuzzleData(imgs[2], item.puzzleRotate);
                LEHelper.Cells[Index - 9].SetPuzzleData(imgs[3], item.puzzleRotate);
                LEHelper.Cells[Index - 8].SetPuzzleData(imgs[4], item.puzzleRotate);
                LEHelper.Cells[Index - 7].SetPuzzleData(imgs[5], item.puzzleRotate);
            }
            else if (item.puzzleRotate == 0 && X <= 7 && Y > 1)
            {
                LEHelper.Cells[Index].SetPuzzleData(imgs[0], item.puzzleRotate);
                LEHelper.Cells[Index + 1].SetPuzzleData(imgs[1], item.puzzleRotate);
                LEHelper.Cells[Index - 9].SetPuzzleData(imgs[2], item.puzzleRotate);
                LEHelper.Cells[Index - 8].SetPuzzleData(imgs[3], item.puzzleRotate);
                LEHelper.Cells[Index - 18].SetPuzzleData(imgs[4], item.puzzleRotate);
                LEHelper.Cells[Index - 17].SetPuzzleData(imgs[5], item.puzzleRotate);
            }
            else
            {
                isDrawable = false;
            }
        }
        else
        {
            isDrawable = false;
        }

        if (isDrawable)
            puzzleInfo = JsonWriter.Serialize(info);
    }

    /// <summary>
    /// BossBlocker values other than 1 and 2 change no flag and only refresh visibility.
    /// </summary>
    private void UpdateBossBlocker(LEItem item)
    {
        Debug.Log ("UpdateBossBlocker");
        if (item.BossBlocker == 1)
        {
            isBossStartBlocker = true;
            bossStartBlockerImg.sprite = item.Icon.sprite;   
        }
        else if (item.BossBlocker == 2)
        {
            isBossAngryBlocker = true;
            bossAngryBlockerImg.sprite = item.Icon.sprite;
        }

        UpdateImageActive();
    }

    /// <summary>
    /// Resets the rotation and flip left by DrawConveyor and clears old conveyor data before
    /// drawing. Plates write to Index - 1, - 9 and - 10, so they need X &gt; 0 and Y &gt; 0. A
    /// plain segment only gets its sprite here, and no conveyorInfo is written.
    /// </summary>
    private void UpdateConveyor(LEItem item)
    {
        conveyorImg.transform.rotation = Quaternion.identity;
        conveyorImg.transform.localScale = Vector3.one;
        RemoveConveyor();
        if (X > 0 && Y > 0 && (item.gameObject.name == "Panel_Plate_Clockwise" || item.gameObject.name == "Panel_Plate_Counterclockwise"))
            MakeWholePlate(item);
        else
            conveyorImg.sprite = item.Icon.sprite;
        UpdateImageActive();
    }

    private void UpdateShade(LEItem item)
    {
        backlayers = item.Shaded;
        shadeImg.sprite = item.Icon.sprite;
        UpdateImageActive();
    }

    /// <summary>
    /// These markers switch their own GameObjects on, so UpdateImageActive is not needed here.
    /// Other index values are ignored.
    /// </summary>
    private void UpdateETC(LEItem item)
    {
        switch (item.Index)
        {
            case 0:
                hasTreaserGoal = true;
                sinkerGoalImg.gameObject.SetActive(true);
                break;
            case 1:
                hasPenguinSpawn = true;
                climberSpawnImg.gameObject.SetActive(true);
                break;
        }
    }

    private void UpdatePortal(LEItem item)
    {
        portalType = item.Portal;
        portalImg.sprite = item.Icon.sprite;

        var rect = portalImg.GetComponent<RectTransform>();
        if (portalType == 1)
        {
            rect.rotation = Quaternion.identity;
            rect.localPosition = Vector3.down * 20.0f;
        }
        else
        {
            rect.rotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
            rect.localPosition = Vector3.up * 20.0f;
        }
        
        UpdateImageActive();
    }

    /// <summary>
    /// The image is turned by (dropDirection - 1) * 90 degrees: direction 1 gives 0 degrees, 3
    /// gives 180 and 0 gives -90. dropDirectionImg is not managed by UpdateImageActive.
    /// </summary>
    private void UpdateDropDirection(LEItem item)
    {
        dropDirection = item.DropDirection;
        dropDirectionImg.sprite = item.Icon.sprite;
        dropDirectionImg.color = item.Icon.color;
        
        var rect = dropDirectionImg.GetComponent<RectTransform>();
        rect.rotation = Quaternion.Euler(0.0f, 0.0f, (dropDirection - 1) * 90);
    }

    /// <summary>
    /// Does nothing unless the piece is a time bomb, and the result never drops below 0. For
    /// example, 2 with an amount of -5 gives 0.
    /// </summary>
    public void ChangeFallbackTime(int _amount)
    {
        if (!IsTimeBomb())
            return;

        FallbackTime = Mathf.Max(0, FallbackTime + _amount);
    }
    #endregion

    #region - Tracking
    /// <summary>
    /// The branches are checked in order, and the first match wins. Alt on a time bomb takes
    /// priority even when S or G is also held. The portal branch checks no modifier. Scrolling down
    /// (a negative value) raises a value, and scrolling up lowers it, never below 0.
    /// </summary>
    void TrackingMouseWheel()
    {
        if (!isMouseOver)
            return;

        float scroll = Input.GetAxis("Mouse ScrollWheel");
        
        if (scroll == 0.0f)
            return;
        
        if (Input.GetKey(KeyCode.LeftAlt) && IsTimeBomb())
        {
            if (scroll < 0.0f)
            {
                FallbackTime++;
            }
            else
            {
                FallbackTime = Mathf.Max(0, FallbackTime - 1);
            }
        }
        else if (IsSwitchPanel() && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.S))
        {
            if (scroll < 0.0f)
            {
                SwitchPanelIndex++;
            }
            else
            {
                SwitchPanelIndex = Mathf.Max(0, SwitchPanelIndex - 1);
            }

            // The new switch index is saved into panelInfo at once, so it is written out even if
            // the level is never reloaded.
            TrackingSwitchPanel();
        }
        else if (IsGlassPanel() && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.G))
        {
            if (scroll < 0.0f)
            {
                GlassPanelConditionIndex++;
            }
            else
            {
                GlassPanelConditionIndex = Mathf.Max(0, GlassPanelConditionIndex - 1);
            }
        }
        else if (IsPortal())
        {
            if (scroll < 0.0f)
            {
                PortalIndex++;
            }
            else
            {
                PortalIndex = Mathf.Max(0, PortalIndex - 1);
            }
        }
    }

    /// <summary>
    /// Replaces all of panelInfo with the current group and index.
    /// </summary>
    void TrackingSwitchPanel()
    {
        SwitchPanel.Info info = new SwitchPanel.Info();
        info.GroupIndex = SwitchPanelGroupIndex;
        info.Index = SwitchPanelIndex;
        panelInfo = JsonWriter.Serialize(info);
    }

    /// <summary>
    /// Active only on hovered squares that have a conveyor sprite, and only while Alt is up, which
    /// leaves Alt+wheel to TrackingMouseWheel. It runs in the same frame as TrackingMouseWheel, so
    /// a portal on a conveyor square reacts to the same scroll.
    /// </summary>
    void TrackingConveyorDrawing()
    {
        if (!IsConveyor())
            return;
        
        if (!isMouseOver)
            return;
        
        if (Input.GetKey(KeyCode.LeftAlt))
            return;
        
        // GetKeyUp is true only on the frame the button is released, and only the hovered conveyor
        // cell reports it.
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            LEHelper.EndConveyorDrawing();
        }

        bool hasConveyorInfo = !string.IsNullOrEmpty(conveyorInfo);

        if (hasConveyorInfo)
        {
            float scroll = Input.GetAxis("Mouse ScrollWheel");
            
            if (scroll == 0.0f)
                return;
            
            ConveyorControl.Info info = JsonReader.Deserialize<ConveyorControl.Info>(conveyorInfo);
            // Resets the image type, so a plate square changed here is handled as a plain conveyor
            // from this point on.
            info.ImageType = ConveyorControl.IMAGE_TYPE.DEFAULT;

            if (Input.GetKey(KeyCode.LeftControl))
            {
                if (info.Type == ConveyorControl.TYPE.START || info.Type == ConveyorControl.TYPE.END)
                {
                    if (scroll < 0.0f)
                    {
                        ConveyorPortalIndex++;
                    }
                    else
                    {
                        ConveyorPortalIndex = Mathf.Max(0, ConveyorPortalIndex - 1);
                    }
                }
                else
                {
                    ConveyorPortalIndex = 0;
                }

                info.PortalIndex = ConveyorPortalIndex;
            }
            else
            {
                if (info.Type == ConveyorControl.TYPE.START)
                {
                    // Steps the direction by one and wraps with Repeat. For example, In 3 becomes
                    // Repeat(4, 4) = 0.
                    info.In = (ConveyorControl.DIRECTION) (int) Mathf.Repeat((int) (info.In + 1), 4);
                }
                else if (info.Type == ConveyorControl.TYPE.END)
                {
                    info.Out = (ConveyorControl.DIRECTION) (int) Mathf.Repeat((int) (info.Out + 1), 4);
                }
            }

            // Only START and END are redrawn and relinked. A MIDDLE segment's stored info is not
            // rewritten here.
            if (info.Type == ConveyorControl.TYPE.START)
            {
                DrawConveyor(info);
                CheckConnectedConveyor(info, true);
            }
            else if (info.Type == ConveyorControl.TYPE.END)
            {
                DrawConveyor(info);
                CheckConnectedConveyor(info, false);
            }
        }
    }

    /// <summary>
    /// While the right button is held over the cell, Remove runs every frame. Dragging therefore
    /// erases every square the pointer passes.
    /// </summary>
    void TrackingEraser()
    {
        if (!isMouseOver)
            return;
        
        if (!Input.GetKey (KeyCode.Mouse1))
            return;
        
        Remove();
    }
    #endregion

    #region -
    /// <summary>
    /// Which layer is erased depends on the selected tool's type, not on what the square holds.
    /// Each branch clears one layer, and visibility is then resynced.
    /// </summary>
    public void Remove()
    {
        if (LEHelper.CurrentItem == null)
            return;

        switch ((LEItem.TYPE)LEHelper.CurrentItem.Type)
        {
            case LEItem.TYPE.PIECE:
                RemovePiece();
                break;
            case LEItem.TYPE.PANEL:
                // The empty panels 0 and 1 are left as they are. Panel 3 goes back to 1 through
                // ResetPanel, and every other panel goes to 0 through RemovePanel.
                if (panelIndex == 0 || panelIndex == 1)
                {
                    break;
                }
                if (panelIndex == 3)
                {
                    ResetPanel();
                }
                else
                {
                    RemovePanel();
                    break;
                }
                break;
            case LEItem.TYPE.PUZZLE:
                RemovePuzzle();
                break;
            case LEItem.TYPE.CONVEYOR:
                RemoveConveyor();
                break;
            case LEItem.TYPE.SHADE:
                if (backlayers == -1)
                    break;
                
                RemoveShade();
                break;
            case LEItem.TYPE.ETC:
                RemoveETC();
                break;
            case LEItem.TYPE.PORTAL:
                RemovePortal();
                break;
            case LEItem.TYPE.DROP_DIRECTION:
                RemoveDropDirection();
                break;
            case LEItem.TYPE.BOSS_BLOCKER :
                RemoveBossBlocker (LEHelper.CurrentItem.BossBlocker);
                break;
        }
        UpdateImageActive();
    }

    /// <summary>
    /// Data is reset before images, so the glass and portal setters run against cleared fields.
    /// </summary>
    public void ResetAll()
    {
        ResetAllData();
        ResetAllImages();
    }

    /// <summary>
    /// Unlike RemovePanel, this also resets both panel transforms and hides the background. The
    /// type checks run after panelIndex becomes resetIndex. With 1 or 2 the cell is neither a
    /// switch nor a glass panel, so those counters are always cleared. Visibility is left to the
    /// caller.
    /// </summary>
    void ResetPanel(int resetIndex = 1)
    {
        colorIndex = 0;
        panelIndex = resetIndex;
        pStrength = -1;
        panelInfo = string.Empty;
        frontPanelImg.sprite = null;
        frontPanelImg.color = Color.white;
        frontPanelImg.transform.rotation = Quaternion.identity;
        frontPanelImg.transform.localScale = Vector3.one;
        backPanelImg.sprite = null;
        backPanelImg.color = Color.white;
        backPanelImg.transform.rotation = Quaternion.identity;
        backPanelImg.transform.localScale = Vector3.one;
        defaultImg.gameObject.SetActive(false);
        
        if (!IsTimeBomb())
            FallbackTime = 0;

        if (!IsSwitchPanel())
        {
            SwitchPanelIndex = 0;
            SwitchPanelGroupIndex = 0;
        }

        if (!IsGlassPanel())
        {
            GlassPanelConditionIndex = 0;
        }
    }

    /// <summary>
    /// Unlike RemovePiece, this leaves pieceImg empty instead of showing piece 0. IsTimeBomb is
    /// checked against the index that was just set.
    /// </summary>
    void ResetPiece()
    {
        pieceIndex = 0;
        pieceImg.sprite = null;
        pieceImg.color = Color.white;
        pieceImg.transform.rotation = Quaternion.identity;
        goldImg.sprite = null;
        
        if (!IsTimeBomb())
            FallbackTime = 0;
    }

    /// <summary>
    /// Needs LevelEditorSceneHandler.Instance, because the GlassPanelConditionIndex setter reads
    /// the preset list. With panelIndex now 0 that setter also clears panelInfo.
    /// </summary>
    void ResetAllData()
    {
        colorIndex = 0;
        panelIndex = 0;
        pStrength = -1;
        backlayers = -1;
        portalType = 0;
        PortalIndex = 0;
        ConveyorPortalIndex = 0;
        pieceIndex = 0;
        fallbackTime = 0;
        panelInfo = string.Empty;
        conveyorInfo = string.Empty;
        puzzleInfo = string.Empty;
        FallbackTime = 0;
        hasTreaserGoal = false;
        hasPenguinSpawn = false;
        SwitchPanelIndex = 0;
        SwitchPanelGroupIndex = 0;
        GlassPanelConditionIndex = 0;
        dropDirection = 0;

        RemoveBossBlocker(0);
    }

    void ResetAllImages()
    {
        // The grid is 9 wide, which is odd, so the parity of Index equals the parity of X + Y.
        // Index 0 and index 10 at (1, 1) share a colour, and index 9 at (0, 1) gets the other,
        // giving a checkerboard.
        defaultImg.color = Index % 2 == 0 ? new Color32(0, 55, 138, 255) : new Color32(0, 47, 107, 255);
        shadeImg.sprite = null;
        conveyorImg.sprite = null;
        conveyorImg.transform.rotation = Quaternion.identity;
        conveyorImg.transform.localScale = Vector3.one;
        puzzleImg.sprite = null;
        backPanelImg.sprite = null;
        backPanelImg.transform.rotation = Quaternion.identity;
        backPanelImg.transform.localScale = Vector3.one;
        frontPanelImg.sprite = null;
        // An empty square shows piece 0, variant 0.
        pieceImg.sprite = LevelEditorSceneHandler.Instance.pieces[0].variantImages[0].sprite;
        pieceImg.color = LevelEditorSceneHandler.Instance.pieces[0].variantImages[0].color;
        pieceImg.transform.rotation = Quaternion.identity;
        goldImg.sprite = null;

        defaultImg.gameObject.SetActive(true);
        shadeImg.gameObject.SetActive(false);
        conveyorImg.gameObject.SetActive(false);
        puzzleImg.gameObject.SetActive(false);
        portalImg.gameObject.SetActive(false);
        backPanelImg.gameObject.SetActive(false);
        frontPanelImg.gameObject.SetActive(false);
        pieceImg.gameObject.SetActive(true);
        goldImg.gameObject.SetActive(true);
        sinkerGoalImg.gameObject.SetActive(false);
        climberSpawnImg.gameObject.SetActive(false);
        bossStartBlockerImg.gameObject.SetActive(false);
        bossAngryBlockerImg.gameObject.SetActive(false);

        ActiveConveyorPortal(-1);
    }

    /// <summary>
    /// Clears piece, panel (to 1), shade, markers, conveyor, boss blockers and portal. It does not
    /// call RemovePuzzle or RemoveDropDirection.
    /// </summary>
    public void RemoveAll()
    {
        RemovePiece();
        ResetPanel(1);
        RemoveShade();
        RemoveETC();
        RemoveConveyor();
        RemoveBossBlocker (0);
        RemovePortal();
        UpdateImageActive();
    }

    public void RemovePiece()
    {
        if (pieceIndex == 34)
            Debug.Log ("RemovePiece");

        // Erasing with Shift held also hides the default piece, and a later load keeps it hidden
        // through startPiece.
        if (Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift))
        {
            startPiece = false;
        }
        else
        {
            startPiece = true;
        }
        
        pieceIndex = 0;
        colorIndex = 0;
        pieceImg.sprite = LevelEditorSceneHandler.Instance.pieces[GetPieceIndex(pieceIndex)].variantImages[colorIndex].sprite;
        pieceImg.color = LevelEditorSceneHandler.Instance.pieces[GetPieceIndex(pieceIndex)].variantImages[colorIndex].color;
        pieceImg.transform.rotation = Quaternion.identity;
        goldImg.sprite = null;

        if (!IsTimeBomb())
            FallbackTime = 0;
    }

    /// <summary>
    /// Leaves the square at panel 0 with no panel sprites. The panel transforms are not reset, and
    /// visibility is left to the caller.
    /// </summary>
    void RemovePanel()
    {
        colorIndex = 0;
        panelIndex = 0;
        pStrength = -1;
        panelInfo = string.Empty;
        frontPanelImg.sprite = null;
        backPanelImg.sprite = null;
        
        if(!IsTimeBomb())
            FallbackTime = 0;

        if (!IsSwitchPanel())
        {
            SwitchPanelIndex = 0;
            SwitchPanelGroupIndex = 0;
        }

        if (!IsGlassPanel())
        {
            GlassPanelConditionIndex = 0;
        }

        // panelIndex is now 0, which is on the CanPlacePiece list, so only startPiece decides
        // whether the piece is redrawn.
        if (CanPlacePiece() && startPiece)
        {
            if (LevelEditorSceneHandler.Instance.pieces[GetPieceIndex(pieceIndex)].variantImages.Length > 0)
            {
                pieceImg.sprite = LevelEditorSceneHandler.Instance.pieces[GetPieceIndex(pieceIndex)].variantImages[colorIndex].sprite;
                pieceImg.color = LevelEditorSceneHandler.Instance.pieces[GetPieceIndex(pieceIndex)].variantImages[colorIndex].color;
            }
            else
            {
                pieceImg.sprite = LevelEditorSceneHandler.Instance.pieces[GetPieceIndex(pieceIndex)].icon.sprite;
                pieceImg.color = LevelEditorSceneHandler.Instance.pieces[GetPieceIndex(pieceIndex)].icon.color;
            }
            goldImg.sprite = null;
        }
    }

    void RemovePuzzle()
    {
        puzzleInfo = string.Empty;
        puzzleImg.sprite = null;
    }

    /// <summary>
    /// Also hides every conveyor portal marker and clears the portal label.
    /// </summary>
    void RemoveConveyor()
    {
        ConveyorPortalIndex = 0;
        ActiveConveyorPortal(-1);
        conveyorInfo = string.Empty;
        conveyorImg.sprite = null;
    }

    void RemoveShade()
    {
        backlayers = -1;
        shadeImg.sprite = null;
    }

    void RemoveETC()
    {
        hasTreaserGoal = false;
        hasPenguinSpawn = false;
        sinkerGoalImg.gameObject.SetActive(false);
        climberSpawnImg.gameObject.SetActive(false);
    }

    void RemovePortal()
    {
        portalType = 0;
        PortalIndex = 0;
        portalImg.sprite = null;
    }

    /// <summary>
    /// Only the value is reset. The arrow image keeps its sprite until the level is loaded again.
    /// </summary>
    void RemoveDropDirection()
    {
        dropDirection = 0;
    }

    /// <summary>
    /// 0 clears both blockers, 1 only the start blocker and 2 only the angry one. Any other value
    /// does nothing.
    /// </summary>
    void RemoveBossBlocker(int bossBlockerType = 0)
    {
        switch (bossBlockerType)
        {
            case 0:
                isBossStartBlocker= false;
                isBossAngryBlocker = false;
                bossStartBlockerImg.sprite = null;
                bossAngryBlockerImg.sprite = null;
                break;
            case 1:
                isBossStartBlocker = false;
                bossStartBlockerImg.sprite = null;
                break;
            case 2:
                isBossAngryBlocker = false;
                bossAngryBlockerImg.sprite = null;
                break;
        }   
    }
    #endregion

    #region -
    /// <summary>
    /// Each layer listed here is active exactly when it has a sprite. The background,
    /// drop-direction and goal markers are managed elsewhere.
    /// </summary>
    private void UpdateImageActive()
    {
        shadeImg.gameObject.SetActive(shadeImg.sprite != null);
        conveyorImg.gameObject.SetActive(conveyorImg.sprite != null);
        puzzleImg.gameObject.SetActive(puzzleImg.sprite != null);
        portalImg.gameObject.SetActive(portalImg.sprite != null);
        backPanelImg.gameObject.SetActive(backPanelImg.sprite != null);
        frontPanelImg.gameObject.SetActive(frontPanelImg.sprite != null);
        bossStartBlockerImg.gameObject.SetActive(bossStartBlockerImg.sprite != null);
        bossAngryBlockerImg.gameObject.SetActive(bossAngryBlockerImg.sprite != null);
        goldImg.gameObject.SetActive(goldImg.sprite != null);

        // pieceImg keeps its sprite even when hidden, so the piece comes back once the panel
        // allows it again.
        if (!IsGoldPiece(pieceIndex) && CanPlacePiece() && startPiece)
        {
            pieceImg.gameObject.SetActive(true);
        }
        else
        {
            pieceImg.gameObject.SetActive(false);
        }
    }

    private bool IsTimeBomb()
    {
        return pieceIndex == (int)PIECES.MOVEBOMB;
    }

    /// <summary>
    /// Only these panels hold a piece. Every other panel, including 1, 2 and 3, has its piece
    /// hidden, and UpdatePanel clears it.
    /// </summary>
    private bool CanPlacePiece()
    {
        switch (panelIndex)
        {
            case 31 :
            case 32 :
            case 34 :
            case 38 :
            case 5 :
            case 8 :
            case 9 :
            case 0 :
            case 27 :
                return true;
            default:
                return false;
        }
    }

    private bool IsCakePanel()
    {
        return panelIndex >= 18 && panelIndex <= 21;
    }
    
    private bool IsBurstCakePanel()
    {
        return panelIndex >= 22 && panelIndex <= 25;
    }

    /// <summary>
    /// Panels 12 to 17 map to variants 0 to 5, panel 3 to 6, panel 4 to 7 and panel 32 to 8. Any
    /// other panel returns -1.
    /// </summary>
    private int GetCreatorPanelIndex()
    {
        switch (panelIndex)
        {
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
                return panelIndex - 12;
            case 3:
                return 6;
            case 4:
                return 7;
            case 32:
                return 8;
            default:
                return -1;
        }
    }

    private bool IsPortal()
    {
        return portalType != 0;
    }

    /// <summary>
    /// Checks the sprite, not conveyorInfo. A plain segment placed by UpdateConveyor without info
    /// still counts.
    /// </summary>
    private bool IsConveyor()
    {
        return conveyorImg.sprite != null;
    }

    private bool IsColorIcing()
    {
        return panelIndex == 26;
    }

    private bool IsColorPie()
    {
        return panelIndex == 28 || panelIndex == 29;
    }

    private bool IsSwitchPanel()
    {
        return panelIndex == 31;
    }

    private bool IsGlassPanel()
    {
        return panelIndex == 32;
    }
    
    private bool IsJamJar()
    {
        return panelIndex == 35;
    }
    
    private bool IsCookieCutter()
    {
        return panelIndex == 55;
    }

    /// <summary>
    /// Called by an anchor cell to fill one neighbour of a multi-square panel. RemovePanel clears
    /// panelInfo, so the new info is written after it. The default "" leaves the neighbour with no
    /// info.
    /// </summary>
    public void Set2X2PanelData(Image image, int index, int strength, string infoString = "")
    {
        RemovePanel();
        backPanelImg.sprite = image.sprite;
        backPanelImg.color = image.color;
        panelIndex = index;
        pStrength = strength;
        panelInfo = infoString;
        UpdateImageActive();
    }

    /// <summary>
    /// RemoveConveyor clears conveyorInfo first, which is why the new info is written afterwards.
    /// </summary>
    public void Set2X2ConveyorData(Image image, string infoString = "")
    {
        RemoveConveyor();
        conveyorImg.sprite = image.sprite;
        conveyorInfo = infoString;
        UpdateImageActive();
    }

    /// <summary>
    /// Clears this square's puzzleInfo as well. Only the anchor cell's UpdatePuzzle writes it
    /// again.
    /// </summary>
    public void SetPuzzleData(Image image, int puzzleRotate)
    {
        RemovePuzzle();
        puzzleImg.sprite = image.sprite;
        puzzleImg.transform.rotation = Quaternion.Euler(0.0f, 0.0f, puzzleRotate);
        puzzleImg.transform.localScale = Vector3.one;
        UpdateImageActive();
    }
    #endregion

    /// <summary>
    /// Serialises the info first, so the square's stored data always matches what is drawn. Panel
    /// slots 56, 57 and 58 supply the clockwise plate, counterclockwise plate and plain conveyor
    /// templates. The plate branches set only the sprite. Visibility is left to the caller.
    /// </summary>
    public void DrawConveyor(ConveyorControl.Info info)
    {
        conveyorInfo = JsonWriter.Serialize(info);
        ConveyorPortalIndex = info.PortalIndex;
        
        LEItem item;
        
        if (info.ImageType == ConveyorControl.IMAGE_TYPE.PLATE_CLOCKWISE)
        {
            item = LevelEditorSceneHandler.Instance.panels[56];
        }
        else if (info.ImageType == ConveyorControl.IMAGE_TYPE.PLATE_COUNTERCLOCKWISE)
        {
            item = LevelEditorSceneHandler.Instance.panels[57];
        }
        else
        {
            item = LevelEditorSceneHandler.Instance.panels[58];
        }

        int inVal = (int)info.In;
        int outVal = (int)info.Out;
        
        if (info.ImageType == ConveyorControl.IMAGE_TYPE.PLATE_CLOCKWISE)
        {
            // A clockwise plate square picks its corner by In, and a counterclockwise one by Out,
            // matching the directions MakeWholePlate gives each square.
            conveyorImg.sprite = item.variantImages[inVal].sprite;
        }
        else if (info.ImageType == ConveyorControl.IMAGE_TYPE.PLATE_COUNTERCLOCKWISE)
        {
            conveyorImg.sprite = item.variantImages[outVal].sprite;
        }
        else
        {
            // Opposite directions differ by 2. For example, In 1 and Out 3 draw the straight
            // variant turned 90 degrees.
            bool isStraight = Mathf.Abs(outVal - inVal) == 2;

            if (isStraight)
            {
                conveyorImg.sprite = item.variantImages[0].sprite;
                conveyorImg.transform.rotation = Quaternion.Euler(0.0f, 0.0f, inVal * 90);
                
            }
            else
            {
                conveyorImg.sprite = item.variantImages[1].sprite;

                // A corner is flipped vertically when it turns the other way. In 0 to Out 1 is
                // unflipped and In 1 to Out 0 is flipped. The wrap from 3 to 0 and from 0 to 3 is
                // handled first, because comparing the raw numbers would flip it the wrong way.
                if (inVal == 3 && outVal == 0)
                {
                    conveyorImg.transform.localScale = Vector3.one;
                }
                else if (inVal == 0 && outVal == 3)
                {
                    conveyorImg.transform.localScale = new Vector3(1, -1, 1);
                }
                else if (inVal < outVal)
                {
                    conveyorImg.transform.localScale = Vector3.one;
                }
                else
                {
                    conveyorImg.transform.localScale = new Vector3(1, -1, 1);
                }
        
                conveyorImg.transform.rotation = Quaternion.Euler(0.0f, 0.0f, inVal * 90);
            }

            // The portal marker sits on the open side: In for a START, Out for an END. MIDDLE
            // segments show none.
            if (info.Type == ConveyorControl.TYPE.START)
            {
                ActiveConveyorPortal((int) info.In);
            }
            else if (info.Type == ConveyorControl.TYPE.END)
            {
                ActiveConveyorPortal((int) info.Out);
            }
            else
            {
                ActiveConveyorPortal(-1);
            }
        }
    }

    /// <summary>
    /// Writes info.Rotate into the shared puzzle template, then replays the placement through
    /// UpdatePuzzle. If the shape does not fit, the info serialised on the first line is kept.
    /// </summary>
    public void DrawPuzzle(PuzzleControl.Info info)
    {
        puzzleInfo = JsonWriter.Serialize(info);

        LEItem item;
        
        if (info.ImageType == PuzzleControl.IMAGE_TYPE.PUZZLE2x1)
        {
            item = LevelEditorSceneHandler.Instance.puzzles[0];
        }
        else if (info.ImageType == PuzzleControl.IMAGE_TYPE.PUZZLE2x2)
        {
            item = LevelEditorSceneHandler.Instance.puzzles[1];
        }
        else
        {
            item = LevelEditorSceneHandler.Instance.puzzles[2];
        }
        
        item.puzzleRotate = info.Rotate;
        
        UpdatePuzzle(item);
    }

    /// <summary>
    /// Builds a 3 by 2 cave from this anchor. It is stored here with info index 0, and +1, +9 and
    /// +10 get indices 1 to 3 with images 1 to 3. +2 and +11 get indices 4 and 5, both drawn with
    /// image 0. This cell's info is set before its neighbours are written.
    /// </summary>
    void MakeWholeCave(LEItem item)
    {
        Image[] imgs = item.Icon.transform.parent.GetComponentsInChildren<Image>();
        backPanelImg.sprite = imgs[0].sprite;
        panelIndex = item.Index;
        pStrength = item.Strength;
        BossPanel.Info info = new BossPanel.Info();
        info.Index = 0;
        panelInfo = JsonWriter.Serialize(info);

        info.Index = 1;
        LEHelper.Cells[Index + 1].Set2X2PanelData(imgs[1], item.Index, item.Strength, JsonWriter.Serialize(info));
        info.Index = 2;
        LEHelper.Cells[Index + 9].Set2X2PanelData(imgs[2], item.Index, item.Strength, JsonWriter.Serialize(info));
        info.Index = 3;
        LEHelper.Cells[Index + 10].Set2X2PanelData(imgs[3], item.Index, item.Strength, JsonWriter.Serialize(info));
        info.Index = 4;
        LEHelper.Cells[Index + 2].Set2X2PanelData(imgs[0], item.Index, item.Strength, JsonWriter.Serialize(info));
        info.Index = 5;
        LEHelper.Cells[Index + 11].Set2X2PanelData(imgs[0], item.Index, item.Strength, JsonWriter.Serialize(info));
    }

    /// <summary>
    /// A 2x2 shape: the anchor gets info index 0, and the cells to the right, in the next row, and
    /// diagonal get 1, 2 and 3. The loader maps these numbers straight back to variant indices.
    /// </summary>
    void MakeWholeLavaCake(LEItem item)
    {
        Image[] imgs = item.Icon.transform.parent.GetComponentsInChildren<Image>();
        backPanelImg.sprite = imgs[0].sprite;
        panelIndex = item.Index;
        pStrength = item.Strength;
       
        LavaCakePlatePanel.Info info = new LavaCakePlatePanel.Info();
        info.Index = 0;
        panelInfo = JsonWriter.Serialize(info);

        info.Index = 1;
        LEHelper.Cells[Index + 1].Set2X2PanelData(imgs[1], item.Index, item.Strength, JsonWriter.Serialize(info));
        info.Index = 2;
        LEHelper.Cells[Index + 9].Set2X2PanelData(imgs[2], item.Index, item.Strength, JsonWriter.Serialize(info));
        info.Index = 3;
        LEHelper.Cells[Index + 10].Set2X2PanelData(imgs[3], item.Index, item.Strength, JsonWriter.Serialize(info));
    }
    
    /// <summary>
    /// Same layout and numbering as the lava cake, but with its own info type.
    /// </summary>
    void MakeWholePancakeFountain (LEItem item)
    {
        Image[] imgs = item.Icon.transform.parent.GetComponentsInChildren<Image>();
        backPanelImg.sprite = imgs[0].sprite;
        panelIndex = item.Index;
        pStrength = item.Strength;

        PancakeFountainPlatePanel.Info info = new PancakeFountainPlatePanel.Info ();
        info.Index = 0;
        panelInfo = JsonWriter.Serialize (info);

        info.Index = 1;
        LEHelper.Cells[Index + 1].Set2X2PanelData (imgs[1], item.Index, item.Strength, JsonWriter.Serialize (info));
        info.Index = 2;
        LEHelper.Cells[Index + 9].Set2X2PanelData (imgs[2], item.Index, item.Strength, JsonWriter.Serialize (info));
        info.Index = 3;
        LEHelper.Cells[Index + 10].Set2X2PanelData (imgs[3], item.Index, item.Strength, JsonWriter.Serialize (info));
    }

    /// <summary>
    /// Each quarter gets its own panel index. With item 18 the cells become 18, 19, 20 and 21,
    /// which IsCakePanel accepts and the loader maps to variants 0 to 3.
    /// </summary>
    void MakeWholeCake(LEItem item)
    {
        Image[] imgs = item.Icon.transform.parent.GetComponentsInChildren<Image>();
        backPanelImg.sprite = imgs[0].sprite;
        panelIndex = item.Index;
        pStrength = item.Strength;

        LEHelper.Cells[Index + 1].Set2X2PanelData(imgs[1], item.Index + 1, item.Strength);
        LEHelper.Cells[Index + 9].Set2X2PanelData(imgs[2], item.Index + 2, item.Strength);
        LEHelper.Cells[Index + 10].Set2X2PanelData(imgs[3], item.Index + 3, item.Strength);
    }

    /// <summary>
    /// Starting from 22, the quarters become 22 to 25, which IsBurstCakePanel maps to variants 0 to
    /// 3.
    /// </summary>
    void MakeWholeBurstCake(LEItem item)
    {
        Image[] imgs = item.Icon.transform.parent.GetComponentsInChildren<Image>();
        backPanelImg.sprite = imgs[0].sprite;
        panelIndex = item.Index;
        pStrength = item.Strength;

        LEHelper.Cells[Index + 1].Set2X2PanelData(imgs[1], item.Index + 1, item.Strength);
        LEHelper.Cells[Index + 9].Set2X2PanelData(imgs[2], item.Index + 2, item.Strength);
        LEHelper.Cells[Index + 10].Set2X2PanelData(imgs[3], item.Index + 3, item.Strength);
    }

    /// <summary>
    /// The loops visit Index, Index - 1, Index - 10 and Index - 9 for i = 0 to 3. That is this
    /// square, the one to its left, and the two in row Y - 1, so UpdateConveyor requires X &gt; 0
    /// and Y &gt; 0. Every square is a MIDDLE segment with no portal.
    /// </summary>
    void MakeWholePlate(LEItem item)
    {
        Image[] imgs = item.Icon.transform.parent.GetComponentsInChildren<Image>();
        conveyorImg.sprite = imgs[0].sprite;
        
        ConveyorControl.Info info = new ConveyorControl.Info();
        info.Type = ConveyorControl.TYPE.MIDDLE;
        info.PortalIndex = 0;
        
        if (item.gameObject.name == "Panel_Plate_Clockwise")
        {
            info.ImageType = ConveyorControl.IMAGE_TYPE.PLATE_CLOCKWISE;
            
            int index = Index;
            for (int i = 0; i < 4; i++)
            {
                // Clockwise, each square flows from direction i to i + 1, wrapping at 4. For
                // example, i = 3 gives In 3 and Out 0. The counterclockwise loop swaps the two.
                info.In = (ConveyorControl.DIRECTION) i;
                info.Out = (ConveyorControl.DIRECTION) ((i + 1) % 4);

                if (i < 2)
                {
                    index = Index - i % 2;
                }
                else
                {
                    index = Index + i % 2 - 10;
                }
                
                LEHelper.Cells[index].Set2X2ConveyorData(imgs[i], JsonWriter.Serialize(info));
            }
        }
        else
        {
            info.ImageType = ConveyorControl.IMAGE_TYPE.PLATE_COUNTERCLOCKWISE;
            
            int index = Index;
            for (int i = 0; i < 4; i++)
            {
                info.In = (ConveyorControl.DIRECTION) ((i + 1) % 4);
                info.Out = (ConveyorControl.DIRECTION) i;

                if (i < 2)
                {
                    index = Index - i % 2;
                }
                else
                {
                    index = Index + i % 2 - 10;
                }

                LEHelper.Cells[index].Set2X2ConveyorData(imgs[i], JsonWriter.Serialize(info));
            }
        }
    }

    /// <summary>
    /// Every quarter shows the same icon and is told apart only by its info index 0 to 3. BOSS_4
    /// occupies just this single square.
    /// </summary>
    void MakeBoss(LEItem item)
    {
        backPanelImg.sprite = item.Icon.sprite;
        panelIndex = item.Index;
        pStrength = item.Strength;
        BossPanel.Info info = new BossPanel.Info();
        info.Index = 0;
        panelInfo = JsonWriter.Serialize(info);
        
        if (item.index != (int)PANELS.BOSS_4)
        {
            info.Index = 1;
            LEHelper.Cells[Index + 1].Set2X2PanelData(item.Icon, item.Index, item.Strength, JsonWriter.Serialize(info));
            info.Index = 2;
            LEHelper.Cells[Index + 9].Set2X2PanelData(item.Icon, item.Index, item.Strength, JsonWriter.Serialize(info));
            info.Index = 3;
            LEHelper.Cells[Index + 10].Set2X2PanelData(item.Icon, item.Index, item.Strength, JsonWriter.Serialize(info));
        }
    }

    /// <summary>
    /// On a glass panel this stores the selected preset's probabilities as panelInfo, makes that
    /// preset current and repaints the conditions view. On any other panel it clears panelInfo.
    /// </summary>
    void DrawCreatorPieceGlass()
    {
        if (!IsGlassPanel())
        {
            panelInfo = string.Empty;
        }
        else
        {
            CreatorPieceGlassPanel.Info info = new CreatorPieceGlassPanel.Info();
            info.PieceInfo = leScene.winningConditions.Preset.regenPieceConvertProbability[GlassPanelConditionIndex].prob;
            panelInfo = JsonWriter.Serialize(info);
            leScene.winningConditions.Preset.regenPieceConvertProbabilityIdx = GlassPanelConditionIndex;
            leScene.conditions.Repaint();
        }
    }

    /// <summary>
    /// Looks at the neighbour on this conveyor end's open side. A START looks through its In side
    /// and an END through its Out side. If the neighbour is the opposite kind of end and faces
    /// back, the two are joined.
    /// </summary>
    void CheckConnectedConveyor(ConveyorControl.Info info, bool isBegin)
    {
        Point pt = PT;
        pt.x += LEHelper.direction[(int) (isBegin ? info.In : info.Out)].x;
        pt.y += LEHelper.direction[(int) (isBegin ? info.In : info.Out)].y;

        int index = pt.x + pt.y * 9;
        
        // The neighbour must lie inside the 9 by 9 grid and have conveyor data. Otherwise nothing
        // is joined.
        if (pt.x < 0 || pt.x > 8 || pt.y < 0 || pt.y > 8)
            return;
        
        if (index >= LEHelper.Cells.Count || index < 0)
            return;
        
        LECell cell = LEHelper.Cells[index];
        
        if (cell == null)
            return;
        
        if (string.IsNullOrEmpty(cell.conveyorInfo))
            return;
        
        ConveyorControl.Info cellInfo = JsonReader.Deserialize<ConveyorControl.Info>(cell.conveyorInfo);

        if (cellInfo.Type == (isBegin ? ConveyorControl.TYPE.END : ConveyorControl.TYPE.START))
        {
            // The sides face each other when they differ by 2 (mod 4). For example, a START with
            // In 0 joins an END whose Out is 2, because (2 + 2) % 4 = 0. Both then become MIDDLE
            // and are redrawn, and the portal index is cleared on this cell.
            if ((int) (isBegin ? info.In : info.Out) == ((int) (isBegin ? cellInfo.Out : cellInfo.In) + 2) % 4)
            {
                info.Type = ConveyorControl.TYPE.MIDDLE;
                info.PortalIndex = 0;
                cellInfo.Type = ConveyorControl.TYPE.MIDDLE;
                DrawConveyor(info);
                cell.DrawConveyor(cellInfo);
            }
        }
    }
}
