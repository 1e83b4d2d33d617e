/*
 * Drives one pre-game booster button: a lock state, the owned count or a plus sign, and an on/off
 * toggle. UpdateBooster reads the wallet count for the booster type, and OnClickButton either
 * opens BuyPopup when none are owned or flips the toggle.
 */
using UnityEngine;
public class BoosterItem : MonoBehaviour {
	public BOOST_ITEM_TYPE type;
	public GameObject locked;
	public GameObject button;
	public GameObject count; 
	public GameObject plus; 
	public TMPro.TextMeshPro countText;
	public tk2dSprite upSprite;
	public GameObject on; 
	public GameObject off; 

	public bool isOn;

	/// <summary>
	/// Set only in UpdateBooster, so it stays 0 until that runs, and any click before then opens
	/// the buy popup.
	/// </summary>
	private int			itemCount;

	public void OnClickButton(tk2dUIItem item){
		if(itemCount <= 0){
			// After a successful BUY result the count is reloaded and the booster is switched on,
			// so a fresh purchase is ready to use.
			Scene.ShowPopup("BuyPopup",type,delegate(object param){
				BUY_RESULT result = (BUY_RESULT)param;
				if(result == BUY_RESULT.BUY){
					UpdateBooster(true);
					SetUI(true);
				}
			});
		}else{
			SetUI(!isOn);
		}
		BMSoundHelper.Play("button_click");
	}

	public void SetUI(bool _isOn){
		isOn = _isOn;
		on.SetActive(isOn);
		off.SetActive(!isOn);
	}	
	
	/// <summary>
	/// isOpened controls the collider, the button and the lock overlay together. A type outside
	/// these three cases keeps the previous itemCount and sprite.
	/// </summary>
	public void UpdateBooster(bool isOpened){
		GetComponent<Collider>().enabled = isOpened;

		switch(type)
		{
		case BOOST_ITEM_TYPE.RAINBOW:
			itemCount = PriveLio.Wallet.GetItemCount("rainbow");
			upSprite.spriteName = "block_rainbow";
			upSprite.scale = Vector3.one * 1.1f;
			break;
		case BOOST_ITEM_TYPE.EXTRA_MOVE:
			itemCount = PriveLio.Wallet.GetItemCount("extra_move");
			upSprite.spriteName = "icon_ready_move";
			upSprite.scale = Vector3.one;
			break;
		case BOOST_ITEM_TYPE.BOMB_LOLLIPOP:
			itemCount = PriveLio.Wallet.GetItemCount("bomb_lollipop");
			upSprite.spriteName = "icon_ready_dia";
			upSprite.scale = Vector3.one;
			break;
		}

		if(itemCount > 0){
			countText.gameObject.SetActive(true);
			plus.SetActive(false);
			count.SetActive(true);
			countText.text = itemCount.ToString();
		}else{
			// countText is not hidden here; hiding the count object covers it.
			plus.SetActive(true);
			count.SetActive(false);
		}
			
		button.SetActive(isOpened);
		locked.SetActive(!isOpened);
	}

}
