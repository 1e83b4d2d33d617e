/*
 * Animates a star box and opens its reward popups when clicked. On enable, any old sequence is
 * killed and CoPlay starts an endless squash loop after a random delay. A click opens
 * All3StarPopup, and its result decides the next step: box 0 refreshes the coin display and hides
 * once the half-star reward is gained. Other boxes chain to RewardAll3StarPopup, hide once the
 * full-star reward is gained, and then show the collect-all effect. SetThemeIndex must be called
 * before a click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class StarBox : MonoBehaviour {
	public int starBoxIndex;
	
	private int themeIndex;
	private Sequence seq;

	/// <summary>
	/// A box disabled mid-tween keeps its distorted scale, so the scale is reset and the loop
	/// restarted here.
	/// </summary>
	void OnEnable() {
		if(seq != null) {
			seq.Kill();
		}

		transform.localScale = Vector3.one;
		StartCoroutine(CoPlay());
	}

	void OnDisable() {
		if(seq != null) {
			seq.Kill();
		}
	}

	public void SetThemeIndex(int _themeIndex) {
		themeIndex = _themeIndex;
	}

	IEnumerator CoPlay() {
		// A random 0 to 2 second delay keeps several boxes from pulsing in step.
		float delay = Random.Range(0f, 2f);
		yield return new WaitForSeconds(delay);

		transform.localScale = Vector3.one;
		Vector3[] scale = new Vector3[2];
		scale[0] = new Vector3(1.3f, 0.8f, 1f);
		scale[1] = new Vector3(1f, 1f, 1f);
		// The scale follows a curved path through (1.3, 0.8) and back to 1 over 2 seconds,
		// repeating forever.
		TweenParms parms = new TweenParms().Prop("localScale", new PlugVector3Path(scale, PathType.Curved));
		seq = new Sequence(new SequenceParms().Loops(-1));
		seq.Insert(0, HOTween.To(transform, 2f, parms));

		parms = new TweenParms().Prop("localScale", Vector3.one);
		seq.Play();
	}

	void OnClickStarBox(tk2dUIItem item) {
		BMSoundHelper.Play("button_click");

		// The box's screen position is passed on so the popup and the collect effect can start
		// from the box.
		Vector3 starBoxPos = Scene.SceneCamera.WorldToScreenPoint(this.transform.position);

		Scene.ShowPopup("All3StarPopup", new Dictionary<string, object>() {
			{ "themeIndex", themeIndex },
			{ "starBoxIndex", starBoxIndex },
			{ "starBoxPos", starBoxPos } },
			delegate (object isOpen) {

			// A declined popup returns early and leaves the box unchanged.
			if(starBoxIndex == 0) {
				if(!(bool)isOpen) {
					return;
				}

				Scene.SendMessage<WorldOverlayHandler>("SetCurrentCoin", null);
				gameObject.SetActive(!DataContainer<Data.Root>.Data.themes[themeIndex].record.GainedRewardHalfStarCount);
			} else {
				if(!(bool)isOpen) {
					return;
				}

				Scene.ShowPopup("RewardAll3StarPopup", new Dictionary<string, object>() {
					{ "themeIndex", themeIndex },
					{ "starBoxIndex", starBoxIndex } },
					delegate (object close) {
					gameObject.SetActive(!DataContainer<Data.Root>.Data.themes[themeIndex].record.GainedRewardFullStarCount);

					if(DataContainer<Data.Root>.Data.themes[themeIndex].record.GainedRewardFullStarCount) {
						Scene.SendMessage<WorldOverlayHandler>("ShowCollectAllStar", new Dictionary<string, object>() {
							{ "themeIndex", themeIndex },
							{ "starBoxPos", starBoxPos }
						});
					}
				});
			}
		});
	}
}
