/*
 * Two handlers for Amazon IAP SDK events; each only writes a log line, one with the SDK's
 * test-mode flag and one with the user id.
 */
using UnityEngine;

using com.amazon.device.iap.cpt;

namespace PriveLio.Store
{
    public partial class AmazonStoreAPI : IBillingMethod
    {
        private void onSdkAvailableEvent(bool isTestMode)
        {
            Debug.Log ("AmazonStoreAPI.onSdkAvailableEvent. isTestMode: " + isTestMode);
        }


        private void onGetUserIdResponseEvent(string userId)
        {
            Diagnostics.Debugger.Log("onGetUserIdResponseEvent: " + userId);
        }
        
    }
}
