/*
 * Recyclable visual effect that plays particles and scripted tween sequences for board events. It
 * covers line blasts scaled by size, a hammer that leaps, swings down and then releases the
 * particles, a line-break spreader that stretches and fades, and the fly animation for a square
 * combo. Each effect finds its child sprites by name under this object, so the prefab must contain
 * those children.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class DefaultEffect : BMRecycler
{
    #region PROPERTIES

    /// <summary>
    /// Particle system used by every effect here; the hammer effect hides it until the swing lands.
    /// </summary>
    public ParticleSystem _effect;
    public ParticleSystem _colorMaterialChangePart;

    #endregion

    #region INTERFACE

    public void ShowEffect()
    {
        _effect.Play();
    }

    /// <summary>
    /// Scale is set on every call, so a previous BIG or SMALL stretch never carries over to a
    /// NORMAL play.
    /// </summary>
    public void ShowLineEffect(LINE_EFFECT_TYPE _type = LINE_EFFECT_TYPE.NORMAL)
    {
        switch (_type)
        {
        case LINE_EFFECT_TYPE.BIG:
            _effect.gameObject.transform.localScale = new Vector3(3f, 1f, 1f);
            break;
        case LINE_EFFECT_TYPE.SMALL:
            _effect.gameObject.transform.localScale = new Vector3(1f, 0.2f, 1f);
            break;
        default:
            _effect.gameObject.transform.localScale = Vector3.one;
            break;
        }
        _effect.Play();
    }

    /// <summary>
    /// Timeline: from 0 to 0.8s the effect rises 2 units above the target while growing to 3x. It
    /// holds until 1s, then from 1 to 1.1s it drops onto the target, shrinks back to 1x and swings
    /// the hammer. z is forced to -50 on both positions.
    /// </summary>
    public void ShowHammerEffect(Vector3 _toPos)
    {
		_toPos.z = -50f;

        var jumpPos = _toPos;
        jumpPos.y += 2f;
        _effect.gameObject.SetActive(false);
        var hammer = base.gameObject.transform.Find("Hammer").gameObject;
        hammer.SetActive(true);
        // Rotation is zeroed first because the swing below is relative, so it always ends at 30
        // degrees rather than adding up over reuses.
        hammer.transform.localRotation = Quaternion.Euler( 0, 0, 0 );

        var seq = new Sequence(new SequenceParms().OnComplete(() =>
        {
            BMSoundHelper.Play("combo1");
            hammer.SetActive(false);
            _effect.gameObject.SetActive(true);
            _effect.Play();
        }));

        seq.Insert(0f, HOTween.To(transform, 0.8f, new TweenParms().Prop("position", jumpPos)));
        seq.Insert(0f, HOTween.To(transform, 0.8f, new TweenParms().Prop("localScale", Vector3.one * 3f)));
        seq.Insert(1f, HOTween.To(transform, 0.1f, new TweenParms().Prop("position", _toPos)));
        seq.Insert(1f, HOTween.To(transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one)));
        seq.Insert(1f, HOTween.To(hammer.transform, 0.1f, new TweenParms().Prop("localRotation", new Vector3(0, 0, 30f), true)));

        seq.Play();

        // Recycle runs at 2s, after the 1.1s sequence and its completion callback have finished.
        Invoke("Recycle", 2f);
    }

    void Recycle()
    {
        BMPool.Abandon(gameObject);
    }

    public void ShowIngameLineBreakItemEffect(int dimension, bool isHorizontal, float duration = 0.5f)
    {
        var spreaderStick = transform.Find("HoneyStick").GetComponent<tk2dSprite>();
        var spreaderLines = new tk2dSlicedSprite[3];
        spreaderLines[0] = transform.Find("Left").GetComponent<tk2dSlicedSprite>();
        spreaderLines[1] = transform.Find("Center").GetComponent<tk2dSlicedSprite>();
        spreaderLines[2] = transform.Find("Right").GetComponent<tk2dSlicedSprite>();
        // A previous run leaves the lines and stick faded to alpha 0 and the center stretched, and
        // its callback restores only positions, so colors and the center size are reset here.
        ResetIngameLineBreakItem(ref spreaderLines, ref spreaderStick); 

        if (isHorizontal)
        {
            // Horizontal lines turn the whole effect 90 degrees about z and use the brush sprite;
            // vertical ones use the stick sprite unrotated.
            transform.rotation = Quaternion.Euler(0, 0, 90f);
            spreaderStick.spriteName = "img_spreaderbrush";
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, 0f);
            spreaderStick.spriteName = "img_spreaderstick";
        }

        var stickPos = spreaderStick.gameObject.transform.localPosition;
        var rightPos = spreaderLines[2].gameObject.transform.localPosition;

        // Offsets scale with the line length: a dimension of 100 moves the right line down 2.05
        // units and the stick 2.2 units. Over the same time the center grows from height 0 to 100
        // at width 60.
        var yOffset = 0.0205f * dimension;
        var yOffsetForStick = 0.022f * dimension;
        // The positions captured before the tween are restored on completion, so the next use
        // starts from the same layout.
        var seq = new Sequence(new SequenceParms().OnComplete(() =>
        {
            spreaderStick.gameObject.transform.localPosition = stickPos;
            spreaderLines[2].gameObject.transform.localPosition = rightPos;
        }));

        seq.Insert(0f, HOTween.To(spreaderLines[2].gameObject.transform, duration, new TweenParms().Prop("localPosition", new Vector3(rightPos.x, rightPos.y - yOffset, rightPos.z))));
        seq.Insert(0f, HOTween.To(spreaderStick.gameObject.transform, duration, new TweenParms().Prop("localPosition", new Vector3(stickPos.x, stickPos.y - yOffsetForStick, stickPos.z))));
        seq.Insert(0f, HOTween.To(spreaderLines[1], duration, new TweenParms().Prop("dimensions", new Vector2(60f, dimension))));
        // Fading starts halfway through the stretch; with the default 0.5s it runs from 0.25s to
        // 0.75s.
        seq.Insert(duration * 0.5f, HOTween.To(spreaderLines[0], duration, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));
        seq.Insert(duration * 0.5f, HOTween.To(spreaderLines[1], duration, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));
        seq.Insert(duration * 0.5f, HOTween.To(spreaderLines[2], duration, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));
        seq.Insert(duration * 0.5f, HOTween.To(spreaderStick, duration, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));

        seq.Play();
    }

    private void ResetIngameLineBreakItem(ref tk2dSlicedSprite[] spreaderLines, ref tk2dSprite spreaderStick)
    {
        for (int i = 0; i < spreaderLines.Length; ++i)
        {
            spreaderLines[i].color = Color.white;
        }
        spreaderLines[1].dimensions = new Vector2(60f, 0f);
        spreaderStick.color = Color.white;
    }

    public void PlayTwoTwoEffect(Vector3 _position, int _colorIndex, string ComboImgName="")
    {
        _effect.Play();

        tk2dSprite twotwo_combination = transform.Find("TwotwoCombination").gameObject.GetComponent<tk2dSprite>();
        var animator = gameObject.GetComponent<tk2dSpriteAnimator>();
        var twotwo = gameObject.GetComponent<tk2dSprite>();
        animator.Stop();
        // The fly clip and base sprite are both named from the lowercased COLOR_TYPE name of the
        // given index.
        animator.Play("fly_" + ((COLOR_TYPE)_colorIndex).ToString().ToLower());
        twotwo.spriteName = "twotwo_" + ((COLOR_TYPE)_colorIndex).ToString().ToLower();

		// Only "none" and a bare "twotwo_" hide the combo overlay; any other prefix is joined with
		// the color name to pick its sprite.
		if (!ComboImgName.Equals("none") && !ComboImgName.Equals("twotwo_")) {
	        twotwo_combination = transform.Find("TwotwoCombination").gameObject.GetComponent<tk2dSprite>();
	        twotwo_combination.gameObject.SetActive(true);
	        twotwo_combination.spriteName = ComboImgName + ((COLOR_TYPE)_colorIndex).ToString().ToLower();
		} else {
	        twotwo_combination.gameObject.SetActive(false);
		}

        EffectManager.ins.ShowSmokeEffect(_position);
    }

    #endregion
}
