/*
 * Mediation client contract that sets ad consent with a single boolean.
 */
using GoogleMobileAds.Api.Mediation.IronSource;

namespace GoogleMobileAds.Common.Mediation.IronSource {
	public interface IIronSourceClient {
		void SetConsent(bool consent);
	}
}
