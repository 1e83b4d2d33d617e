/*
 * Sets a recycled shaded tile's sprite by its remaining life, from the glass set when the level
 * has puzzle infos and from the cocoa set otherwise.
 */
using UnityEngine;

public class Shaded : BMRecycler {
	public SpriteRenderer sr;
	public Sprite[] glassSprites;
	public Sprite[] cocoaSprites;

	#region public 함수
	public void SetSprite(int life) {
		if(JMFUtils.GM.CurrentLevel.puzzleInfos != null) {
			PriveLio.Diagnostics.Debugger.Assert(life < glassSprites.Length, "Shaded life is error! LevelNumber : " + JMFUtils.GM.CurrentLevel.GlobalIndex);
			sr.sprite = glassSprites[life];
		} else {
			PriveLio.Diagnostics.Debugger.Assert(life < cocoaSprites.Length, "Shaded life is error! LevelNumber : " + JMFUtils.GM.CurrentLevel.GlobalIndex);
			sr.sprite = cocoaSprites[life];
		}
	}
	#endregion
}
