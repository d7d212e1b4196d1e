/*
 * Confirmation dialog shared through a static reference: PopupDialogLoader registers it with
 * SetInstance, and callers reach it through Instance(). ShowDialog opens the modal panel, rewires
 * both buttons so each runs the caller's action and then Close, and fills in the title and the
 * contents.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupDialog : MonoBehaviour
{
    public Text Title;
    public Text Contents;
    public Button YesButton;
    public Button NoButton;
    public GameObject modalPanelObject;


    private static PopupDialog popupDialog;

    public static void SetInstance(PopupDialog dialog)
    {
        popupDialog = dialog;
    }

    public static PopupDialog Instance()
    {
        // Logs an error when no dialog is registered or it has been destroyed, yet still returns
        // the reference.
        if (!popupDialog)
        {
            Debug.LogError("There needs to be one active PopupDialog script on a GameObject in your scene.");
        }

        return popupDialog;
    }

    /// <summary>
    /// Displays a confirmation dialog
    /// </summary>
    /// <param name="title"></param>
    /// <param name="contents"></param>
    /// <param name="yesEvent"></param>
    /// <param name="noEvent"></param>
    public void ShowDialog(string title, string contents, UnityAction yesEvent, UnityAction noEvent)
    {
        modalPanelObject.SetActive(true);

        // Listeners from an earlier ShowDialog are cleared first, so old callbacks do not fire
        // again.
        YesButton.onClick.RemoveAllListeners();
        YesButton.onClick.AddListener(yesEvent);
        YesButton.onClick.AddListener(() => Close());

        NoButton.onClick.RemoveAllListeners();
        NoButton.onClick.AddListener(noEvent);
        NoButton.onClick.AddListener(() => Close());

        Title.text = title;
        Contents.text = contents;

        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes a dialog
    /// </summary>
    public void Close()
    {
        modalPanelObject.SetActive(false);
    }
}
