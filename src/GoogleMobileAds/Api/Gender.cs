/*
 * Ad-request gender values, each tagged with a lowercase StringValue text.
 */
#region


#endregion

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        [StringValue("unknown")] Unknown,
        [StringValue("male")] Male,
        [StringValue("female")] Female
    }
}
