/*
 * Receives page-changed and page-updated notifications from a tk2dUIScrollPage, with the page
 * object and its index.
 */
using UnityEngine;

public interface IScrollPage
{
	void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
	void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
}
