/*
 * Worldwide consent screen that gets the terms and privacy URLs from Initialize, and its link
 * buttons open those URLs. Accepting sets the platform GDPR-agreed flag and raises
 * OnDidAcceptTOSWorld. The close button does not close the screen; it only shows a small popup.
 */
using System;
using UnityEngine;

public class TOSWorld : MonoBehaviour 
{
    #region Variable
    public Action OnDidAcceptTOSWorld;

    [SerializeField] GameObject miniPopup;
    [SerializeField] GameObject characters;
    [SerializeField] RectTransform outline;
    [SerializeField] RectTransform board;
    [SerializeField] Transform closeButton;

    string termsOfServiceURL;
    string privacyPolicyURL;
    #endregion
    #region Cycle
    void OnEnable()
    {
        // The popup is hidden on every activation, so one left open during an earlier showing does
        // not reappear.
        miniPopup.SetActive(false);
    }
    #endregion
    #region Initialize
    public void Initialize(BMConsentSetting setting)
    {
        termsOfServiceURL = setting.termsOfServiceURL;
        privacyPolicyURL = setting.privacyPolicyURL;

        UpdateUI();
    }
    #endregion
    #region Public Functions
    public void Show() { gameObject.SetActive(true); }
    public void Hide() { gameObject.SetActive(false); }

    public void OnClickTermsOfSercvicesLink() { Application.OpenURL(termsOfServiceURL); }
    public void OnClickPrivacyPolicyLink() { Application.OpenURL(privacyPolicyURL); }
    public void OnClickAcceptButton()
    {
        PriveLio.Platform.IsGDPRAgreed = true;

        if (OnDidAcceptTOSWorld != null)
        {
            OnDidAcceptTOSWorld();
        }
    }
    public void OnClickCloseButton() { miniPopup.SetActive(true); }
    public void OnClickMiniPopupCloseButton() { miniPopup.SetActive(false); }
    #endregion
    #region Private Functions
    private void UpdateUI()
    {
        // For any company name other than the literal here, the characters are hidden and the
        // frame shrinks to a 580×530 outline around a 560×500 board, with the close button moved
        // to (270, 250).
        if (!Application.companyName.Equals("privelio"))
        {
            characters.SetActive(false);
            outline.sizeDelta = new Vector2(580, 530);
            board.sizeDelta = new Vector2(560, 500);
            closeButton.localPosition = new Vector3(270, 250);
        }
    }
    #endregion
}
