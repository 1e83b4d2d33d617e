/*
 * Consent screen for one regional market, with one toggle for the terms of service and one for
 * privacy protection. Each toggle change stores its value and rechecks; once both are on, an
 * agreement flag is saved to PlayerPrefs and OnDidAgreedAllTOSKor fires.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TOSKor : MonoBehaviour
{
    #region Variable
    public Action OnDidAgreedAllTOSKor;
    [SerializeField] Text termsOfServicesLabel;

    bool isTermsOfService;
    bool isProtectionPolicy;
    #endregion
    #region Initialize
    public void Initialize(BMConsentSetting setting)
    {
        // The label's current text is the format template, filled with the name, the privacy URL
        // and the email in two slots; the result replaces the template.
        termsOfServicesLabel.text = string.Format(termsOfServicesLabel.text, setting.companyDisplayName, setting.privacyPolicyURL, setting.emailAddressForCRM, setting.emailAddressForCRM);
    }
    #endregion
    #region Public Functions
    public void Show() { gameObject.SetActive(true); }
    public void Hide() { gameObject.SetActive(false); }

    public void OnClickTermsOfServiceButton(Toggle toggle)
    {
        isTermsOfService = toggle.isOn;
        CheckAgreement();
    }
    public void OnClickProtectionPolicyButton(Toggle toggle)
    {
        isProtectionPolicy = toggle.isOn;
        CheckAgreement();
    }
    #endregion
    #region Private Functions
    private void CheckAgreement()
    {
        // Turning a toggle off later does not clear the saved flag, and the callback fires again
        // whenever a change leaves both toggles on.
        if (isTermsOfService && isProtectionPolicy)
        {
            PlayerPrefs.SetInt("BM_TermsAgree", 1);
            PlayerPrefs.Save();

            if (OnDidAgreedAllTOSKor != null)
            {
                OnDidAgreedAllTOSKor();
            }
        }
    }
    #endregion
}
