/*
 * Pages side by side, one in view at a time. ChangePage brings a page into view where the first
 * page stands, at once or with a tween, and keeps the duration for later page turns; the IScrollPage
 * above it in the hierarchy is asked to update the page first and told once the page has changed.
 * GoToNextPage turns to the next page with the kept duration, stopping at the last one.
 */
using Holoville.HOTween;
using UnityEngine;

public class tk2dUIScrollPage : MonoBehaviour
{
	public GameObject[] pages = new GameObject[0];

	private int pageIndex;
	private float pageTurnDuration;
	private Vector3 origin;

	void Awake()
	{
		origin = transform.localPosition;
	}

	public void ChangePage(int index, bool animation, float duration)
	{
		if (pages.Length > 0)
			index = Mathf.Clamp(index, 0, pages.Length - 1);
		pageIndex = index;
		pageTurnDuration = duration;

		IScrollPage listener = GetComponentInParent<IScrollPage>();
		GameObject page = index < pages.Length ? pages[index] : null;
		if (listener != null)
			listener.OnUpdatePage(this, page, index);

		Vector3 to = origin;
		if (page != null && pages[0] != null)
			to.x -= page.transform.localPosition.x - pages[0].transform.localPosition.x;

		HOTween.Kill(transform);
		if (animation && duration > 0f)
		{
			HOTween.To(transform, duration, new TweenParms().Prop("localPosition", to).Ease(EaseType.EaseOutQuad)
				.OnComplete(() => OnPageChanged(listener, page, index)));
		}
		else
		{
			transform.localPosition = to;
			OnPageChanged(listener, page, index);
		}
	}

	public void GoToNextPage()
	{
		ChangePage(pageIndex + 1, true, pageTurnDuration);
	}

	private void OnPageChanged(IScrollPage listener, GameObject page, int index)
	{
		if (listener != null)
			listener.OnChangedPage(this, page, index);
	}
}
