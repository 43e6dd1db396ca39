/*
 * Initializes the AppLovin mediation client and passes it user consent and age-restriction flags.
 */
namespace GoogleMobileAds.Common.Mediation.AppLovin
{
  public interface IAppLovinClient
  {
    void Initialize();

    void SetHasUserConsent(bool hasUserConsent);

    void SetIsAgeRestrictedUser(bool isAgeRestrictedUser);
  }
}
