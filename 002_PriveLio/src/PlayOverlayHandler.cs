/*
 * Drives the in-game overlay for a match-three board: level and mission display, the five item
 * buttons, combo and shuffle word effects, board masks, and the flight of collected mission pieces
 * to their mission icon. Game events from JMFRelay and wallet changes are subscribed in
 * OnEnterUIOveray and removed in OnLeaveUIOveray, so those two calls must stay paired. Clicking an
 * item button sets the Equipment property, which highlights the board and the button. A board
 * click then applies the brush, stick or wand through GetBoardByDirection or a colour scan,
 * charges the wallet, refreshes the buttons and resets Equipment. Every item-use path ends by
 * refreshing the buttons through UpdateItems.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PriveLio;
using PriveLio.Diagnostics;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

using TMPro;
using Data;

/// <summary>
/// 플레이 관련해서 UI overlay에 처리를 담당한다.
/// </summary>
public class PlayOverlayHandler : MonoBehaviour, IUIOverlay, IHandlerBase {
    public UnityEngine.Camera cam;
    /// <summary>
    /// 미션 관련
    /// </summary>
    public Mission mission;
    public Mission bossMission;
    public Transform effects;
    public GameObject boardMask;
    public TextMeshPro itemText;
    public ItemButton[] itemButtons;
    public TextMeshPro levelNumber;
    public TextMeshPro globalLevelNumber;
    public GameObject warningMessage;
    public GameObject maskRoot;
    public tk2dUIMask missionMask;
    public TimeOrMove moveRoot;
    public GameObject effectPosition;

    /// <summary>
    /// Parallel to itemButtons: index i holds the toggle component of itemButtons[i], cached once
    /// in Awake.
    /// </summary>
    private tk2dUIToggleButton[] itemToggleButtons;
    public GAME_ITEM equipment;
    /// <summary>
    /// Pooled board masks built by UpdateMaskPositionAndSize; they go back to the pool on every
    /// rebuild and in OnDisable.
    /// </summary>
    private List<tk2dUIMask> masks = new List<tk2dUIMask>();

    /// <summary>
    /// 펭귄 모드에서 사용되는 아이템 버튼.
    /// </summary>
    private readonly GAME_ITEM[] penguinModeItems = { GAME_ITEM.HAMMER, GAME_ITEM.HONEY_BRUSH, GAME_ITEM.HONEY_STICK, GAME_ITEM.CHANGE_LOLLIPOP, GAME_ITEM.MYSTIC_POWDER };
    /// <summary>
    /// Backlayers 모드에서 사용되는 아이템 버튼.
    /// </summary>
    private readonly GAME_ITEM[] backlayersModeItems = { GAME_ITEM.HAMMER, GAME_ITEM.HONEY_BRUSH, GAME_ITEM.HONEY_STICK, GAME_ITEM.MAGIC_WAND, GAME_ITEM.CHANGE_LOLLIPOP };
    /// <summary>
    /// 기타 모드에서 사용되는 아이템 버튼.
    /// </summary>
    private readonly GAME_ITEM[] etcModeItems = { GAME_ITEM.HONEY_BRUSH, GAME_ITEM.HONEY_STICK, GAME_ITEM.MAGIC_WAND, GAME_ITEM.CHANGE_LOLLIPOP, GAME_ITEM.MYSTIC_POWDER };
    /// <summary>
    /// 보스 묘드에서 사용되는 아이템 버튼.
    /// </summary>
    private readonly GAME_ITEM[] bossModeItems = { GAME_ITEM.HAMMER, GAME_ITEM.HONEY_BRUSH, GAME_ITEM.HONEY_STICK, GAME_ITEM.MAGIC_WAND, GAME_ITEM.MYSTIC_POWDER };

    /// <summary>
    /// Setter side effects run only when the value actually changes, so assigning NONE while
    /// already NONE does nothing, not even clearing itemText.
    /// </summary>
    private GAME_ITEM Equipment
    {
        get {
            return this.equipment;
        }
        set {
            if (this.equipment == value)
                return;
            this.equipment = value;
            JMFUtils.GM.StopSuggestPiece();
            
            // The board mask is shown for any equipped item and hidden for NONE.
            this.ShowBoardMask(equipment != GAME_ITEM.NONE);

            switch (this.equipment) {
                case GAME_ITEM.NONE:
                    // Unequipping puts every button back at z = 0 and switches every toggle off,
                    // not just the one that was selected.
                    for (int i = 0, e = itemButtons.Length; i < e; ++i) {
                        // bring back these items
                        Vector3 p = itemButtons[i].transform.localPosition;
                        p.z = 0f;
                        itemButtons[i].transform.localPosition = p;

                        itemToggleButtons[i].IsOn = false;
                    }
                    itemText.text = string.Empty;
                break;
                case GAME_ITEM.HAMMER:
                    itemText.text = "Hammer";
                break;
                case GAME_ITEM.HONEY_BRUSH:
                    itemText.text = "Honey Brush";
                break;
                case GAME_ITEM.HONEY_STICK:
                    itemText.text = "Honey Stick";
                break;
                case GAME_ITEM.MAGIC_WAND:
                    itemText.text = "Magic Wand";
                break;
                case GAME_ITEM.CHANGE_LOLLIPOP:
                    itemText.text = "Change Lollipop";
                break;
                case GAME_ITEM.MYSTIC_POWDER:
                    itemText.text = "Mystic Powder";
                break;
            }

            // Only the first button whose itemType matches is pulled forward to z = -10; the
            // return ends the setter right there.
            if (this.equipment != GAME_ITEM.NONE) {
                // for correct size of itembutton collider
                for (int i = 0, e = itemButtons.Length; i < e; ++i) {
                    if (itemButtons[i].itemType == equipment) {
                        Vector3 p = itemButtons[i].transform.localPosition;
                        p.z = -10f;
                        itemButtons[i].transform.localPosition = p;
                        return;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Builds the toggle cache from itemButtons, so buttons must be assigned before this runs.
    /// </summary>
    private void Awake() {
        Director.InspectPublicField(this);

        this.itemToggleButtons = new tk2dUIToggleButton[this.itemButtons.Length];
        for (int i = 0, e = this.itemButtons.Length; i < e; ++i) {
            this.itemToggleButtons[i] = this.itemButtons[i].GetComponent<tk2dUIToggleButton>();
        }

        // Plain assignment into a static slot, so only the most recent handler to wake receives
        // mission-collect animations.
        MissionCollectManager.MissionCollecting = this.AnimateGainMissionItem;
    }

    private static TweenDelegate.TweenCallback atv;
    public void DoDataExchange() {
    }

    /// <summary>
    /// Every handler added here has a matching removal in OnLeaveUIOveray; adding one without the
    /// other leaves it firing after the overlay closes or firing twice on re-entry.
    /// </summary>
    public void OnEnterUIOveray(object param) {
        // 이벤트 등록
        JMFRelay.OnClickPanel += OnClickPanel;
        JMFRelay.OnClickPiece += OnClickPiece;
        JMFRelay.OnFinishCombo += OnFinishCombo;
        JMFRelay.OnShuffle += OnShuffle;
        JMFRelay.OnGameOver += OnGameOver;
        JMFRelay.OnStartBonus += OnStartBonus;
        JMFRelay.OnPlayerMove += OnPlayerMove;
		Wallet.itemChangedCallback += OnChangedItem;
        this.missionMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Besides unsubscribing, clears any equipped item and drops the event hooks of both mission
    /// views.
    /// </summary>
    public void OnLeaveUIOveray() {
        // 이벤트 해제
        JMFRelay.OnClickPanel -= OnClickPanel;
        JMFRelay.OnClickPiece -= OnClickPiece;
        JMFRelay.OnFinishCombo -= OnFinishCombo;
        JMFRelay.OnShuffle -= OnShuffle;
        JMFRelay.OnGameOver -= OnGameOver;
        JMFRelay.OnStartBonus -= OnStartBonus;
        JMFRelay.OnPlayerMove -= OnPlayerMove;
		PriveLio.Wallet.itemChangedCallback -= OnChangedItem;

        this.ResetToggleItem();
        this.mission.DeleteEvent();
        this.bossMission.DeleteEvent();
    }

    /// <summary>
    /// Writes the backing field directly, so the setter's work (stopping the suggestion, restoring
    /// button z, clearing itemText) does not run here; only the toggles and the board mask are
    /// reset.
    /// </summary>
    public void ResetToggleItem() {
        this.equipment = GAME_ITEM.NONE;

        for (int i = 0, e = this.itemToggleButtons.Length; i < e; ++i) {
            itemToggleButtons[i].IsOn = false;
        }

        this.ShowBoardMask(false);
    }

    private void OnChangedItem(PriveLio.InventoryItem item, int count) {
        this.UpdateItems();
    }

    /// <summary>
    /// Boss levels hide the level number and normal mission and show the boss mission; other levels
    /// show "LEVEL n" and the normal mission. Either way the global level number is hidden and the
    /// item buttons are rearranged for the level's mode.
    /// </summary>
    public void OnGameReady(int number) {
        this.globalLevelNumber.gameObject.SetActive(false);

        if (JMFUtils.GM.CurrentLevel.isBossGame) {
            this.levelNumber.gameObject.SetActive(false);
            this.mission.gameObject.SetActive(false);

            this.bossMission.gameObject.SetActive(true);
            this.bossMission.UpdateBossMission();
        } else {
            this.levelNumber.gameObject.SetActive(true);
            this.levelNumber.text = String.Format("LEVEL {0}", number);
            this.mission.gameObject.SetActive(true);

            this.bossMission.gameObject.SetActive(false);

            this.mission.UpdateMission();
        }

        this.ArrangeItemButtons();
    }

    /// <summary>
    /// The three destroy-permission calls run on every panel click, before any check, even when
    /// nothing is equipped.
    /// </summary>
    private void OnClickPanel(Point pt) {
        JMFUtils.GM.SetAvailableDestroyForLavaCake();
        JMFUtils.GM.SetAvailableDestroyForPancakeFountain();
        JMFUtils.GM.SetAvailableDestroyForBoss();

        // Lollipop, powder and hammer stay equipped and are not applied here; their public Use
        // methods handle them.
        if (this.Equipment == GAME_ITEM.CHANGE_LOLLIPOP) {
            return;
        }
        if (this.Equipment == GAME_ITEM.MYSTIC_POWDER) {
            return;
        }
        if (this.Equipment == GAME_ITEM.HAMMER) {
            return;
        }

        // Clicks on empty panels or while pieces are still moving are ignored and keep the item
        // equipped.
        Board board = JMFUtils.GM[pt];
        if (board.PND is EmptyPanel) {
            return;
        }

        if (!JMFUtils.GM.IsAllBoardStable) {
            return;
        }
        
        Debugger.Assert(pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.OnClickPanel : pt is " + pt);

        switch (this.Equipment) {
            case GAME_ITEM.HONEY_BRUSH:
                this.UseHoneyBrush(pt);
            break;
            case GAME_ITEM.HONEY_STICK:
                this.UseHoneyStick(pt);
            break;
            case GAME_ITEM.MAGIC_WAND:
                this.UseMagicWand(pt);
            break;
        }
        
        // With no item equipped the switch does nothing, and the NONE assignment below is a no-op
        // because the setter returns early.
        UpdateItems();

        this.Equipment = GAME_ITEM.NONE;
    }

    public void OnClickCount(tk2dUIItem item) {
    }

    /// <summary>
    /// Charges one hammer, hits the board after a 1.2 second delay, and plays a crush effect from
    /// the on-screen hammer button to the board cell.
    /// </summary>
    public void UseHammer(Point pt) {
        Debugger.Assert(pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.UseHammer : pt is " + pt);
        
        Wallet.Use("hammer", 1, null);

        Board b = JMFUtils.GM[pt];
        b.Hit(1.2f, GAME_ITEM.HAMMER);

        // Effect
        Vector3 f = UnityEngine.GameObject.Find("item_hammer").transform.position;
        f.z -= 1;
        // Converts the board cell's position into this overlay's space by removing the scene,
        // scene-camera and overlay offsets; the z - 1 on both points draws the effect in front.
        Vector3 t = JMFUtils.GM[pt].Position - (Scene.CurrentScene().gameObject.transform.position + Scene.SceneCamera.transform.localPosition - transform.position);
        t.z -= 1;
        EffectManager.ins.ShowHammerCrushEffect(f, t);

        Scene.CurrentScene().SendMessage("MarkOnUseItem", "Hammer");

        this.UpdateItems();

        this.Equipment = GAME_ITEM.NONE;
    }

    /// <summary>
    /// Clears the clicked row: one brush is charged, every reachable cell left and right of pt is
    /// hit at 0.8 seconds, and a line effect spans the hit cells. Equipment is reset by the caller,
    /// not here.
    /// </summary>
    private void UseHoneyBrush(Point pt, float delayTime = 0.1f) {
        Debugger.Assert(pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.UseHoneyBrush : pt is " + pt);
        
        Wallet.Use("honey_brush", 1, null);

        // Find available boards
        Board b = JMFUtils.GM[pt];
        List<Board> boards = new List<Board>();
        List<Board> burstCakes = new List<Board>();
        
        // Both sweeps start at b and share boards and burstCakes, so b is hit only in the first
        // sweep and a cake spanning both sides is hit once.
        GetBoardByDirection(ref boards, b, JMF_DIRECTION.LEFT, 0.8f, 0f, GAME_ITEM.HONEY_BRUSH, ref burstCakes);
        GetBoardByDirection(ref boards, b, JMF_DIRECTION.RIGHT, 0.8f, 0f, GAME_ITEM.HONEY_BRUSH, ref burstCakes);

        // Finds the outermost hit cells; for example with b at X = 3 and hits from X = 1 to X = 6,
        // leftEnd.X is 1 and the effect runs from leftEnd with length 5.
        Board leftEnd = b;
        Board rightEnd = b;
        for (int i = 0, e = boards.Count; i < e; ++i) {
            if (leftEnd.X > boards[i].X) {
                leftEnd = boards[i];
            }
            if (rightEnd.X < boards[i].X) {
                rightEnd = boards[i];
            }
        }


        EffectManager.ins.CrushBlocksUsingIngameLineBreaker(leftEnd.Position, rightEnd.X - leftEnd.X, true, 0.8f);
        BMSoundHelper.Play("line", false,1f);

        Scene.CurrentScene().SendMessage("MarkOnUseItem", "HoneyBrush");
    }

    /// <summary>
    /// Column version of the brush: one stick is charged, cells up and down from pt are hit at 0.8
    /// seconds, and a line effect spans them.
    /// </summary>
    private void UseHoneyStick(Point pt, float delayTime = 0.1f) {
        Debugger.Assert(pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.UseHoneyStick : pt is " + pt);
        
        Wallet.Use("honey_stick", 1, null);

        // Find available boards
        Board b = JMFUtils.GM[pt];
        List<Board> boards = new List<Board>();
        List<Board> burstCakes = new List<Board>();

        GetBoardByDirection(ref boards, b, JMF_DIRECTION.UP, 0.8f, 0f, GAME_ITEM.HONEY_STICK, ref burstCakes);
        GetBoardByDirection(ref boards, b, JMF_DIRECTION.DOWN, 0.8f, 0f, GAME_ITEM.HONEY_STICK, ref burstCakes);

        // bottomEnd ends as the hit cell with the smallest Y and topEnd with the largest; hits at
        // Y = 2 to 7 give a length of 5 drawn from topEnd.
        Board bottomEnd = b;
        Board topEnd = b;
        for (int i = 0, e = boards.Count; i < e; ++i) {
            if (bottomEnd.Y > boards[i].Y) {
                bottomEnd = boards[i];
            }
            if (topEnd.Y < boards[i].Y) {
                topEnd = boards[i];
            }
        }

        EffectManager.ins.CrushBlocksUsingIngameLineBreaker(topEnd.Position, topEnd.Y - bottomEnd.Y, false, 0.8f);
        BMSoundHelper.Play("line", false,1f);
        
        Scene.CurrentScene().SendMessage("MarkOnUseItem", "HoneyStick");
    }

    /// <summary>
    /// Charges one powder and hits every listed point at once with no delay; the destroy
    /// permissions are enabled first, as for a panel click.
    /// </summary>
    public void UseMysticPowder(List<Point> points) {
        Debugger.Assert(points != null, "PlayOverlayHandler.UseMysticPowder : points is null");
        
        JMFUtils.GM.SetAvailableDestroyForLavaCake();
        JMFUtils.GM.SetAvailableDestroyForPancakeFountain();
        JMFUtils.GM.SetAvailableDestroyForBoss();

        Wallet.Use("mystic_powder", 1, null);

        Scene.CurrentScene().SendMessage("MarkOnUseItem", "MysticPowder");
        
        for (int i = 0, e = points.Count; i < e; ++i) {
            JMFUtils.GM[points[i]].Hit(0f, GAME_ITEM.MYSTIC_POWDER);
        }
        
        UpdateItems();

        this.Equipment = GAME_ITEM.NONE;
    }

    /// <summary>
    /// Clears every piece sharing the clicked piece's colour.
    /// </summary>
    private void UseMagicWand(Point pt, float delayTime = 0.1f) {
        Debugger.Assert(pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.UseMagicWand : pt is " + pt);
        
        Board b = JMFUtils.GM[pt];
        // An empty cell or an unmatchable piece returns before charging, so no wand is used;
        // OnClickPanel still unequips afterwards.
        if (b.Piece == null || b.Piece.PD == null || !b.Piece.IsMatchable())
            return;

        Wallet.Use("magic_wand", 1, null);

        // Colour is taken from the clicked board and compared with each piece's ColorIndex; every
        // filled, matchable, same-colour board gets a change effect and a hit with the shared
        // delay.
        int color = b.ColorIndex;
        foreach (Board board in JMFUtils.GM.Boards) {
            if (!board.IsFilled)
                continue;
            if (!board.Piece.IsMatchable())
                continue;
            if (board.Piece.ColorIndex != color)
                continue;
            EffectManager.ins.ShowEffect(board.Position, "Change_block", 1f);
            board.Hit(delayTime, GAME_ITEM.MYSTIC_POWDER);
        }

        BMSoundHelper.Play("snow_attack",false,1f);
        BMSoundHelper.Play("combo1",false,1f);

        Scene.CurrentScene().SendMessage("MarkOnUseItem", "MagicWand");
    }

    /// <summary>
    /// Only charges the lollipop, plays a sound, refreshes the buttons and unequips; no board
    /// change happens in this method.
    /// </summary>
    public void UseChangeLollipop() {
        Wallet.Use("change_lollipop", 1, null);

        BMSoundHelper.Play("combo1",false,1f);

        Scene.CurrentScene().SendMessage("MarkOnUseItem", "ChangeLollipop");

        this.UpdateItems();

        this.Equipment = GAME_ITEM.NONE;
    }

    private void OnClickPiece(Point pt) {
        BMSoundHelper.Play("touch",false,1f);
    }

    /// <summary>
    /// Combos under 4 are ignored, and only those reach the best-combo record. The word picks as 4
    /// GOOD, 5 GREAT, 6 FANTASTIC, 7 PERFECT, 8 AWESOME, 9 or more CRAZY.
    /// </summary>
    private void OnFinishCombo(int comboCount) {
        if (comboCount < 4) {
            return;
        }

        if (comboCount > Data.Root.Data.gameData.record.BestCombo) {
            Data.Root.Data.gameData.record.BestCombo = comboCount;
        }

        WordEffect effect = BMPool.GetItem<WordEffect>("WordEffect", this.effects);
        if (comboCount > 8) {
            effect.ShowWord(WORD_TYPE.CRAZY);
        } else if (comboCount > 7) {
            effect.ShowWord(WORD_TYPE.AWESOME);
        } else if (comboCount > 6) {
            effect.ShowWord(WORD_TYPE.PERFECT);
        } else if (comboCount > 5) {
            effect.ShowWord(WORD_TYPE.FANTASTIC);
        } else if (comboCount > 4) {
            effect.ShowWord(WORD_TYPE.GREAT);
        } else if (comboCount > 3) {
            effect.ShowWord(WORD_TYPE.GOOD);
        }
    }

    /// <summary>
    /// Shows the shuffle word at once and delays the sound by half a second.
    /// </summary>
    private void OnShuffle() {
        WordEffect effect = BMPool.GetItem<WordEffect>("WordEffect", this.effects);
        effect.ShowWord(WORD_TYPE.SHUFFLE);
        // Invoke finds the method by name string, so renaming PlayShuffle silently stops the
        // sound.
        Invoke("PlayShuffle", 0.5f);
    }

    private void PlayShuffle() {
        BMSoundHelper.Play("shuffle",false,1f);
    }

    /// <summary>
    /// Returns every pooled mask and empties the list so a later rebuild starts from nothing.
    /// </summary>
    private void OnDisable() {
        for (int i = 0, e = this.masks.Count; i < e; ++i) {
            BMPool.Abandon(masks[i].gameObject);
        }
        masks.Clear();
    }

    /// <summary>
    /// The int return only satisfies the event's delegate type; winning or losing both just
    /// unequip.
    /// </summary>
    private int OnGameOver(bool isWin, int grade, int score) {
        this.Equipment = GAME_ITEM.NONE;
        return 0;
    }

    private void OnStartBonus() {
        this.Equipment = GAME_ITEM.NONE;
    }

    private void OnPlayerMove() {
        this.Equipment = GAME_ITEM.NONE;
    }

    /// <summary>
    /// Handles an item toggle: equip or unequip when the wallet holds the item, otherwise open the
    /// purchase popup.
    /// </summary>
    private void OnClickItem(tk2dUIToggleButton toggle) {
        Debugger.Assert(toggle != null, "PlayOverlayHandler.OnClickItem : " + toggle.gameObject.name + " Toggle is null.");
        
        // Outside PLAY or while the board moves the toggle is forced back off; a locked button
        // instead returns leaving the toggle as clicked.
        if (JMFUtils.GM.State != JMF_GAMESTATE.PLAY || !JMFUtils.GM.IsAllBoardStable) {
            toggle.IsOn = false;
            return;
        }
        
        ItemButton button = toggle.gameObject.GetComponent<ItemButton>();
        if (button.isLocked) {
            return;
        }
        GAME_ITEM itemType = button.itemType;
        string itemName = this.GetItemName(itemType);

        // Count comes from the wallet key given by GetItemName, so both lookups must use the same
        // names as the Wallet.Use calls.
        if (Wallet.GetItemCount(itemName) > 0) {
            if (toggle.IsOn) {
                this.Equipment = itemType;
            } else {
                // Checked before Equipment changes so the colour switcher is removed only when the
                // lollipop was the equipped item.
                if (this.Equipment == GAME_ITEM.CHANGE_LOLLIPOP) {
                    ItemUseManager.RemoveColorSwitcher();
                }
                this.Equipment = GAME_ITEM.NONE;
            }
        } else {
            // Play is paused here and resumed in BuyCallback once the popup closes.
            toggle.IsOn = false;
            JMFUtils.GM.Pause();
            string itemTypeStr = itemType.ToString();
            // Enum.Parse throws ArgumentException unless BOOST_ITEM_TYPE has a member with exactly
            // the same name as the GAME_ITEM value.
            BOOST_ITEM_TYPE boostType = (BOOST_ITEM_TYPE)Enum.Parse(typeof(BOOST_ITEM_TYPE), itemTypeStr);
            Scene.ShowPopup("BuyPopup", boostType, BuyCallback);
        }
                
        BMSoundHelper.Play("touch", false,1f);
    }

    /// <summary>
    /// Maps an item to its wallet key; NONE and any other value give an empty string.
    /// </summary>
    private string GetItemName(GAME_ITEM itemType) {
        string itemName = String.Empty;
        switch(itemType) {
            case GAME_ITEM.HAMMER: itemName = "hammer"; break;
            case GAME_ITEM.HONEY_BRUSH: itemName = "honey_brush"; break;
            case GAME_ITEM.HONEY_STICK: itemName = "honey_stick"; break;
            case GAME_ITEM.MAGIC_WAND: itemName = "magic_wand"; break;
            case GAME_ITEM.CHANGE_LOLLIPOP: itemName = "change_lollipop"; break;
            case GAME_ITEM.MYSTIC_POWDER: itemName = "mystic_powder"; break;
            default:
                Debugger.Assert(true, "PlayOverlayHandler.GetItemName : itemType is null.");
            break;
        }
        return itemName;
    }

    /// <summary>
    /// The click sound plays even when the game is not in PLAY; only the escape message is gated.
    /// </summary>
    private void OnClickPause(tk2dUIItem item) {
        BMSoundHelper.Play("button_click",false,1f);

        if (JMFUtils.GM.State != JMF_GAMESTATE.PLAY) {
            return;
        }
        Scene.CurrentScene().SendMessage("OnEscape");
    }

    private void ShowBoardMask(bool isEnable) {
        this.boardMask.SetActive(isEnable);
    }

    /// <summary>
    /// Takes a pooled mask under maskRoot, sized one cell square from the board's cell size and
    /// placed at the board's local position.
    /// </summary>
    private tk2dUIMask MakeMaskFor(Board board) {
        Debugger.Assert(board != null, "PlayOverlayHandler.MakeMaskFor : board is null");
        tk2dUIMask mask = BMPool.GetItem<tk2dUIMask>("mask2", this.maskRoot.transform);

        Vector2 size = new Vector2(JMFUtils.GM.Size, JMFUtils.GM.Size);
        mask.size = size;
        mask.transform.localPosition = board.LocalPosition;
        mask.Build();

        return mask;
    }

    private void BuyCallback(object param) {
		UpdateItems();
        JMFUtils.GM.Resume();
    }
    
    /// <summary>
    /// Rebuilds a mask over every playable board cell and positions itemText and the warning
    /// message just above the used rows.
    /// </summary>
    private void UpdateMaskPositionAndSize( Vector3 camPos ) {
        for (int i = 0, e = this.masks.Count; i < e; ++i) {
            BMPool.Abandon(this.masks[i].gameObject);
        }
		masks.Clear();

        // Collects each distinct row index that received a mask.
        List<int> yList = new List<int>();
        foreach (Board board in JMFUtils.GM.Boards) {
            // Exact type comparison: subclasses of these panel types are not excluded and get
            // masks.
            if(!board.PND.GetType().Equals(typeof(EmptyPanel)) 
            && !board.PND.GetType().Equals(typeof(CreatorPanel))
            && !board.PND.GetType().Equals(typeof(CreatorSpiralPanel))
            && !board.PND.GetType().Equals(typeof(CreatorPiecePanel))
            && !board.PND.GetType().Equals(typeof(InvisibleObstructionPanel))){
                masks.Add(MakeMaskFor(board));
                if (!yList.Contains(board.PT.Y)) {
                    yList.Add(board.PT.Y);
                }
            }
        }

        // With no rows collected minY stays 8 and maxY 0, giving a height of -3.5 and a center of
        // 4.
        int minY = 8;
        int maxY = 0;
        for (int i = 0, e = yList.Count; i < e; ++i) {
            if (minY > yList[i]) {
                minY = yList[i];
            }
            if (maxY < yList[i]) {
                maxY = yList[i];
            }
        }
        
        this.maskRoot.transform.localPosition = new Vector3(-camPos.x, -camPos.y, 0);
        // Height is half the row span and center the mid row; rows 2 to 6 give height 2.5 and
        // center 4, so pos.y is -camPos.y + 2.5 cells and itemText sits one cell higher.
        float height = (maxY - minY + 1) * 0.5f;
        float center = (minY + maxY) * 0.5f;
        Vector3 pos = Vector3.zero;
        pos.y = -camPos.y + (height + center - 4) * JMFUtils.GM.Size;
        this.itemText.transform.localPosition = new Vector3(pos.x, pos.y + JMFUtils.GM.Size, -1);
        this.warningMessage.transform.localPosition = new Vector3(pos.x, pos.y, -1);
    }

    /// <summary>
    /// Walks from bd in one direction until the neighbour lookup yields null, hitting each valid
    /// cell and recording it in boards. Hit time starts at startTime + delayTime and grows by
    /// delayTime per step; with 0 delay every cell is hit at the same moment.
    /// </summary>
    private void GetBoardByDirection(ref List<Board> boards, Board bd, JMF_DIRECTION direction, float startTime, float delayTime, GAME_ITEM item, ref List<Board> burstCakes) {
        Debugger.Assert(bd != null, "PlayOverlayHandler.GetBoardByDirection : Board is null.");
        
        Board b = bd;
        float time = startTime + delayTime;
        // Empty panels and cells already recorded are passed over without stopping the walk.
        while (b != null) {
            if (b != null && !(b.PND is EmptyPanel) && !boards.Contains(b)) {
                // check burstcake panel
                if (b.PND is BurstCakePanel) {
                    // Each burst cake is keyed by its root cake, so only the first cell reached of
                    // a multi-cell cake is hit and recorded.
                    BurstCakePanel burstPanel = b.PND as BurstCakePanel;
                    Board cake = burstPanel.GetRootCake(b.Panel);
                    if (!burstCakes.Contains(cake)) {
                        burstCakes.Add(cake);
                        boards.Add(b);
                        b.Hit(time, item);
                    }
                } else if (b.PD is BoosterEffectAbsorberPiece) {
                    break;
                } else {
                    boards.Add(b);
                    b.Hit(time, item);
                }
            }
            // Indexing a board by direction gives its neighbour.
            b = b[direction];
            time += delayTime;
        }
    }

    /// <summary>
    /// Opens the store while paused; the callback refreshes item counts and resumes play.
    /// </summary>
    private void OnClickCoin(tk2dUIItem item) {
        if (JMFUtils.GM.State != JMF_GAMESTATE.PLAY) {
            return;
        }
        BMSoundHelper.Play("button_click", false,1f);

        JMFUtils.GM.Pause();
        Scene.ShowPopup("StorePopup", null, (object param) => {
            this.UpdateItems();
            JMFUtils.GM.Resume();
        });
    }

    /// <summary>
    /// Asks each button to refresh itself.
    /// </summary>
    private void UpdateItems() {
        for (int i = 0; i < this.itemButtons.Length; ++i) {
            this.itemButtons[i].UpdateItem();
        }
    }

    private void OnClickEdit() {
    }

    /// <summary>
    /// Flies a collected piece to its mission icon. obj must be an object array holding the piece's
    /// GameObject at index 0 and the target name string at index 1.
    /// </summary>
    public void AnimateGainMissionItem(object obj, Action onComplete) {
        Debugger.Assert(obj != null, "PlayOverlayHandler.AnimateGainMissionItem : Items are null.");
        object[] items = (object[])obj;
        GameObject go = (GameObject)items[0];

        // A piece whose target is not in the mission goes straight back to the pool and onComplete
        // is never called.
        if (!this.mission.IsContainTarget((string)items[1])) {
            BMPool.Abandon(go);
            return;
        }

        // Maps the piece from the scene camera into this overlay camera's world space through a
        // shared screen point.
        Vector3 originPosInScreen = Scene.SceneCamera.WorldToScreenPoint(go.transform.position);
        Vector3 startPos = cam.ScreenToWorldPoint(originPosInScreen);
        Vector3 endPos = Vector3.zero;

        Vector3 originPos = startPos; originPos.z = endPos.z - 1;

        tk2dSprite missionTargetSprite = null;
        string target = (string)items[1];
        bool isChoco = false;

        // Sinker targets get a splash effect and, below, a pop-and-shrink scale animation instead
        // of a steady one.
        if(target == "SINKER_1" || target == "SINKER_2" || target == "SINKER_3" || target == "SINKER_4" || target == "SINKER_5") {
            EffectManager.ins.ShowEffect(go.transform.position, "ChocoSplashEffect", 0.5f);
            isChoco = true;
        }

        missionTargetSprite = this.mission.GetTargetIcon((string)items[1]);

        endPos = (missionTargetSprite != null) ? missionTargetSprite.transform.position : Vector3.zero;
        Vector3 endScale;
        // PUZZLE pieces end at a fixed 0.2 scale; other targets end at twice their mission icon's
        // scale.
        if((string)items[1] == "PUZZLE") {
            endScale = new Vector3(0.2f,0.2f,1);
        }
        else {
            endScale = missionTargetSprite.scale*2;
        }

        startPos.z = endPos.z - 2;
        go.transform.position = startPos;

        Vector3 itemScale = go.transform.localScale;

        Sequence seq = new Sequence(new SequenceParms().OnComplete(
            delegate() {
            }));
        
        // The curved path goes first to a random side point, 0.5 to 2 units left or right and
        // targetY units lower, and then to the icon.
        float targetX = UnityEngine.Random.Range(0.5f, 2);
        float targetY = UnityEngine.Random.Range(1, 2);
        bool xIsPlus = UnityEngine.Random.Range(0, 2) == 0 ? true : false;
        if (!xIsPlus) {
            targetX *= -1f;
        }
        
        Vector3[] path = new Vector3[2];
        path[0] = new Vector3(startPos.x + targetX, startPos.y - targetY, startPos.z);
        path[1] = endPos;
        
        // One random start delay of 0 to 0.2 seconds is shared by every tween in the sequence so
        // they stay in step.
        float randomTime = UnityEngine.Random.Range(0f, 0.2f);

        // Grows the piece to 1.2 times its scale over the first 0.3 seconds.
        TweenParms tp = new TweenParms().Prop("localScale", itemScale * 1.2f).Ease(EaseType.EaseOutQuad); 
        seq.Insert(randomTime, HOTween.To(go.transform, 0.3f, tp));
        
        tp = new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Curved)).Ease(EaseType.EaseInOutSine)
            .OnComplete(
                delegate() {
                    BMPool.Abandon(go);
            });
        // Flight lasts 0.9 to 1.1 seconds and the piece returns to the pool when the path tween
        // completes.
        float time = UnityEngine.Random.Range(0.9f, 1.1f);
        seq.Insert(randomTime, HOTween.To(go.transform, time, tp));

        if(!isChoco) {
            tp = new TweenParms().Prop("localScale", endScale).Ease(EaseType.EaseInQuad);
            seq.Insert(randomTime, HOTween.To(go.transform, time, tp)); 
        }
        else {
            // Sinkers swell to three times endScale at 0.4 seconds after the start delay, then
            // shrink to endScale over the last 30 percent of the flight; for a 1 second flight
            // that runs from 0.7 to 1.0.
            tp = new TweenParms().Prop("localScale", endScale * 3).Ease(EaseType.EaseInQuad);
            seq.Insert(randomTime + 0.4f, HOTween.To(go.transform, 0.15f, tp)); 

            tp = new TweenParms().Prop("localScale", endScale).Ease(EaseType.EaseInQuad);
            seq.Insert(randomTime + (time * 0.7f), HOTween.To(go.transform, (time * 0.3f), tp));  
        }

        seq.Play();

        // Runs on its own fixed 1.3 second timer, the longest possible start delay plus flight, so
        // onComplete and the sound fire at or after the piece lands.
        Sequence progressScaleSeq = new Sequence(new SequenceParms().OnComplete(
            delegate() {
                if (onComplete != null) {
                    onComplete();
                }
                BMSoundHelper.Play("goal_get", false,1f);
            }));
        progressScaleSeq.AppendInterval(1.3f);
        progressScaleSeq.Play();
    }

    /// <summary>
    /// Picks the item set for the level's mode and assigns it to the buttons in order, locking each
    /// button whose item is not unlocked in the saved record.
    /// </summary>
    public void ArrangeItemButtons() {
        int itemOrder = 0;

        // Priority is boss, then climber or hidden piece, then underlayer; anything else uses the
        // etc set.
        GAME_ITEM[] modeItems = this.etcModeItems;
        if (JMFUtils.GM.CurrentLevel.isBossGame) {
            modeItems = this.bossModeItems;
        } else if (JMFUtils.GM.CurrentLevel.isClearClimberGame || JMFUtils.GM.CurrentLevel.isClearHiddenPiece) {
            modeItems = this.penguinModeItems;
        } else if (JMFUtils.GM.CurrentLevel.isClearUnderLayerGame) {
            modeItems = this.backlayersModeItems;
        }

        // Fixed at five, so every mode array needs five entries and itemButtons at least five.
        // Each array holds only handled items, so itemOrder advances every pass and equals i.
        for (int i = 0; i < 5; ++i) {
            switch(modeItems[i]) {
                case GAME_ITEM.HAMMER : {
                    this.itemButtons[itemOrder].itemType = GAME_ITEM.HAMMER; itemOrder++;
                    this.itemButtons[i].Reset(!Data.Root.Data.gameData.record.HammerUnlocked);
                }
                break;
                case GAME_ITEM.HONEY_BRUSH : {
                    this.itemButtons[itemOrder].itemType = GAME_ITEM.HONEY_BRUSH; itemOrder++;
                    this.itemButtons[i].Reset(!Data.Root.Data.gameData.record.HoneyBrushUnlocked);
                }
                break;
                case GAME_ITEM.HONEY_STICK : {
                    this.itemButtons[itemOrder].itemType = GAME_ITEM.HONEY_STICK; itemOrder++;
                    this.itemButtons[i].Reset(!Data.Root.Data.gameData.record.HoneyStickUnlocked);
                }
                break;
                case GAME_ITEM.MAGIC_WAND : {
                    this.itemButtons[itemOrder].itemType = GAME_ITEM.MAGIC_WAND; itemOrder++;
                    this.itemButtons[i].Reset(!Data.Root.Data.gameData.record.MagicWandUnlocked);
                }
                break;
                case GAME_ITEM.CHANGE_LOLLIPOP : {
                    this.itemButtons[itemOrder].itemType = GAME_ITEM.CHANGE_LOLLIPOP; itemOrder++;
                    this.itemButtons[i].Reset(!Data.Root.Data.gameData.record.ChangeLollipopUnlocked);
                }
                break;
                case GAME_ITEM.MYSTIC_POWDER : {
                    this.itemButtons[itemOrder].itemType = GAME_ITEM.MYSTIC_POWDER; itemOrder++;
                    this.itemButtons[i].Reset(!Data.Root.Data.gameData.record.MysticPowderUnlocked);
                }
                break;
            }
        }

        this.UpdateItems();
    }

    /// <summary>
    /// Shows the mission mask sized to the mission's rendered bounds; Expand grows the size by 0.5
    /// on each axis, a quarter unit per side.
    /// </summary>
    public void ShowMissionMask() {
        Bounds b = Scene.GetRenderBound(this.mission.gameObject);

        b.Expand(new Vector3(0.5f, 0.5f, 0.5f));

        this.missionMask.gameObject.SetActive(true);
        this.missionMask.size = b.size;
        this.missionMask.Build();
    }

    public void CloseMissionMask() {
        this.missionMask.gameObject.SetActive(false);
    }
}
