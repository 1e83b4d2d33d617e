/*
 * Holds the company name, legal URLs and contact email that fill the consent screens.
 * DidFillEverything is true only when all five strings are non-null and non-empty.
 */
using UnityEngine;

public class BMConsentSetting : ScriptableObject
{
    #region Variable
    public string companyDisplayName;
    public string termsOfServiceURL;
    public string privacyPolicyURL;
    public string advertisingPartnersURL;
    public string emailAddressForCRM;
    #endregion
    #region Public Functions
    public bool DidFillEverything()
    {
        if (string.IsNullOrEmpty(companyDisplayName)) return false;
        if (string.IsNullOrEmpty(termsOfServiceURL)) return false;
        if (string.IsNullOrEmpty(privacyPolicyURL)) return false;
        if (string.IsNullOrEmpty(advertisingPartnersURL)) return false;
        if (string.IsNullOrEmpty(emailAddressForCRM)) return false;

        return true;
    }
    #endregion
}
