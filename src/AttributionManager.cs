/*
 * Connects the Tenjin attribution SDK at startup and again each time the app resumes from pause,
 * getting the SDK instance by API key both times.
 */
using UnityEngine;

public class AttributionManager : GenericSingletonClass<AttributionManager>
{
    string tenjinApiKey = "YOUR_TENJIN_API_KEY";

    private void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        BaseTenjin instance = Tenjin.getInstance(tenjinApiKey);
        instance.Connect();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // A false pauseStatus means the app is returning to the foreground, so a connect is sent
        // on each resume.
        if (!pauseStatus)
        {
            BaseTenjin instance = Tenjin.getInstance(tenjinApiKey);
            instance.Connect();
        }
    }    
}
