/*
 * Shrinks a button target on press and returns it on release with a HOTween elastic tween. Awake
 * records the resting scale. OnEnable subscribes to the UI item's down event and either its up or
 * release event, and restores that scale; OnDisable unsubscribes. Tweens carry the GameObject name
 * as their id, so a new press or release first completes the running tween. A tweenDuration of
 * zero or less sets the scale instantly.
 */
using UnityEngine;
using Holoville.HOTween;

public class DKButtonTween : tk2dUIBaseItemControl
{

	public Transform target;
	public Vector3 onDownScale = new Vector3(0.9f, 0.9f, 0.9f);
	/// <summary>
	/// Resting scale, captured once in Awake from the target's size at that moment.
	/// </summary>
	private Vector3 onUpScale;

	[SerializeField]
	private bool useOnReleaseInsteadOfOnUp = false;

	private bool internalTweenInProgress;
	
	public float tweenDuration = 1.3f;
	private Vector3 tweenTargetScale = Vector3.one;
	
	public bool UseOnReleaseInsteadOfOnUp
	{
		get
		{
			return useOnReleaseInsteadOfOnUp;
		}
	}

	void Awake()
	{
		if (target == null)
			target = transform;

		onUpScale = target.localScale;
	}
	
	void OnEnable()
	{
		if (uiItem)
		{
			uiItem.OnDown += ButtonDown;
			if(useOnReleaseInsteadOfOnUp)
				uiItem.OnRelease += ButtonUp;
			else
				uiItem.OnUp += ButtonUp;
		}
			internalTweenInProgress = false;
		target.localScale = onUpScale;
	}
	
	void OnDisable()
	{
		if (uiItem)
		{
			uiItem.OnDown -= ButtonDown;
			if(useOnReleaseInsteadOfOnUp)
				uiItem.OnRelease -= ButtonUp;
			else
				uiItem.OnUp -= ButtonUp;
		}
	}
	
	
	void ButtonDown()
	{
		if (tweenDuration <= 0)
		{
			target.localScale = onDownScale;
		}
		else
		{
			// The press tween always starts from the resting scale, so repeated presses replay the
			// full shrink.
			target.localScale = onUpScale;
			tweenTargetScale = onDownScale;
			
			if (!internalTweenInProgress)
			{
				TweenButton();
				internalTweenInProgress = true;
			}
			else
			{
				// Completing by id jumps the running tween to its end first, so the new tween does
				// not compete with it for localScale.
				Holoville.HOTween.HOTween.Complete(gameObject.name);
				TweenButton();
				internalTweenInProgress = true;
			}
		}
	}
	
	void ButtonUp()
	{
		if (tweenDuration <= 0)
		{
			target.localScale = onUpScale;
		}
		else
		{
			tweenTargetScale = onUpScale;
			
			if (!internalTweenInProgress)
			{
				TweenButton();
				internalTweenInProgress = true;
			}
			else
			{
				Holoville.HOTween.HOTween.Complete(gameObject.name);
				TweenButton();
				internalTweenInProgress = true;
			}
		}
	}
	
	void TweenButton() 
	{
		// OnComplete clears the in-progress flag that ButtonDown and ButtonUp check before
		// deciding to complete an earlier tween.
		TweenParms parm = new TweenParms()
			.Prop("localScale", tweenTargetScale)
				.Id(gameObject.name)
				.Ease(EaseType.EaseOutElastic, 1.2f, 0.15f)
				.OnComplete(OnCompleteTween);
		
		HOTween.To(target, tweenDuration, parm);
	}

	void OnCompleteTween()
	{
		internalTweenInProgress = false;
	}

	public void InternalSetUseOnReleaseInsteadOfOnUp(bool state)
	{
		useOnReleaseInsteadOfOnUp = state;
	}
}
