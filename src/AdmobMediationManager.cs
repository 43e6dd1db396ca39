using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAdsMediationTestSuite.Api;
using System;

/// <summary>
/// Sets up and opens the mediation test screen for the app ID below.
/// </summary>
public class AdmobMediationManager : GenericSingletonClass<AdmobMediationManager> {

    private string appId = "YOUR_ADMOB_APP_ID";

    private string testDeviceId = string.Empty;

    /// <summary>
    /// Nothing shown here calls Initialize, so the test request and the dismissal handler are set
    /// only if some other code calls it.
    /// </summary>
    private void Initialize()
    {
        var builder = new AdRequest.Builder().AddTestDevice(testDeviceId);

        // Optional. The test ad request is required only for testing purposes.
        MediationTestSuite.AdRequest = builder.Build();

        // Add the event handler for when the user has dismissed the mediation test suite.
        MediationTestSuite.OnMediationTestSuiteDismissed += HandleMediationTestSuiteDismissed;
    }

    private void HandleMediationTestSuiteDismissed(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleMediationTestSuiteDismissed");
    }

    public void ShowMediationTestSuite()
    {
        MediationTestSuite.Show(appId);
    }
}
