/*
 * Button handlers for the settings menu: they discard or save setting edits, reload the scene, and
 * leave to the title or the desktop after confirmation.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    public void RevertChanges()
    {
        // Re-reads every setting from PlayerPrefs, which replaces unsaved in-memory edits.
        SettingsController.LoadFromDisk();
    }

    /// <summary>
    /// Saves settings to disk
    /// </summary>
    public void SaveSettings()
    {

        SettingsController.SaveToDisk();
        // After saving, every SettingsLoader refreshes its slider or input field from the stored
        // values.
        var loaders = FindObjectsOfType<SettingsLoader>();

        foreach (var loader in loaders)
        {
            loader.Load();
        }
    }

    public void ReloadCurrentScene()
    {
        SceneController.ReloadCurrentScene();
    }

    public void RevertToTitle()
    {
        PopupDialog.Instance().ShowDialog("Confirmation", "Are you sure you want to go back to Title ?", () =>
        {
            // Unsaved edits are dropped before the scene changes.
            RevertChanges();
            SceneController.LoadMain();
            return;
        },
        () => {

            return;
        }
        );
    }

    public void QuitGame()
    {
        PopupDialog.Instance().ShowDialog("Confirmation", "Are you sure you want to quit game ?", () =>
        {
            RevertChanges();
            SceneController.QuitGame();
            return;
        },
        () => {

            return;
        }
        );
    }
}
