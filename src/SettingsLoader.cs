using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is only used to disatch load/events to other components
/// All Setting logic is in SettingsController
/// </summary>
public class SettingsLoader : MonoBehaviour
{
    public SettingsNames.SettingName setting;

    /// <summary>
    /// Reloads on every enable, so a reopened panel shows the current values.
    /// </summary>
    private void OnEnable()
    {
        Load();
    }

    public void Load()
    {
        SettingsController.OnSettingLoad(setting, gameObject);
    }

    /// <summary>
    /// These overloads forward UI event values, each tagged with this component's setting.
    /// </summary>
    public void OnSettingChanged(float value)
    {
        SettingsController.OnSettingChanged(setting, value);
    }


    public void OnSettingChanged(int value)
    {
        SettingsController.OnSettingChanged(setting, value);
    }

    public void OnSettingChanged(string value)
    {
        SettingsController.OnSettingChanged(setting, value);
    }
}
