/*
 * Draws a recycled puzzle piece from a PuzzleControl.Info. SetSpriteRenderer picks the sprite by
 * ImageType and resets its scale. SetTransform then rotates the sprite and gives the larger piece
 * types their own scale and offset.
 */
using UnityEngine;

public class Puzzle : BMRecycler
{
	public SpriteRenderer sprite;
	public Sprite[] sprites;

	public void SetSpriteRenderer(PuzzleControl.Info info)
	{
		// The enum's numeric value indexes sprites directly, so the array must follow the enum's
		// order.
		int index = (int)info.ImageType;
		sprite.sprite = sprites[index];
		sprite.transform.localScale = Vector3.one;
	}

	public void SetTransform(PuzzleControl.Info info)
	{
		sprite.transform.localRotation = Quaternion.Euler(0f, 0f, info.Rotate);
		float x = 0f, y = 0f;
		switch (info.ImageType)
		{
			case PuzzleControl.IMAGE_TYPE.PUZZLE2x1:
				x = 0.72f;
				y = 0f;
				sprite.transform.localScale = new Vector3(2f, 2f, 1f);
				break;
			case PuzzleControl.IMAGE_TYPE.PUZZLE2x2:
				x = 0.72f;
				y = -0.72f;
				sprite.transform.localScale = new Vector3(2f, 2f, 1f);
				break;
			case PuzzleControl.IMAGE_TYPE.PUZZLE2x3:
				x = 1.1f;
				y = -2.2f;
				sprite.transform.localScale = new Vector3(3f, 3f, 1f);
				break;
			default:
				break;
		}
		// At 90 or 270 degrees the offset is turned a quarter as (-y, -x). For example, a 2x1
		// piece's (0.72, 0) becomes (0, -0.72); other angles keep (x, y).
		if (info.Rotate == 270 || info.Rotate == 90)
			sprite.transform.localPosition = new Vector3(-y, -x, 0f);
		else
			sprite.transform.localPosition = new Vector3(x, y, 0f);
	}
}
