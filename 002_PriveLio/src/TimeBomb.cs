/*
 * Declares a block with time text, a warning sprite and flag, and fire and root objects. It also
 * sets a fallback time of 9 and a static danger-sound flag shared by every instance.
 */
using UnityEngine;

	public class TimeBomb : Block
	{
	    public TMPro.TextMeshPro timeText;
	    public SpriteRenderer warningSprite;
	    bool isWarning;
	    public GameObject fire;
	    public GameObject root;

    private int fallBackTime = 9;
    private static bool isPlayDangerSound = false; 
}
