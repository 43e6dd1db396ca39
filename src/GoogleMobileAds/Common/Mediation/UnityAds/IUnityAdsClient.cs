namespace GoogleMobileAds.Common.Mediation.UnityAds
{
  /// <summary>
  /// GDPR consent is the only setting this client exposes.
  /// </summary>
  public interface IUnityAdsClient
  {
    /// <summary>Tells Unity Ads whether the user has given consent to show personalized advertising.</summary>
    /// <param name="consent">Whether the user has given consent to show personalized advertising.</param>
    void SetGDPRConsentMetaData(bool consent);
  }
}
