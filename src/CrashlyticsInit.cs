/*
 * Starts Firebase's asynchronous dependency check at Start. When the check finishes, an Available
 * status gets the default FirebaseApp, and any other status is logged as an error.
 */
using UnityEngine;
using Firebase;

public class CrashlyticsInit : MonoBehaviour
{
    void Start()
    {
        // A ContinueWith without a scheduler may run on a thread-pool thread, not on Unity's main
        // thread.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                var app = Firebase.FirebaseApp.DefaultInstance;
            }
            else
            {
                UnityEngine.Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Firebase Unity SDK is not safe to use here.
            }
        });
    }
}
