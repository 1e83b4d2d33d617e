/*
 * Fills one theme badge on the world map from a Data.Theme: the star total, the level range, a
 * completion mark, and an opened or locked look. Clicking the badge sends the stored theme's index
 * to the world map scene and closes the milestone overlay, so Reset must run before any click.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;

using TMPro;

public class Badge : BMRecycler {

    public TextMeshPro starCount;
    public TextMeshPro levelCount;
    public TextMeshPro themeName;
    public tk2dSprite  fgSprite;
    public tk2dSprite mgSprite;
    public tk2dSprite doneSprite;
    public GameObject ribbon;
    public GameObject locked;

    Data.Theme theme;

	public void Reset(Data.Theme _theme) {
		theme = _theme;

		int starCount = theme.StarCount;
		int levelCount = theme.LevelCount;

        // Each level counts for three stars, so a theme with 10 levels and 17 stars reads "17/30".
        this.starCount.text = string.Format("{0}/{1}", starCount, levelCount * 3);
        this.themeName.text = theme.name;
        // The theme needs at least one level, because both the first and the last entries of
        // levels are read.
        this.levelCount.text = string.Format("Lv. {0} - {1}", theme.levels[0].ViewIndex, theme.levels[levelCount - 1].ViewIndex);

        if(theme.record.GainedRewardFullStarCount)
            doneSprite.gameObject.SetActive(true);
        else
            doneSprite.gameObject.SetActive(false);

        Color color = themeName.color;

		if (theme.record.IsOpened)
		{
		    ribbon.SetActive(true);
			color.a = 1f;
			locked.SetActive(false);
            // The middle sprite cycles through ten names, so theme index 12 gives
            // "obj_crystalball_theme3".
            mgSprite.spriteName = "obj_crystalball_theme" + (1 + theme.Index % 10);
            mgSprite.gameObject.SetActive(true);
            // The unlocked crystal ball shows only when the second episode exists and its last
            // level is cleared.
            if (theme.episodes.Length > 1
                && theme.episodes[1].levels[theme.episodes[1].levels.Count - 1].record.Cleared)
                fgSprite.spriteName = "obj_crystalball";
            else
                fgSprite.spriteName = "obj_crystalball_lock";
		}
		else
		{
            ribbon.SetActive(false);
			// Locked themes draw their name and level range at half alpha.
			color.a = 0.5f;
			locked.SetActive(true);
            mgSprite.gameObject.SetActive(false);
		}

        themeName.color = color;
        this.levelCount.color = color;
    }

	void OnClickBadge(tk2dUIItem item) {
		Scene.SendMessage<WorldMapSceneHandler>("GoToTheme", theme.Index);
		Scene.SendMessage<WorldOverlayHandler>("CloseMilestone");
	}
}
