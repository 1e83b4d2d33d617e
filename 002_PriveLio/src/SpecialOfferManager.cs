/*
 * Shows the special-offer collection goal and its progress. Init stores the instance returned by
 * SO, sets the target block sprite and count, and picks the reward sprite from the level's
 * specialOfferBlock, suffixed with the lowercased colour name. It then draws progress.
 * UpdateProgress reads the game manager's counters on each call and draws a capped count and a bar
 * 240 wide.
 */
using UnityEngine;

public class SpecialOfferManager : MonoBehaviour
{
	public tk2dSlicedSprite progress;
	public tk2dSprite collectingTargetImg;
	public TMPro.TextMeshPro howManyTarget;
	public tk2dSprite specialOfferImg;
	public TMPro.TextMeshPro progressText;

	private static SpecialOfferManager instance;
	public static SpecialOfferManager SO { get { return instance; } }

	public void Init()
	{
		instance = this;

		// The COLOR_TYPE name, lowercased, forms the sprite name, so the sprite atlas needs a
		// block_ entry for each colour.
		collectingTargetImg.spriteName = "block_" + ((COLOR_TYPE)JMFUtils.GM.collectedBlockForSpecialOffer).ToString().ToLower();
		howManyTarget.text = JMFUtils.GM.howManyTargetBlockForSpecialOffer.ToString();
		// Values 0 to 4 choose the prefix, and any other value falls back to the same h_ prefix as
		// 0.
		switch(JMFUtils.GM.CurrentLevel.specialOfferBlock)
		{
			case 0: specialOfferImg.spriteName = "h_" + ((COLOR_TYPE)JMFUtils.GM.collectedBlockForSpecialOffer).ToString().ToLower();
				break;
			case 1: specialOfferImg.spriteName = "v_" + ((COLOR_TYPE)JMFUtils.GM.collectedBlockForSpecialOffer).ToString().ToLower();
				break;
			case 2: specialOfferImg.spriteName = "bomb_" + ((COLOR_TYPE)JMFUtils.GM.collectedBlockForSpecialOffer).ToString().ToLower();
				break;
			case 3: specialOfferImg.spriteName = "x_" + ((COLOR_TYPE)JMFUtils.GM.collectedBlockForSpecialOffer).ToString().ToLower();
				break;
			case 4: specialOfferImg.spriteName = "twotwo_" + ((COLOR_TYPE)JMFUtils.GM.collectedBlockForSpecialOffer).ToString().ToLower();
				break;
			default: specialOfferImg.spriteName = "h_" + ((COLOR_TYPE)JMFUtils.GM.collectedBlockForSpecialOffer).ToString().ToLower();
				break;
		}
		progressText.text = "0/" + JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
		UpdateProgress();
	}

	public void UpdateProgress()
	{
		// The shown count stops at the target; with a target of 10 and 12 collected, the text
		// reads "10/10".
		if (JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer <= JMFUtils.GM.currentCollectingBlockNumberForSpecialOffer)
			progressText.text = JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer + "/" + JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
		else
			progressText.text = JMFUtils.GM.currentCollectingBlockNumberForSpecialOffer + "/" + JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
		
		float targetNumber = JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
		float curBlockNumber = JMFUtils.GM.currentCollectingBlockNumberForSpecialOffer;

		// Both counts are floats so the ratio keeps its fraction. For example, 6 of 10 gives a
		// width of 144, and the bar is clamped to 0 to 240.
		float width = 240f * (curBlockNumber / targetNumber);
		width = Mathf.Min(240f, width);
		width = Mathf.Max(0, width);

		// Below width 10 the sliced borders are dropped so they do not overrun the short bar.
		if(width < 10) {
			progress.borderLeft = 0;
			progress.borderRight = 0;
		} else {
			progress.borderLeft = 0.2f;
			progress.borderRight = 0.2f;
		}

		progress.dimensions = new Vector2(width, 19f);
	}
}
