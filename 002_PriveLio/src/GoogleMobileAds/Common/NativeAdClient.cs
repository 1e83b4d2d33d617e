/*
 * Client contracts for custom native template ads. A loader takes an AdRequest and reports either
 * the loaded ad or the failure through events. A loaded ad exposes its template id, image bytes
 * and text looked up by asset key, its available asset names, click reporting and impression
 * recording.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
	
	public interface IAdLoaderClient	{
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

		void LoadAd(AdRequest request);

	}

	public interface ICustomNativeTemplateClient	{
		string GetTemplateId();

		byte[] GetImageByteArray(string key);

		List<string> GetAvailableAssetNames();

		string GetText(string key);

		void PerformClick(string assetName);

		void RecordImpression();
	}
}
