/*
 * The level editor's panel of level settings: it shows the number of the level being edited and
 * is drawn again (Repaint) after a change.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditLevelConditions : MonoBehaviour
{
	public int levelIndex;
	public Text levelLabel;

	public void Repaint()
	{
		levelLabel.text = "Level " + levelIndex;
	}
}
