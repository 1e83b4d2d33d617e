/*
 * Mediation client contract that passes consent as a string-to-string dictionary.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api.Mediation.InMobi;

namespace GoogleMobileAds.Common.Mediation.InMobi {
	public interface IInMobiClient {
		void UpdateGDPRConsent(
				Dictionary<string, string> consentObject);
	}
}
