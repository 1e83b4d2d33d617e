/*
 * Plays short-lived visual effects for board events: each public method fetches a DefaultEffect by
 * prefab name from BMPool under this transform, places it with Reset, starts it, and usually
 * schedules its release through the Recycle coroutine after a fixed delay. Awake publishes the
 * instance through ins and hooks four methods into delegates on JMFUtils.GM and Board, so those
 * callers reach this class without a reference to it. Color-based methods build the prefab name
 * from the lowercased COLOR_TYPE name and pick a material by the same index. Spinstars shown
 * through ShowContinueSpinstar are held in spinstarList until CleanSpinstarList releases them all
 * at once.
 */
using UnityEngine;
using System.Collections;
using Logger = PriveLio.Diagnostics.Logger;
using System.Collections.Generic;
using System;

public class EffectManager : MonoBehaviour {
    /// <summary>
    /// Backing field for ins; it stays null until Awake has run, so callers that use ins earlier
    /// get null.
    /// </summary>
    static EffectManager _this;
	public static EffectManager ins { get { return _this; } set { _this = value; } }
	/// <summary>
	/// Indexed by color index in CrushNormalBlock; the index must be below the array length or the
	/// lookup throws.
	/// </summary>
	public Material[] colorPieceMaterialList;
	/// <summary>
	/// Indexed by color index in CrushColorBlocker, with the same bounds rule as
	/// colorPieceMaterialList.
	/// </summary>
	public Material[] colorBlockerMaterialList;
	/// <summary>
	/// Indexed by color index in ShowColorAbsorberEffect.
	/// </summary>
	public Material[] colorAbsorberMaterialList;

    // Use this for initialization
    void Awake() {
        // Set before the delegates are assigned, so anything those delegates trigger can already
        // reach this instance through ins.
        _this = this;
        JMFUtils.GM.OnSwipeEffect = ShowSwipeEffect;
        JMFUtils.GM.OnChangeNormalToSpecial = ChangeNormalBlock2SpecialBlock;
        Board.OnCrushChocoShade = CrushChocoShade;
        Board.OnCrushGlassOrIce = CrushGlassOrIce;
    }

    /// <summary>
    /// Holds only the effects that ShowContinueSpinstar keeps alive with no timed release;
    /// CleanSpinstarList releases them and empties the list.
    /// </summary>
    public List<GameObject> spinstarList { get; set; }

    /// <summary>
    /// Moves the effect to the given x and y with z replaced by zPos (default -50), and restores
    /// unit scale in case an earlier use changed it. Rotation is left as it is, so callers that
    /// need an orientation set it after this call.
    /// </summary>
    void Reset(GameObject effect, Vector3 _position, float zPos = -50f) {
        Vector3 crushedPos = _position;
        crushedPos.z = zPos;
        effect.transform.position = crushedPos;
        effect.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Waits waitTime seconds, then hands obj to BMPool.Abandon; started through StartCoroutine so
    /// the caller does not block.
    /// </summary>
    public IEnumerator Recycle(GameObject obj, float waitTime = 0.5f) {
        yield return new WaitForSeconds(waitTime);
        BMPool.Abandon(obj);
    }

    /// <summary>
    /// Abandons this manager's own GameObject, not an effect instance.
    /// </summary>
    public void Recycle() {
        BMPool.Abandon(gameObject);
    }

    /// <summary>
    /// Generic path: any prefab name, default z of -50, released after _deleteWaitTime seconds.
    /// </summary>
    public void ShowEffect(Vector3 _position, string _prefabName, float _deleteWaitTime = 0.5f) {
        var effect = BMPool.GetItem<DefaultEffect>(_prefabName, transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, _deleteWaitTime));
    }

    public void ShowTouchEffect(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("TouchBlock", transform);
        // Places the effect 5 units further along z than the given point, e.g. a touch at z 0 puts
        // the effect at z 5, instead of the fixed -50.
        Reset(effect.gameObject, _position, _position.z + 5);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 0.5f));
    }

    public void ShowSwipeEffect(Vector3 _position, JMF_DIRECTION dir) {
        var effect = BMPool.GetItem<DefaultEffect>("SwipeEffect", transform);
        Reset(effect.gameObject, _position, _position.z + 5);
        // The color is set every time before the effect starts.
        effect._effect.startColor = Color.white;
        // Each direction maps to a rotation about one axis; a direction not listed here leaves the
        // rotation the effect already had.
        switch(dir) {
            case JMF_DIRECTION.RIGHT:
                effect.transform.localRotation = Quaternion.Euler(0, 90, 0);
                break;
            case JMF_DIRECTION.LEFT:
                effect.transform.localRotation = Quaternion.Euler(0, -90, 0);
                break;
            case JMF_DIRECTION.DOWN:
                effect.transform.localRotation = Quaternion.Euler(90, 0, 0);
                break;
            case JMF_DIRECTION.UP:
                effect.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                break;
        }
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 0.5f));
    }

    public void CrushNormalBlock(Vector3 _position, int _colorIndex = 0) {
        // The int is cast straight to COLOR_TYPE, so the prefab name is "Crash_" plus that
        // member's name in lower case; an index with no matching member turns into a numeric
        // string and a prefab name that may not exist.
        COLOR_TYPE currentColorKind = (COLOR_TYPE)_colorIndex;
        string colorName = currentColorKind.ToString().ToLower();

        DefaultEffect effect = BMPool.GetItem<DefaultEffect>("Crash_" + colorName, transform);
        // The material is chosen by the same index as the prefab, so the prefab name and
        // colorPieceMaterialList must stay in the same color order.
        effect._colorMaterialChangePart.GetComponent<Renderer>().material = colorPieceMaterialList[_colorIndex];
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void ChangeNormalBlock2SpecialBlock(Vector3 _position) {
        DefaultEffect effect = BMPool.GetItem<DefaultEffect>("Change_block", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void CrushBigBlocker(Vector3 _position) {
        DefaultEffect effect = BMPool.GetItem<DefaultEffect>("Crash_cake", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 0.50f));
    }

    /// <summary>
    /// Used to hammer.
    /// </summary>
    /// <param name="_fromPos">Start position.</param>
    /// <param name="_toPos">Target position.</param>
    public void ShowHammerCrushEffect(Vector3 _fromPos, Vector3 _toPos) {
        DefaultEffect effect = BMPool.GetItem<DefaultEffect>("Hammer_Effect", transform);
        Reset(effect.gameObject, _fromPos);
        // The hammer effect gets the target position and runs longer than most effects, with a 2
        // second release.
        effect.ShowHammerEffect(_toPos);
        StartCoroutine(Recycle(effect.gameObject, 2f));
    }

    public void CrushGlassOrIce(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("Crash_ice", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        // Plays a sound along with the visual; it is the target of Board.OnCrushGlassOrIce set in
        // Awake.
        BMSoundHelper.Play("sugar_destroy", false, 1f);
        StartCoroutine(Recycle(effect.gameObject, 2f));
    }

    public void CrushChocoShade(Vector3 _position, int _life) {
        // The prefab suffix is one above the life passed in: life 0 gives "Crash_shade_1" and life
        // 2 gives "Crash_shade_3".
        int crushShadeNum = _life + 1;
        var effect = BMPool.GetItem<DefaultEffect>("Crash_shade_" + crushShadeNum, transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        BMSoundHelper.Play("cocoa_destroy", false, 1f);
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void CrushColorBlocker(Vector3 _position, int _colorIndex = 0) {
        COLOR_TYPE currentColorKind = (COLOR_TYPE)_colorIndex;
        string colorName = currentColorKind.ToString().ToLower();

        // Uses the same "Crash_" prefab family as CrushNormalBlock; only the material list
        // differs.
        var effect = BMPool.GetItem<DefaultEffect>("Crash_" + colorName, transform);
        effect._colorMaterialChangePart.GetComponent<Renderer>().material = colorBlockerMaterialList[_colorIndex];
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void CrushDefalutBlocker(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("Crash_blocker", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void ShowMovebomeExplosion(Vector3 _position, bool isLarge) {
        // isLarge picks "BombExplosion_L", otherwise "BombExplosion_S".
        string movebombeTypeName = isLarge ? "L" : "S";
        var effect = BMPool.GetItem<DefaultEffect>("BombExplosion_" + movebombeTypeName, transform);
        // Places the explosion one unit below the given z, e.g. z 0 gives -1, instead of the fixed
        // -50.
        Reset(effect.gameObject, _position, _position.z - 1);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void CrushLock(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("Crash_lock", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void CrushMultiBlocker(Vector3 _position, int _life) {
        DefaultEffect effect;
        // Life 1 picks "Crash_multiBlocker_2"; any other value, including 0 or 3, picks
        // "Crash_multiBlocker_1".
        if (_life == 1) {
            effect = BMPool.GetItem<DefaultEffect>("Crash_multiBlocker_2", transform);
        } else {
            effect = BMPool.GetItem<DefaultEffect>("Crash_multiBlocker_1", transform);
        }
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void ShowSpinstar(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("Spinstar", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    /// <summary>
    /// Shows the cage crush effect.
    /// </summary>
    public void CrushCage(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("Crash_cage", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    /// <summary>
    /// Shows the smoke effect.
    /// </summary>
    /// <param name="_position">Position.</param>
    public void ShowSmokeEffect(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("SmokeEffect", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 0.5f));
    }

    public void ShowHorizontalLineEffect(Vector3 _position, int _colorIndex, bool _isBig = false) {
        LINE_EFFECT_TYPE size = LINE_EFFECT_TYPE.NORMAL;

        if (_isBig) {
            size = LINE_EFFECT_TYPE.BIG;
        }

        COLOR_TYPE currentColorKind = (COLOR_TYPE)_colorIndex;
        string colorName = currentColorKind.ToString().ToLower();
        // Horizontal and vertical lines share the "Line_" prefab; only the z rotation differs (90
        // here, 0 in the vertical version).
        var effect = BMPool.GetItem<DefaultEffect>("Line_" + colorName, transform);

        Reset(effect.gameObject, _position);

        effect.transform.localRotation = Quaternion.Euler(0, 0, 90);

        effect.ShowLineEffect(size);
        StartCoroutine(Recycle(effect.gameObject, 1.5f));
    }

    public void ShowVerticalLineEffect(Vector3 _position, int _colorIndex, bool _isBig = false) {
        LINE_EFFECT_TYPE size = LINE_EFFECT_TYPE.NORMAL;

        if (_isBig) {
            size = LINE_EFFECT_TYPE.BIG;
        }

        COLOR_TYPE currentColorKind = (COLOR_TYPE)_colorIndex;
        string colorName = currentColorKind.ToString().ToLower();
        var effect = BMPool.GetItem<DefaultEffect>("Line_" + colorName, transform);

        Reset(effect.gameObject, _position);
        // Rotation is set explicitly, so a reused object that was last turned for a horizontal
        // line is straightened again.
        effect.transform.localRotation = Quaternion.Euler(0, 0, 0);


        effect.ShowLineEffect(size);
        StartCoroutine(Recycle(effect.gameObject, 1.5f));
    }

    /// <summary>
    /// Draws two lines from the same color prefab crossed at +45 and -45 degrees, and releases both
    /// after 1.5 seconds.
    /// </summary>
    public void ShowXLineEffect(Vector3 _position, int _colorIndex, LINE_EFFECT_TYPE _size = LINE_EFFECT_TYPE.NORMAL) {
        
        LINE_EFFECT_TYPE size = _size;

        COLOR_TYPE currentColorKind = (COLOR_TYPE)_colorIndex;
        string colorName = currentColorKind.ToString().ToLower();

        var effectLeft = BMPool.GetItem<DefaultEffect>("Line_" + colorName, transform);
        // Two separate GetItem calls are needed because each diagonal is its own object with its
        // own rotation and release.
        var effectRight = BMPool.GetItem<DefaultEffect>("Line_" + colorName, transform);

        Reset(effectLeft.gameObject, _position);
        Reset(effectRight.gameObject, _position);

        effectLeft.transform.localRotation = Quaternion.Euler(0, 0, 45);
        effectRight.transform.localRotation = Quaternion.Euler(0, 0, -45);

        effectLeft.ShowLineEffect(size);
        effectRight.ShowLineEffect(size);

        StartCoroutine(Recycle(effectLeft.gameObject, 1.5f));
        StartCoroutine(Recycle(effectRight.gameObject, 1.5f));
    }

    public void CrushBomb(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("Crash_bomb", transform);
        Reset(effect.gameObject, _position);
        // Starts through ShowLineEffect with NORMAL size rather than ShowEffect.
        effect.ShowLineEffect(LINE_EFFECT_TYPE.NORMAL);
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    /// <summary>
    /// Draws a cross from two BIG lines at the same point, one horizontal and one vertical; each is
    /// released on its own timer.
    /// </summary>
    public void ShowBombLineCombinationEffect(Vector3 _position, int _colorIndex) {
        ShowHorizontalLineEffect(_position, _colorIndex, true);
        ShowVerticalLineEffect(_position, _colorIndex, true);
    }

    public void CrushIncreaser(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("Crash_increaser", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 0.5f));
    }

    public void CrushIncreaserHolder(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("Crash_increaserHolder", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 0.5f));
    }

    public void SplashChocoEffect(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("ChocoSplashEffect", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 0.5f));
    }

    /// <summary>
    /// A spinstar shown here has no timed release; it stays active and listed until
    /// CleanSpinstarList runs. A null or empty list is replaced with a new one before the add.
    /// </summary>
    public void ShowContinueSpinstar(Vector3 _position) {
        if (spinstarList == null || spinstarList.Count == 0) {
            spinstarList = new List<GameObject>();
        }
        var effect = BMPool.GetItem<DefaultEffect>("Spinstar", transform);
        Reset(effect.gameObject, _position);
        spinstarList.Add(effect.gameObject);
        effect.ShowEffect();
    }

    public void CleanSpinstarList() {
        if (spinstarList == null) {
            return;
        }

        foreach (GameObject spinstar in spinstarList) {
            // A zero wait still releases through the coroutine, so the objects are abandoned after
            // this method returns, while the list is cleared at once.
            StartCoroutine(Recycle(spinstar, 0f));
        }
        spinstarList.Clear();
    }

    /// <summary>
    /// Crushs the fixed multi blocker.
    /// </summary>
    public void CrushFixedMultiBlocker(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("Crash_fixedBlocker", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    /// <summary>
    /// Crushs the blocks using ingame line breaker.
    /// </summary>
    public void CrushBlocksUsingIngameLineBreaker(Vector3 _position, int _blockCount, bool _isHorizontal, float _duration = 0.5f) {
        DefaultEffect effect = BMPool.GetItem<DefaultEffect>("IngameLineBreakerEffect", transform);
        Reset(effect.gameObject, _position);
        // The first argument is 64 times the block count, e.g. 3 blocks give 192. The object is
        // released after a fixed 1 second, whatever _duration is.
        effect.ShowIngameLineBreakItemEffect(64 * _blockCount, _isHorizontal, _duration);
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void ShowRainbowRainbowEffect(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("RainbowRainbowEffect", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        // This effect gets the longest release delay in the class: 3 seconds.
        StartCoroutine(Recycle(effect.gameObject, 3f));
    }

    public void CrushHiddenBlockCover(Vector3 _position, int _life) {
        // Unlike CrushChocoShade, the life is used as the suffix as is: life 2 gives
        // "Crash_land_2".
        var effect = BMPool.GetItem<DefaultEffect>("Crash_land_" + _life, transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    /// <summary>
    /// Returns the effect's GameObject and starts no Recycle, so the caller owns its release.
    /// </summary>
    public GameObject GetTwoTwoEffect(Vector3 _position, int _colorIndex, string _comboImgName = "") {
        var effect = BMPool.GetItem<DefaultEffect>("Twotwo", transform);
        Reset(effect.gameObject, _position);
        effect.PlayTwoTwoEffect(_position, _colorIndex, _comboImgName);
        return effect.gameObject;
    }

    public void ShowSimplePopStarEffect(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("StarEffect", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void ShowCandyTreeHitEffect(Vector3 _position) {
        var effect = BMPool.GetItem<DefaultEffect>("CandyTreeEffect", transform);
        Reset(effect.gameObject, _position);
        effect.ShowEffect();
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }

    public void ShowColorAbsorberEffect(Vector3 _position, int _colorIndex) {
        var effect = BMPool.GetItem<DefaultEffect>("BlockAbsorberEffect", transform);
        Reset(effect.gameObject, _position);
        // The material is set after Reset, from colorAbsorberMaterialList at the given index; two
        // sounds play together with the visual.
        effect._colorMaterialChangePart.GetComponent<Renderer>().material = colorAbsorberMaterialList[_colorIndex];
        effect.ShowEffect();
        BMSoundHelper.Play("snow_attack", false, 1f);
        BMSoundHelper.Play("combo1", false, 1f);
        StartCoroutine(Recycle(effect.gameObject, 1f));
    }
}
