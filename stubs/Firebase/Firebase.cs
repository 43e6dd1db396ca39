// Stand-in for the Firebase SDK (app dependency check, Analytics): each call prints itself with its values.
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        /// <summary>
        /// This returns Available at once without checking anything. The real SDK checks the
        /// device's dependencies and can report other statuses.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            Debug.Log("[Firebase] CheckAndFixDependenciesAsync: " + DependencyStatus.Available);
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string text;

        public Parameter(string parameterName, long parameterValue) { text = parameterName + "=" + parameterValue; }
        public Parameter(string parameterName, string parameterValue) { text = parameterName + "=" + parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelStart = "level_start";
        public const string EventLevelUp = "level_up";
        public const string EventLevelEnd = "level_end";
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string ParameterLevel = "level";
        public const string ParameterScore = "score";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";
        public const string ParameterQuantity = "quantity";
        public const string ParameterSource = "source";

        public static void LogEvent(string name, params Parameter[] parameters) =>
            Debug.Log("[Firebase] LogEvent " + string.Join(" ", parameters.Select(p => p.text).Prepend(name)));
    }
}
