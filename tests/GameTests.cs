using System.Linq;
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using Ixmerel.Modules.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The game's jobs, played through the host's commands on the scene the host builds.</summary>
public class GameTests
{
    [Fact]
    public void SettingsToggleSoundAndVibrationSaveAndReportThemAndApplyThemAtTheNextStart()
    {
        GameManager manager = Play.Start();
        Assert.False(manager.SoundManager.IsSoundOn());
        Assert.False(GameController.Instance.VibrationOn);

        Play.Run("click SettingsButton");
        string output = Play.Run("click SoundButton", "click VibrationButton");
        Assert.True(manager.SoundManager.IsSoundOn());
        Assert.True(GameController.Instance.VibrationOn);
        Assert.Contains("[GameAnalytics] Design Settings:Sound:On:Click", output);
        Assert.Contains("[Firebase] LogEvent Settings_Vibration_On_Click", output);
        Play.Run("click SettingsButton");
        Assert.Null(Object.FindObjectsOfType<UISubSettingsButton>().FirstOrDefault());

        manager = Play.Restart();
        Assert.True(manager.SoundManager.IsSoundOn());
        Assert.True(manager.DataManager.GetPlayerData().Data.isVibrationOn);
        Assert.True(GameController.Instance.VibrationOn);
        Play.Run("click SettingsButton");
        Assert.Contains("Settings:Sound:Off:Click", Play.Run("click SoundButton"));
        Assert.False(manager.SoundManager.IsSoundOn());
        Assert.False(Play.Restart().DataManager.GetPlayerData().Data.isSoundOn);
    }

    [Fact]
    public void TheCarVibratesOnlyWhenVibrationIsOn()
    {
        Play.Start();
        Assert.DoesNotContain("Vibrate", Play.Run("tap 540 960", "hold 8"));
        Play.Start();
        Play.Run("click SettingsButton", "click VibrationButton", "click SettingsButton");
        Assert.Contains("[Handheld] Vibrate", Play.Run("tap 540 960", "hold 8"));
    }
}
