/*
 * Enums for native ads in the Google Mobile Ads API namespace. NativeAdType has one member,
 * CustomTemplate, which is 0. Gender values are pinned explicitly.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public enum NativeAdType {
		/// <summary>
		/// A custom native template ad.
		/// </summary>
		CustomTemplate
	};

	public enum Gender {
		/// <summary>The person's gender is unknown. This is the default value.</summary>
		Unknown = 0,

		/// <summary>The person is male.</summary>
		Male = 1,

		/// <summary>The person is female.</summary>
		Female = 2
	}
}
