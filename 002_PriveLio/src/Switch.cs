/*
 * Declares a component holding up and down sprite renderers and their sprite arrays.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
	public SpriteRenderer upSprite;
	public SpriteRenderer dowunSprite;
	public Sprite[] upSprites;
	public Sprite[] downSprites;
}
