using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stores which button is used for hiding this help panel
/// </summary>
public class PanelHelpLocator : MonoBehaviour
{
    /// <summary>
    /// Help message
    /// </summary>
    public Text Text;

    /// <summary>
    /// Hiding button
    /// For example you can use a list of keypresses, like up, down, left.
    /// All of these are available in "Settings"
    /// </summary>
    public InputButton Button;
}
