/*
 * Plays the line, bomb and spreader effects for special candy combinations. Each effect first
 * turns off the three effect roots through Reset, then activates its own root. Line effects pick
 * sprites from lines, restyle them in LineReset, and hand them to Play, which builds the HOTween
 * Sequence kept in seq. OnDisable completes seq, so an effect cut short ends in its final state.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;
using PriveLio.Diagnostics;

public class SpecialEffect2 : MonoBehaviour {
	public GameObject line;
	public GameObject spreaderLine;
	public GameObject bomb;

	public tk2dSlicedSprite[] lines;
	public tk2dSprite spreaderStick;
	public tk2dSlicedSprite[] spreaderLines;
	public ParticleSystem[] bombs;

	Sequence seq;
	/// <summary>
	/// The index given to the Show methods picks one of these six names, so it must be 0 to 5.
	/// </summary>
	string[] sprites = { "eft_line_red", "eft_line_yellow", "eft_line_green", "eft_line_blue", "eft_line_purple", "eft_line_orange" };

	void OnDisable()
	{
		// Complete, rather than Kill, jumps the tweens to their end values, which leaves the lines
		// fully faded.
		if (seq != null)
		{
			seq.Complete();
			seq = null;
		}
	}

	#region Private 함수
	/// <summary>
	/// Reset Start
	/// </summary>
	private void Reset() {
		// Each effect method calls this so that only the root it switches on next stays visible.
		line.SetActive(false);
		spreaderLine.SetActive(false);
		bomb.SetActive(false);
	}

	private void LineReset(List<tk2dSlicedSprite> _lines, int index, int x, int y) {
		Debugger.Assert(_lines != null, "SpecialEffect2.LineReset : _lines is null");

		Reset();
		line.SetActive(true);

		// Hiding every line first keeps lines not chosen for this effect hidden.
		for(int i = 0; i < lines.Length; i++) {
			lines[i].gameObject.SetActive(false);
		}

		// Each chosen line restarts centred and opaque white at x by y with the colour's sprite,
		// undoing the size and fade left by the previous Play.
		for(int i = 0; i < _lines.Count; i++) {
			_lines[i].dimensions = new Vector2(x, y);
			_lines[i].spriteName = sprites[index];
			_lines[i].gameObject.SetActive(true);
			_lines[i].transform.localPosition = Vector3.zero;
			_lines[i].color = Color.white;
		}
	}

	private void BombReset() {
		Reset();
		bomb.SetActive(true);

		for(int i = 0, length = bombs.Length; i < length; ++i) {
			bombs[i].Stop();
		}
	}

	private void ResetHoneyLine() {
		Reset();
		spreaderLine.SetActive(true);
		spreaderLine.transform.localPosition = Vector3.zero;

		for(int i = 0; i < spreaderLines.Length; i++) {
			spreaderLines[i].gameObject.SetActive(true);
			spreaderLines[i].color = Color.white;
		}

		// The middle spreader line starts at zero height; PlayHoneyLine grows it to the dimension.
		spreaderLines[1].dimensions = new Vector2(60, 0);
		spreaderStick.color = Color.white;
	}
	#endregion

	#region 일반캔디+일반캔디
	public void ShowEffectHorizontal(int index) {
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite>();
		_lines.Add(lines[0]);
		LineReset(_lines, index, 60, 60);
		Play(_lines, 60, 1500, 1.2f);
	}

	public void ShowEffectVertical(int index) {
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite>();
		_lines.Add(lines[1]);
		LineReset(_lines, index, 60, 60);
		Play(_lines, 60, 1500, 1.2f);
	}

	public void ShowEffectX(int index) {
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite>();
		_lines.Add(lines[2]);
		_lines.Add(lines[3]);
		LineReset(_lines, index, 60, 60);
		Play(_lines, 60, 1500, 1.2f);
	}

	public void ShowEffectCrossLineX(int index) {
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite>();
		_lines.Add(lines[0]);
		_lines.Add(lines[1]);
		_lines.Add(lines[2]);
		_lines.Add(lines[3]);
		LineReset(_lines, index, 60, 60);
		Play(_lines, 60, 1500, 1.2f);
	}

	private void Play(List<tk2dSlicedSprite> _lines, int x, int y, float dur) {
		Debugger.Assert(_lines != null, "SpecialEffect2.Play : _lines is null");

		// Each line grows to x by y over dur and starts fading to transparent at 34% of dur. With
		// dur 1.2, the fade runs from about 0.41s to 1.61s.
		seq = new Sequence();

		for(int i = 0, length = _lines.Count; i < length; ++i) {
			seq.Insert(0f, HOTween.To(_lines[i], dur, new TweenParms().Prop("dimensions", new Vector2(x, y))));
			seq.Insert(dur * 0.34f, HOTween.To(_lines[i], dur, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
		}

		seq.Play();
	}
	#endregion

	#region 특별캔디+특별캔디
	public void ShowEffectBomb()
	{
		BombReset();
		bombs[0].Play();
		bombs[1].Play();
	}

	public void ShowEffectLineBomb(int index)
	{
		BombReset();
		bombs[0].Play();
		bombs[1].Play();

		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite>();
		_lines.Add(lines[0]);
		_lines.Add(lines[1]);
		// The line-plus-bomb combination uses 180-wide lines instead of 60.
		LineReset(_lines, index, 180, 200);
		Play(_lines, 180, 1500, 1.2f);
	}

	public void ShowEffectRainbowBomb()
	{
		BombReset();
		bombs[2].Play();
		bombs[3].Play();
	}
	#endregion

	#region Rainbow X
	public void ShowEffectRainbowX()
	{
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite>();
		_lines.Add(lines[2]);
		_lines.Add(lines[3]);
		// This uses a shorter, faster sweep: 300 long over 0.6s.
		LineReset(_lines, (int)COLOR_TYPE.PURPLE, 60, 60);
		Play(_lines, 60, 300, 0.6f);
	}
	#endregion

	#region 벌꿀잼 Spreader
	public void PlayHoneyLine(int dimension, bool isHorizontal, float duration = 0.5f)
	{
		ResetHoneyLine();

		if(isHorizontal)
		{
			// The horizontal spreader is the same rig rotated 90 degrees about z, shown with the
			// brush sprite.
			spreaderLine.transform.rotation = Quaternion.Euler(0, 0, 90);
			spreaderStick.spriteName = "img_spreaderbrush";
		}
		else
		{
			spreaderLine.transform.rotation = Quaternion.Euler(0, 0, 0);
			spreaderStick.spriteName = "img_spreaderstick";
		}

		// The starting positions are captured here so OnComplete can put the stick and right line
		// back for the next play, since ResetHoneyLine does not reset them.
		Vector3 stickPos = spreaderStick.gameObject.transform.localPosition;
		Vector3 rightPos = spreaderLines[2].gameObject.transform.localPosition;

		float rightLineOffset = 0.0205f * dimension;
		float stickOffset = 0.022f * dimension;

		seq = new Sequence(new SequenceParms().OnComplete(delegate ()
		{
			spreaderStick.gameObject.transform.localPosition = stickPos;
			spreaderLines[2].gameObject.transform.localPosition = rightPos;
		}));
		seq.Insert(0f, HOTween.To(spreaderLines[2].gameObject.transform, duration, new TweenParms().Prop("localPosition", new Vector3(rightPos.x, rightPos.y - rightLineOffset, rightPos.z))));
		seq.Insert(0f, HOTween.To(spreaderStick.gameObject.transform, duration, new TweenParms().Prop("localPosition", new Vector3(stickPos.x, stickPos.y - stickOffset, stickPos.z))));
		seq.Insert(0f, HOTween.To(spreaderLines[1], duration, new TweenParms().Prop("dimensions", new Vector2(60, dimension))));
		// The fades start halfway through and end at 1.5 times duration, after the movement has
		// finished.
		seq.Insert(duration * 0.5f, HOTween.To(spreaderLines[0], duration, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
		seq.Insert(duration * 0.5f, HOTween.To(spreaderLines[1], duration, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
		seq.Insert(duration * 0.5f, HOTween.To(spreaderLines[2], duration, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
		seq.Insert(duration * 0.5f, HOTween.To(spreaderStick, duration, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
		seq.Play();
	}
	#endregion
}
