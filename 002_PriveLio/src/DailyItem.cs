/*
 * One slot of the daily spin wheel: the item's icon at its scale and an "xN" count.
 */
using UnityEngine;
using TMPro;

public class DailyItem : MonoBehaviour
{
	public tk2dBaseSprite icon;
	public TextMeshPro text;

	public void Reset(string spriteName, int count, float iconScale)
	{
		icon.spriteName = spriteName;
		icon.scale = new Vector3(iconScale, iconScale, 1f);
		text.text = "x" + count;
	}
}
