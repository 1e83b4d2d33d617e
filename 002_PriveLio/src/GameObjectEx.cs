/*
 * Tweens on game objects: fading every colour of an object (and its children) in or out, sliding,
 * shaking, and setting one axis of a local position. The slides return their HOTween tweener, so a
 * Sequence can append it.
 */
using System.Reflection;
using UnityEngine;
using Holoville.HOTween;

public static class GameObjectEx
{
	#region Fade
	public static void FadeIn(this GameObject go, float seconds, float alpha)
	{
		Fade(go, false, seconds, alpha, false);
	}

	public static void FadeInRecursively(this GameObject go, float seconds, float alpha = 1f)
	{
		Fade(go, true, seconds, alpha, false);
	}

	public static void FadeOut(this GameObject go, float seconds, bool deactivate)
	{
		Fade(go, false, seconds, 0f, deactivate);
	}

	public static void FadeOutRecursively(this GameObject go, float seconds, bool deactivate)
	{
		Fade(go, true, seconds, 0f, deactivate);
	}

	/// <summary>
	/// Tweens the alpha of each component that has a colour to alpha; a fade in shows the object
	/// and starts from clear, a fade out may hide the object at its end.
	/// </summary>
	static void Fade(GameObject go, bool recursive, float seconds, float alpha, bool deactivate)
	{
		bool fadeIn = alpha > 0f, tweened = false;
		if (fadeIn) go.SetActive(true);

		Component[] components = recursive ? go.GetComponentsInChildren<Component>(true) : go.GetComponents<Component>();
		foreach (Component c in components)
		{
			PropertyInfo property = c.GetType().GetProperty("color");
			if (property == null || property.PropertyType != typeof(Color)) continue;

			Color color = (Color)property.GetValue(c, null);
			if (fadeIn)
			{
				color.a = 0f;
				property.SetValue(c, color, null);
			}
			color.a = alpha;
			if (seconds > 0f)
			{
				TweenParms parms = new TweenParms().Prop("color", color);
				if (deactivate) parms.OnComplete(() => go.SetActive(false));
				HOTween.To(c, seconds, parms);
				tweened = true;
			}
			else property.SetValue(c, color, null);
		}

		if (deactivate && !tweened) go.SetActive(false);
	}
	#endregion

	#region Slide
	public static Tweener SlideX(this GameObject go, float distance, float seconds, EaseType ease, float overshoot)
	{
		return Slide(go, "position", new Vector3(distance, 0f, 0f), true, seconds, ease, overshoot);
	}

	public static Tweener SlideY(this GameObject go, float distance, float seconds, EaseType ease, float overshoot)
	{
		return Slide(go, "position", new Vector3(0f, distance, 0f), true, seconds, ease, overshoot);
	}

	public static Tweener SlideLocal(this GameObject go, Vector3 distance, float seconds, EaseType ease, float overshoot)
	{
		return Slide(go, "localPosition", distance, true, seconds, ease, overshoot);
	}

	public static Tweener SlideLocalAbs(this GameObject go, Vector3 position, float seconds, EaseType ease, float overshoot)
	{
		return Slide(go, "localPosition", position, false, seconds, ease, overshoot);
	}

	static Tweener Slide(GameObject go, string property, Vector3 value, bool relative, float seconds, EaseType ease, float overshoot)
	{
		return HOTween.To(go.transform, seconds, new TweenParms().Prop(property, value, relative).Ease(ease, overshoot, 0f));
	}
	#endregion

	/// <summary>
	/// Turns the object by angle about z and lets it swing back.
	/// </summary>
	public static void ShakeRot(this GameObject go, float seconds, float angle)
	{
		HOTween.From(go.transform, seconds, new TweenParms().Prop("localEulerAngles", new Vector3(0f, 0f, angle), true).Ease(EaseType.EaseOutElastic));
	}

	#region Local position
	public static void SetLocalPositionX(this Transform t, float x)
	{
		Vector3 p = t.localPosition;
		p.x = x;
		t.localPosition = p;
	}

	public static void SetLocalPositionY(this Transform t, float y)
	{
		Vector3 p = t.localPosition;
		p.y = y;
		t.localPosition = p;
	}

	public static void SetLocalPositionZ(this Transform t, float z)
	{
		Vector3 p = t.localPosition;
		p.z = z;
		t.localPosition = p;
	}
	#endregion
}
