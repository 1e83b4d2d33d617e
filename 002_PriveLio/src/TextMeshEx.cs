/*
 * Counts a text's number up or down to a target over some seconds, shown as "1,234", then calls
 * back. A new count on the same text takes over from the one running.
 */
using System;
using UnityEngine;
using TMPro;

public static class TextMeshEx
{
	public static void IncreaseNumberWithAnimation(this TextMeshPro text, int target, float seconds, Action onComplete = null)
	{
		NumberCounter counter = text.GetComponent<NumberCounter>();
		if (counter == null) counter = text.gameObject.AddComponent<NumberCounter>();

		int from;
		int.TryParse(text.text.Replace(",", string.Empty), out from);
		counter.Begin(text, from, target, seconds, onComplete);
	}

	class NumberCounter : MonoBehaviour
	{
		TextMeshPro text;
		int from, to;
		float seconds, time;
		Action onComplete;

		public void Begin(TextMeshPro text, int from, int to, float seconds, Action onComplete)
		{
			this.text = text;
			this.from = from;
			this.to = to;
			this.seconds = seconds;
			this.onComplete = onComplete;
			time = 0f;
			enabled = true;
		}

		void Update()
		{
			time += Time.deltaTime;
			float t = seconds > 0f ? Mathf.Clamp01(time / seconds) : 1f;
			text.text = string.Format("{0:#,###0}", Mathf.RoundToInt(Mathf.Lerp(from, to, t)));
			if (t < 1f) return;

			enabled = false;
			if (onComplete != null) onComplete();
		}
	}
}
