/*
 * Each time it is enabled, ticks this object's Toggle if the stored Twitch OAuth setting is null
 * or empty, and clears it otherwise.
 */
using IRCUtility;
using UnityEngine;
using UnityEngine.UI;

public class CheckIfHasNoOathID : MonoBehaviour
{
    private Toggle toggle;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
    }
    void OnEnable()
    {
        if(string.IsNullOrEmpty(SettingsController.GetValue<string>(SettingsNames.SettingName.Twitch_OAuthID)))
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }
    }
}
