/*
 * Runs the coin store popup. On entry it shows the coin balance, lays out the store rows and plays
 * a sound. A purchase goes through UncleBill.AskForBuy while the scene is locked; on success every
 * reward is added to the Wallet and saved, the rows are laid out again, the coin label is updated,
 * and an active banner ad is stopped. Restore grants each restored non-consumable the player
 * doesn't already hold, then sets a PlayerPrefs flag. The more button sets isAfterMoreBtn, which
 * reveals two extra packs and changes row spacing.
 */
using UnityEngine;

using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Store;

using TMPro;


public class StorePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase {

	// UI Object
	public Camera	cam;
	public TextMeshPro coin;

	public tk2dUIScrollableArea scroll;
	public StoreItem[] storeItems;

	public GameObject moreBtn;
	bool	isAfterMoreBtn = false;

	//------------------------------------------------------------------------------------
	// Message handling member functions
	//

	#region UNITY CALLBACKS
	// Called by unity when object in scene
	void Awake() {
		Director.InspectPublicField(this);
	}

	#endregion

	// Called when become popup mode
	public void OnEnterPopup (object param) {
	
		// Each time the popup opens, it goes back to the short list without the extra packs.
		isAfterMoreBtn = false;

		int balance = Wallet.GetItemCount("coin");
		// "#,###0" groups thousands, so 12345 shows as "12,345" and 0 shows as "0".
		coin.text = string.Format("{0:#,###0}", balance);
		Invalidate();

		BMSoundHelper.Play("popup");
	}

	// Called when leave popup mode
	public void OnLeavePopup () {
	}

	public void DoDataExchange() {
	}

	#region FUNCTIONS
	
	void OnEscape() {
		Scene.ClosePopup("StorePopup");
	}
	
	void SetCurrentCoin()
	{
		int balance = Wallet.GetItemCount("coin");
		coin.IncreaseNumberWithAnimation(balance, 0.5f);
	}
	#endregion
	#region EVENTS
	void OnClickClose(tk2dUIItem item) {
		BMSoundHelper.Play("button_click");
	
		Scene.ClosePopup("StorePopup");
	}


	void OnClickStoreItem(tk2dUIItem item) {

		Debugger.Assert (item != null, "StorePopupHandler.OnClickStoreItem : item is null");

		// The StoreItem component sits on the parent of the clicked UI item.
		StoreItem storeItem = item.transform.parent.GetComponent<StoreItem>();
		string id = storeItem.GetStoreName ();
		ShopItem shopItem = Context.UncleBill.GetShopItemByID (id);

		Debugger.Assert(storeItem != null, "shopitem not found : " + item.transform.parent.name);

		Scene.Lock(true, "Loading...");
		// The scene stays locked until the callback runs, and it is unlocked whether or not the
		// purchase succeeds.
		UncleBill.AskForBuy (shopItem.GetPriceID(), shopItem.consumable, delegate(bool success) {
			Scene.Unlock ();

			if (success == true) {
				for (int i = 0; i < shopItem.rewards.Length; ++i) {
					Wallet.Gain (shopItem.rewards [i].itemId, shopItem.rewards [i].count, "iap");
				}
				Wallet.Save ();

				// The rows are laid out again before the coin update, so a non-consumable that was
				// just bought drops out of the list.
				Invalidate ();

				SetCurrentCoin ();
				
				// 광고가 붙었을때만 해당 로직 수행
				if (BannerAnchor.BannerActive) {
					BannerAnchor.BannerActive = false;
					Context.AdManager.Stop ();
				}
			}
		});

		BMSoundHelper.Play("button_click");
	}

	void OnClickRestore(tk2dUIItem item) {
		
		Scene.Lock(true, "Loading...");
		UncleBill.RestoreAllPurchases (delegate(string[] items) {
			Scene.Unlock ();

			if (items != null) {
				foreach (string receiptID in items) {
					ShopItem shopItem = Context.UncleBill.GetShopItemByPriceID (receiptID);
					if (shopItem != null && shopItem.consumable == false) {
						// Only the first reward package decides whether the player already owns
						// the item.
						ShopItem.Package package = shopItem.rewards [0];
						InventoryItem inventoryItem = Wallet.Get (package.itemId);
						// The item is granted only when it is missing or its count is zero, so
						// running restore twice does not add it again.
						if (inventoryItem == null || inventoryItem.count == 0) {
							Wallet.Gain (shopItem, "restore");
							Wallet.Save ();
						}
					} else {
						Debug.Log ("UncleBill.UpdateInventory Skipping Item : " + receiptID);

					}
				}
			}

			PlayerPrefs.SetInt ("PriveLioPlatform.UncleBill.Restored", 1);
		});
	}
	
	

	/// <summary>
	/// Stacks the visible rows downward from y -2.5 and adds up their heights to set the scroll
	/// length. Owned non-consumables are hidden. For example, before the more button, two plain
	/// rows plus the honey pack give a count of 1 + 1 + 3 = 5, so the content length is 10.2.
	/// </summary>
	void Invalidate() {

		if (isAfterMoreBtn) {
			moreBtn.SetActive (false);

		} else {
			moreBtn.SetActive (true);
		}

		float count = 0;
		Vector3 pos = new Vector3 (0, -2.5f, 0);
		
		for(int i = 0 ; i < storeItems.Length ; ++i ) {

			// Before the more button is pressed, the two packs stay hidden whatever they cost or
			// whether they are owned.
			if (isAfterMoreBtn == false) {
				if (storeItems [i].storeItem == STOREITEM._JENNYSPACK || 
					storeItems [i].storeItem == STOREITEM._LOLLYPOLLYPACK) {
					storeItems [i].gameObject.SetActive (false);
					continue;
				}
			}

			ShopItem shopItem = Context.UncleBill.GetShopItemByID(storeItems[i].GetStoreName());
			// Consumables are always listed; a non-consumable is listed only while the player
			// holds none of its first reward.
			if (shopItem.consumable || (!shopItem.consumable && Wallet.GetItemCount(shopItem.rewards[0].itemId) <= 0)) {
				
				storeItems[i].transform.localPosition = pos;
				
				count += 1f;
				if (storeItems [i].storeItem == STOREITEM._HONEYSPACK) {

					if (isAfterMoreBtn == true) {
						pos.y -= 4.7f;
					
					} else {
						pos.y -= 3.2f;
					}

					count += 2f;

				} else if (storeItems [i].storeItem == STOREITEM._JENNYSPACK) {
					pos.y -= 5.3f;
					count += 1.3f;
				
				} else if (storeItems [i].storeItem == STOREITEM._LOLLYPOLLYPACK) {
					pos.y -= 4.2f;
					count += 1.3f;

				
				} else {
					pos.y -= 2f;
				}

				storeItems [i].gameObject.SetActive (true);
			
			} else {
				storeItems[i].gameObject.SetActive(false);
			}
		}
		
		scroll.ContentLength = count * 2f + 0.2f;
	}

	public void OnClickMoreBtn(tk2dUIItem item) {

		BMSoundHelper.Play("button_click");

		isAfterMoreBtn = true;
		Invalidate ();
	}

	#endregion
}
