/*
 * Offers an ad-removal purchase as a popup. Opening it logs the view time and raises the daily and
 * total exposure counters. A purchase locks the scene until the store callback returns, and a
 * success grants the "adsfree" wallet item and stops ads. The static check IsChanceOfADFreePopup
 * decides when the popup may appear, using wallet ownership, ad impressions and the stored total
 * count.
 */
using System;

using PriveLio.Diagnostics;

using UnityEngine;


public class ADFreePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase {
	// ========================================================================
	// static member
	// ========================================================================
#region static member
	private static Action<bool> callback;
	
#endregion	
	
	#region	life-cycle
	void Awake () {
		Director.InspectPublicField(this);
	}

	
#endregion	
	
	#region	public void DoDataExchange(){
	public void DoDataExchange(){
	}
#endregion	
#region	public void OnEnterPopup(object param)	param type : Action<bool>
	/// <summary>
	/// Each showing stamps the current local time under "RemoveAdsViewTime" and bumps both exposure
	/// counters. These counts are saved at once, so they survive even if the popup is dismissed.
	/// </summary>
	public void OnEnterPopup (object param) {
		var view = DateTime.Now;
		PlayerPrefs.SetString("RemoveAdsViewTime", view.ToString("yyyy/MM/dd HH:mm:ss"));
		PlayerPrefs.Save();

		++DataContainer<Data.Root>.Data.gameData.record.ADFreeDailyExposeCount;
		++DataContainer<Data.Root>.Data.gameData.record.ADFreeTotalExposeCount;
		DataContainer<Data.Root>.Data.gameData.SaveContext();
	}
#endregion	
#region	public void OnLeavePopup()
	public void OnLeavePopup () {
	}
#endregion	

#region	private void OnClickClose(tk2dUIItem item){
	private void OnClickClose(tk2dUIItem item){
		Scene.ClosePopup("ADFreePopup");
	}
#endregion	
#region	private void OnClickBuy(tk2dUIItem item){
	private void OnClickBuy(tk2dUIItem item){
		var shopItem = PriveLio.Context.UncleBill.GetShopItemByID("adsfree");

		Scene.Lock(true, "Loading...");
		// Scene.Unlock runs before the success check, so the loading lock clears whether or not
		// the purchase succeeds.
		PriveLio.Store.UncleBill.AskForBuy(shopItem.GetPriceID(), shopItem.consumable, (success)=> {
			Scene.Unlock();

			if(success) {
				PriveLio.Wallet.Gain("adsfree", 1, "iap");
				PriveLio.Wallet.Save();

				BannerAnchor.BannerActive = false;
			PriveLio.Context.AdManager.Stop();
				BannerAnchor.BannerActive = false;
			}
		});
	}
	#endregion	

#region	static public bool IsChanceOfADFreePopup(){
	/// <summary>
	/// Eligible only when no "adsfree" item is owned and ImpressionCount is exactly 2 or 5. The
	/// total exposure count must also still be 0, 1 or 2. Because each showing increments that
	/// count, the popup can pass this check at most three times.
	/// </summary>
	static public bool	IsChanceOfADFreePopup(){
		if(PriveLio.Wallet.GetItemCount("adsfree") > 0) {
			return false;
		}
		if(PriveLio.Context.AdManager.ImpressionCount != 2 && PriveLio.Context.AdManager.ImpressionCount != 5) {
			return false;
		}
		if(DataContainer<Data.Root>.Data.gameData.record.ADFreeTotalExposeCount > 2) {
			return false;
		}
		return true;
	}
#endregion	

#region	private void OnEscape() {
	private void OnEscape() {
		Scene.ClosePopup("ADFreePopup");
	}
#endregion	
	
}
