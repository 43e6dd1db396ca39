/*
 * Selects the Adjust SDK's sandbox or production environment.
 */
namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    };
}
