/*
 * Shows one game item slot. Reset names the object and picks its sprites by item type, hides the
 * lock bubble, and shows either the contents or the lock icon. UpdateItem reads the owned count
 * from the Wallet and shows the number, or a plus icon when none are owned. Tapping the lock icon
 * shakes it and shows a bubble with the required level, which hides again one second after the
 * last tap.
 */
using UnityEngine;


using UnityConstant = SeltaVex.UnityConstant;

using SeltaVex;
using PriveLio;
using PriveLio.Diagnostics;

using Data;

using TMPro;

public class ItemButton : MonoBehaviour {

	public GAME_ITEM itemType;
	public GameObject contents;
	public TextMeshPro itemCount;
	public GameObject lockIcon;
	public GameObject plusIcon;
	public GameObject countRoot;
	public tk2dSprite onSprite;
	public tk2dSprite offSprite;
	public GameObject bubble;
	public TextMeshPro bubbleText;

	public bool isLocked = true;

	/// <summary>
	/// Unlock levels are indexed by the item type's integer value in Reset, so an enum value above
	/// 6 would go past the end of this array.
	/// </summary>
	int[]	unlockedItemLevel = {
		-1,8,11,14,17,24,26
	};

	BoxCollider boxCollider;

	void Awake() {
		boxCollider = GetComponent<BoxCollider>();
	}

	public void Reset(bool _isLocked) {

		isLocked = _isLocked;

		switch (itemType)
		{
		case GAME_ITEM.HAMMER:
			gameObject.name = "item_hammer";
			onSprite.spriteName = "item_hammer";
			offSprite.spriteName = "item_hammer";
			break;
		case GAME_ITEM.HONEY_BRUSH:
			gameObject.name = "item_spreader_brush";
			onSprite.spriteName = "item_spreader_w";
			offSprite.spriteName = "item_spreader_w";
			break;
		case GAME_ITEM.HONEY_STICK:
			gameObject.name = "item_spreader_stick";
			onSprite.spriteName = "item_spreader_h";
			offSprite.spriteName = "item_spreader_h";
			break;
		case GAME_ITEM.MAGIC_WAND:
			gameObject.name = "item_magic_wand";
			onSprite.spriteName = "item_magic";
			offSprite.spriteName = "item_magic";
			break;
		case GAME_ITEM.CHANGE_LOLLIPOP:
			gameObject.name = "item_change_lollipop";
			onSprite.spriteName = "item_transform";
			offSprite.spriteName = "item_transform";
			break;
		case GAME_ITEM.MYSTIC_POWDER:
			gameObject.name = "item_mystic_powder";
			onSprite.spriteName = "item_shovel";
			offSprite.spriteName = "item_shovel";
			break;
		default:
			break;
		}
		
		bubble.SetActive(false);
		// For example, an item type with value 3 produces "Require\nlv. 14" in the bubble.
		bubbleText.text = "Require\nlv. " + unlockedItemLevel[(int)itemType];

		// A locked slot hides its contents and shows only the lock icon.
		contents.SetActive(!isLocked);
		lockIcon.SetActive(isLocked);
	}

	public void UpdateItem() {
		// An item type that no case matches keeps a count of 0, which shows the plus icon.
		int count = 0;
		switch (itemType)
		{
		case GAME_ITEM.HAMMER:
			count = Wallet.GetItemCount("hammer");
			break;
		case GAME_ITEM.HONEY_BRUSH:
			count = Wallet.GetItemCount("honey_brush");
			break;
		case GAME_ITEM.HONEY_STICK:
			count = Wallet.GetItemCount("honey_stick");
			break;
		case GAME_ITEM.MAGIC_WAND:
			count = Wallet.GetItemCount("magic_wand");
			break;
		case GAME_ITEM.CHANGE_LOLLIPOP:
			count = Wallet.GetItemCount("change_lollipop");
			break;
		case GAME_ITEM.MYSTIC_POWDER:
			count = Wallet.GetItemCount("mystic_powder");
			break;
		default:
			break;
		}
		
		// The label shows only a positive count; zero or less switches to the plus icon.
		if (count > 0) {
			itemCount.text = count.ToString();

			plusIcon.SetActive(false);
			countRoot.SetActive(true);

		} else {
			plusIcon.SetActive(true);
			countRoot.SetActive(false);
		}
	}

	void OnClickLockIcon(tk2dUIItem item) {
		item.gameObject.ShakeRot(1.0f, 20.0f);

		bubble.SetActive(true);

		// Cancelling the pending call first restarts the timer on repeated taps, so the bubble
		// stays up a full second after the most recent tap.
		CancelInvoke("DeactiveBubble");
		Invoke("DeactiveBubble", 1.0f);
	}

	void DeactiveBubble() {
		bubble.SetActive(false);
	}

}
