/*
 * Sets one quest entry's icon sprite and scale, and places count into the text through the {0} in
 * format.
 */
using UnityEngine;
using TMPro;

public class WeekendQuestItem : MonoBehaviour {
	
	public tk2dBaseSprite icon;
	public TextMeshPro text;
	
	public void Reset(string spriteName, int count, string format, Vector3 scale)
	{
		icon.spriteName = spriteName;
		icon.scale = scale;
		text.text = string.Format(format, count);
	}
}
