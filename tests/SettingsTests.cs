/*
 * Checks that settings typed and slid on the settings screen survive a save and a reload from the
 * PlayerPrefs file, and that Revert drops a change typed after the save.
 */
using UnityEngine;
using Xunit;
using static SettingsNames;

public class SettingsTests
{
    [Fact]
    public void SavedSettingsComeBackFromTheFileAndRevertDropsAnUnsavedChange()
    {
        Game.Load("MainScene");
        Game.Do("click Settings", "type Twitch_Channel saved", "slide MusicVolume 0.25", "click Save", "type Twitch_Channel unsaved", "click Revert");
        Assert.Equal("saved", SettingsController.GetValue<string>(SettingName.Twitch_Channel));

        // Read back from the PlayerPrefs file, not from memory.
        SettingsController.SetValue(SettingName.MusicVolume, 0.9f);
        EngineHost.PlayerPrefsFile = EngineHost.PlayerPrefsFile;
        SettingsController.LoadFromDisk();
        // The 0.9 set only in memory is replaced by the saved 0.25.
        Assert.Equal(0.25f, SettingsController.GetValue<float>(SettingName.MusicVolume));
        Assert.Equal("saved", SettingsController.GetValue<string>(SettingName.Twitch_Channel));
    }
}
