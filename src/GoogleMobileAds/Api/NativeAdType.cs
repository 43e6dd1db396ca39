/*
 * Holds one native ad kind, whose StringValue text is custom_template_ad.
 */
#region


#endregion

namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        [StringValue("custom_template_ad")] CustomTemplate
    }
}
