/*
 * Shows the player's level and city name. Both the player-data-loaded callback and each passed
 * level go through ShowLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.Data.Models;
using Ixmerel.Common.Data;

public class LevelBadgeUI : MonoBehaviour
{
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text cityNameText;
    [SerializeField]
    private Text nextCityText;
    [SerializeField]
    private string[] cityNames;
    [SerializeField]
    private int cityChangeInXLevels;

    // Start is called before the first frame update
    void Start()
    {
        // Subscribing before RequestData puts the listener in place before the load is asked for.
        GameManager.Instance.DataManager.GetPlayerData().SubscribeDataLoadedListener(OnPlayerDataLoaded);
        GameManager.Instance.DataManager.GetPlayerData().RequestData();
        GameManager.Instance.GameEventManager.SubscribeGameEvent(GameEventType.OnLevelPassed, OnLevelPassed);
    }

    private void OnLevelPassed(string[] eventData)
    {
        // Reads the level from the already loaded player data; the event's own data is not used.
        ShowLevel(GameManager.Instance.DataManager.GetPlayerData().Data.currentLevel);
    }

    private void OnPlayerDataLoaded(PlayerData data)
    {
        ShowLevel(data.currentLevel);
    }

    private void ShowLevel(int level)
    {
        levelText.text = "LEVEL " + level;
        // Each city covers five levels. Level 7 gives (7-1)/5 = 1, so the city is cityNames[1 %
        // length], and the next city starts at 2*5+1 = 11. Names wrap once the index passes the
        // array.
        var cityIndex = (level - 1) / 5;
        cityNameText.text = cityNames[cityIndex % cityNames.Length];
        nextCityText.text = "NEXT CITY ON LEVEL " + ((cityIndex + 1) * 5 + 1);
    }
}
