/*
 * Lays out one world-map theme section and answers which section the camera is viewing. Init must
 * run first: it loads the Theme record by themeIndex, fills the level positions and background
 * sprites, stores the section's top and bottom heights, hides the heel effect and shows or hides
 * the two star boxes from the saved reward flags. IsViewTheme then compares a view height against
 * the stored bounds. SetFire and ShowFire turn on the torch fire, and ShowFire also grows it in
 * and starts the heel animation.
 */
using Data;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using TMPro;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapTheme : MonoBehaviour
{
    public int themeIndex;

	public BezierSpline path;		// levelが配置される経路
	/// <summary>
	/// Local positions of the level buttons along the section, in level order. A non-empty array
	/// set in the inspector is kept as is.
	/// </summary>
	public Vector3[] levelPositions;
	public List<Vector3> levelPositionsForEditor;

	public GameObject top;
	public GameObject bottom;
	public GameObject torch;
	public GameObject fire;
	public TextMeshPro themeName;
	public tk2dBaseSprite mid1;
	public tk2dBaseSprite mid2;

	public StarBox[] starBoxes;

	public ShowHeel showHeel;
	/// <summary>
	/// Top and bottom edges in the parent's local space, worked out once in Init. They go stale if
	/// the section moves later.
	/// </summary>
	private float topPosition;
	private float bottomPosition;

	private Theme theme;

	/// <summary>
	/// theme must be assigned first, because SetLevelPosition reads its name and SetStarBoxes reads
	/// its record flags.
	/// </summary>
	public void Init(){
		theme = DataContainer<Root>.Data.themes[themeIndex];

		SetLevelPosition();
		SetThemeArea();

		showHeel.gameObject.SetActive(false);
		SetStarBoxes();
	}

	void SetLevelPosition(){
		// The name is set before the early return, so themes with preset positions still get their
		// title.
		themeName.text = theme.name;
		if(levelPositions.Length > 0){
			// An inspector-filled array also skips the sprite assignment below, leaving mid1 and
			// mid2 as set on the prefab.
			return;
		}
		if(themeIndex == 0){
			mid1.spriteName = "worldmap_1";
		}else{
			// Themes after the first cycle through ten backgrounds numbered 2 to 11. Example:
			// themeIndex 12 gives (11 % 10) = 1, so "worldmap_3" and "worldmap_3_2"; themeIndex 11
			// wraps back to "worldmap_2".
			mid1.spriteName = "worldmap_"+(2+((themeIndex-1)%10));
			mid2.spriteName = "worldmap_"+(2+((themeIndex-1)%10))+"_2";
		}
		switch (this.themeIndex)
        {
        case 0:
			// The first theme has its own 16-point layout, starting lower on the section than the
			// others.
			levelPositions = new Vector3[] {
				new Vector3 (2.35f, 5.95f, -5f),
				new Vector3 (-0.52f, 5.84f, -5f),
				new Vector3 (-3.82f, 6.36f, -5f),	// 3
				new Vector3 (-4.2f, 9.24f, -5f),
				new Vector3 (-1.77f, 10.32f, -5f),
				new Vector3 (2.12f, 9.64f, -5f),	// 6
				new Vector3 (4.51f, 11.47f, -5f),
				new Vector3 (2.83f, 13.74f, -5f),
				new Vector3 (-0.39f, 13.39f, -5f),	// 9
				new Vector3 (-3.86f, 13.56f, -5f),
				new Vector3 (-3.9f, 16.47f, -5f),	// 11
				new Vector3 (-0.85f, 17.01f, -5f),
				new Vector3 (2.52f, 17.51f, -5f),
				new Vector3 (4.14f, 20.16f, -5f),	// 14
				new Vector3 (2.36f, 22.82f, -5f),
				new Vector3 (-1.03f, 24.1f, -5f)
			};
			break;
		case 1:
        case 2:
        case 3:
        case 4:
			// Themes 1 to 4 share a 32-point layout.
			levelPositions = new Vector3[] {
				new Vector3 (-0.47f, 3.56f, -5f),
				new Vector3 (2.58f, 3.46f, -5f),
				new Vector3 (4.63f, 5.55f, -5f),	// 3
				new Vector3 (2.5f, 7.47f, -5f),
				new Vector3 (-0.85f, 6.95f, -5f),
				new Vector3 (-4.14f, 7.66f, -5f),	// 6
				new Vector3 (-3.85f, 10.9f, -5f),
				new Vector3 (-0.66f, 10.93f, -5f),
				new Vector3 (2.9f, 10.63f, -5f),	// 9
				new Vector3 (4.49f, 13.42f, -5f),
				new Vector3 (1.57f, 14.43f, -5f),	// 11
				new Vector3 (-1.74f, 14.99f, -5f),
				new Vector3 (-4.15f, 17.32f, -5f),
				new Vector3 (-2.48f, 20.05f, -5f),	// 14
				new Vector3 (0.69f, 21.36f, -5f),
				new Vector3 (3.48f, 23.19f, -5f),
				new Vector3 (3.75f, 26.67f, -5f),
				new Vector3 (0.79f, 27.33f, -5f),
				new Vector3 (-2.75f, 27.02f, -5f),
				new Vector3 (-4.81f, 29.3f, -5f),
				new Vector3 (-2.5f, 31.04f, -5f),
				new Vector3 (0.88f, 30.56f, -5f),
				new Vector3 (4.04f, 31.48f, -5f),
				new Vector3 (3.72f, 34.69f, -5f),
				new Vector3 (0.51f, 34.7f, -5f),
				new Vector3 (-3.06f, 34.41f, -5f),
				new Vector3 (-4.51f, 37.25f, -5f),
				new Vector3 (-1.58f, 38.12f, -5f),
				new Vector3 (1.72f, 38.64f, -5f),
				new Vector3 (4.05f, 41.26f, -5f),
				new Vector3 (2.35f, 43.88f, -5f),
				new Vector3 (-1.28f, 45.21f, -5f)
			};
			break;
		case 9:
			// Themes 9, 18 and the default case use 42 points. Themes 5 to 8 and any index not
			// listed take the default, whose last point is the only one that differs.
			levelPositions = new Vector3[] {
				new Vector3 (-0.47f, 3.56f, -5f),
				new Vector3 (1.73f, 3.4f, -5f),
				new Vector3 (4.21f, 4.16f, -5f),	// 3
				new Vector3 (4.44f, 6.55f, -5f),	
				new Vector3 (2.42f, 7.46f, -5f),	
				new Vector3 (-0.08f, 7.08f, -5f),	// 6
				new Vector3 (-2.82f, 6.91f, -5f),
				new Vector3 (-4.47f, 8.43f, -5f),	
				new Vector3 (-3.7f, 10.98f, -5f),	// 9
				new Vector3 (-1.31f, 11.04f, -5f),	
				new Vector3 (1.29f, 10.6f, -5f),	
				new Vector3 (3.85f, 11.1f, -5f),	// 12
				new Vector3 (4.36f, 13.65f, -5f),
				new Vector3 (2.14f, 14.4f, -5f),	
				new Vector3 (-0.4f, 14.6f, -5f),		
				new Vector3 (-2.71f, 15.55f, -5f),
				new Vector3 (-4.27f, 17.76f, -5f),	
				new Vector3 (-2.89f, 19.8f, -5f),
				new Vector3 (-0.59f, 20.88f, -5f),	
				new Vector3 (1.91f, 21.88f, -5f),
				new Vector3 (3.54f, 23.32f, -5f),	
				new Vector3 (3.92f, 26.22f, -5f),
				new Vector3 (1.97f, 27.42f, -5f),
				new Vector3 (-0.54f, 27.14f, -5f),
				new Vector3 (-3.28f, 27.12f, -5f),
				new Vector3 (-4.77f, 28.87f, -5f),
				new Vector3 (-3.56f, 31.01f, -5f),
				new Vector3 (-1.15f, 30.86f, -5f),
				new Vector3 (1.5f, 30.52f, -5f),
				new Vector3 (3.91f, 31.32f, -5f),
				new Vector3 (4.46f, 33.89f, -5f),
				new Vector3 (2.36f, 34.93f, -5f),
				new Vector3 (-0.15f, 34.58f, -5f),
				new Vector3 (-2.89f, 34.38f, -5f),
				new Vector3 (-4.53f, 35.89f, -5f),
				new Vector3 (-3.31f, 38.07f, -5f),
				new Vector3 (-0.84f, 38.13f, -5f),
				new Vector3 (1.65f, 38.61f, -5f),
				new Vector3 (3.47f, 40.14f, -5f),
				new Vector3 (3.71f, 42.88f, -5f),
				new Vector3 (1.58f, 44.21f, -5f),
				new Vector3 (-0.89f, 45.25f, -5f)
			};
			break;
		case 18:
			levelPositions = new Vector3[] {
				new Vector3 (-0.47f, 3.56f, -5f),
				new Vector3 (1.73f, 3.4f, -5f),
				new Vector3 (4.21f, 4.16f, -5f),	// 3
				new Vector3 (4.44f, 6.55f, -5f),	
				new Vector3 (2.42f, 7.46f, -5f),	
				new Vector3 (-0.08f, 7.08f, -5f),	// 6
				new Vector3 (-2.82f, 6.91f, -5f),
				new Vector3 (-4.47f, 8.43f, -5f),	
				new Vector3 (-3.7f, 10.98f, -5f),	// 9
				new Vector3 (-1.31f, 11.04f, -5f),	
				new Vector3 (1.29f, 10.6f, -5f),	
				new Vector3 (3.85f, 11.1f, -5f),	// 12
				new Vector3 (4.36f, 13.65f, -5f),
				new Vector3 (2.14f, 14.4f, -5f),	
				new Vector3 (-0.4f, 14.6f, -5f),		
				new Vector3 (-2.71f, 15.55f, -5f),
				new Vector3 (-4.27f, 17.76f, -5f),	
				new Vector3 (-2.89f, 19.8f, -5f),
				new Vector3 (-0.59f, 20.88f, -5f),	
				new Vector3 (1.91f, 21.88f, -5f),
				new Vector3 (3.54f, 23.32f, -5f),	
				new Vector3 (3.92f, 26.22f, -5f),
				new Vector3 (1.97f, 27.42f, -5f),
				new Vector3 (-0.54f, 27.14f, -5f),
				new Vector3 (-3.28f, 27.12f, -5f),
				new Vector3 (-4.77f, 28.87f, -5f),
				new Vector3 (-3.56f, 31.01f, -5f),
				new Vector3 (-1.15f, 30.86f, -5f),
				new Vector3 (1.5f, 30.52f, -5f),
				new Vector3 (3.91f, 31.32f, -5f),
				new Vector3 (4.46f, 33.89f, -5f),
				new Vector3 (2.36f, 34.93f, -5f),
				new Vector3 (-0.15f, 34.58f, -5f),
				new Vector3 (-2.89f, 34.38f, -5f),
				new Vector3 (-4.53f, 35.89f, -5f),
				new Vector3 (-3.31f, 38.07f, -5f),
				new Vector3 (-0.84f, 38.13f, -5f),
				new Vector3 (1.65f, 38.61f, -5f),
				new Vector3 (3.47f, 40.14f, -5f),
				new Vector3 (3.71f, 42.88f, -5f),
				new Vector3 (1.58f, 44.21f, -5f),
				new Vector3 (-0.89f, 45.25f, -5f)
			};
			break;
        default:
			levelPositions = new Vector3[] {
				new Vector3 (-0.47f, 3.56f, -5f),
				new Vector3 (1.73f, 3.4f, -5f),
				new Vector3 (4.21f, 4.16f, -5f),	// 3
				new Vector3 (4.44f, 6.55f, -5f),	
				new Vector3 (2.42f, 7.46f, -5f),	
				new Vector3 (-0.08f, 7.08f, -5f),	// 6
				new Vector3 (-2.82f, 6.91f, -5f),
				new Vector3 (-4.47f, 8.43f, -5f),	
				new Vector3 (-3.7f, 10.98f, -5f),	// 9
				new Vector3 (-1.31f, 11.04f, -5f),	
				new Vector3 (1.29f, 10.6f, -5f),	
				new Vector3 (3.85f, 11.1f, -5f),	// 12
				new Vector3 (4.36f, 13.65f, -5f),
				new Vector3 (2.14f, 14.4f, -5f),	
				new Vector3 (-0.4f, 14.6f, -5f),		
				new Vector3 (-2.71f, 15.55f, -5f),
				new Vector3 (-4.27f, 17.76f, -5f),	
				new Vector3 (-2.89f, 19.8f, -5f),
				new Vector3 (-0.59f, 20.88f, -5f),	
				new Vector3 (1.91f, 21.88f, -5f),
				new Vector3 (3.54f, 23.32f, -5f),	
				new Vector3 (3.92f, 26.22f, -5f),
				new Vector3 (1.97f, 27.42f, -5f),
				new Vector3 (-0.54f, 27.14f, -5f),
				new Vector3 (-3.28f, 27.12f, -5f),
				new Vector3 (-4.77f, 28.87f, -5f),
				new Vector3 (-3.56f, 31.01f, -5f),
				new Vector3 (-1.15f, 30.86f, -5f),
				new Vector3 (1.5f, 30.52f, -5f),
				new Vector3 (3.91f, 31.32f, -5f),
				new Vector3 (4.46f, 33.89f, -5f),
				new Vector3 (2.36f, 34.93f, -5f),
				new Vector3 (-0.15f, 34.58f, -5f),
				new Vector3 (-2.89f, 34.38f, -5f),
				new Vector3 (-4.53f, 35.89f, -5f),
				new Vector3 (-3.31f, 38.07f, -5f),
				new Vector3 (-0.84f, 38.13f, -5f),
				new Vector3 (1.65f, 38.61f, -5f),
				new Vector3 (3.47f, 40.14f, -5f),
				new Vector3 (3.71f, 42.88f, -5f),
				new Vector3 (1.58f, 44.21f, -5f),
				new Vector3 (-1.27f, 45.14f, -5f)
			};
			break;
		}
	}

	void SetThemeArea () {
		// Adding the child's local y to this object's local y gives the child's height in the
		// parent's space, ignoring any rotation or scale on this object.
		topPosition = transform.localPosition.y + top.transform.localPosition.y;
		bottomPosition = transform.localPosition.y + bottom.transform.localPosition.y;
	}

    void SetStarBoxes () {
		// Box 0 is the half-star reward box and box 1 the full-star box. Each stays visible until
		// its reward flag is saved.
		Debugger.Assert(starBoxes.Length == 2,"WorldMapTheme_"+themeIndex+" starbox count is error");

		starBoxes[0].gameObject.SetActive(!theme.record.GainedRewardHalfStarCount);
		starBoxes[0].SetThemeIndex(themeIndex);
		starBoxes[1].gameObject.SetActive(!theme.record.GainedRewardFullStarCount);
		starBoxes[1].SetThemeIndex(themeIndex);
    }

	public bool IsViewTheme (float viewPoint) {
		// Bounds are inclusive, so a view height exactly on a shared edge counts for both
		// adjoining sections.
		if(bottomPosition <= viewPoint && viewPoint <= topPosition)
			return true;
		
		return false;
	}

	public void	SetFire(bool isActive){
		fire.SetActive(isActive);
	}

	public GameObject GetFire(){
		return fire;
	}

	public void ShowFire(){
		fire.SetActive(true);
		fire.transform.localScale = Vector3.zero;
		BMSoundHelper.Play("burn_fire");

		// The fire grows from zero to full scale over 1.5s with an overshoot ease. The heel
		// animation starts at the same time instead of waiting for the tween.
		var sequence = new Sequence();
		var parm = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack);
		sequence.Insert(0f, HOTween.To(fire.transform, 1.5f, parm));
		sequence.Play();

		showHeel.ShowAnimation();
	}
}
