/*
 * Shows a mediation test suite for an app ID, using a write-only AdRequest, and raises an event
 * when dismissed.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAdsMediationTestSuite.Common
{
    public interface IMediationTestClient {
        event EventHandler<EventArgs> OnMediationTestSuiteDismissed;

        AdRequest AdRequest { set; }

        void Show(string appId);
    }
}
