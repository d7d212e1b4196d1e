/*
 * Each time it is enabled, disables the Twitch start button and shows the hint text when either
 * the channel or the OAuth setting is null or empty, and does the reverse otherwise.
 */
using IRCUtility;
using UnityEngine;
using UnityEngine.UI;

public class TwitchGameChecker : MonoBehaviour
{
    public Button ButtonToEnable;
    public Text TextToHide;
    void OnEnable()
    {
        var channel = SettingsController.GetValue<string>(SettingsNames.SettingName.Twitch_Channel);
        var oathId = SettingsController.GetValue<string>(SettingsNames.SettingName.Twitch_OAuthID);

        if (string.IsNullOrEmpty(channel) || string.IsNullOrEmpty(oathId))
        {
            ButtonToEnable.enabled = false;
            TextToHide.gameObject.SetActive(true);
        }
        else
        {
            ButtonToEnable.enabled = true;
            TextToHide.gameObject.SetActive(false);
        }
    }
}
