using UnityEngine;
using UnityEngine.UI;

public class PanelHelpController : MonoBehaviour
{
    public PanelHelpLocator Locator;

    // Start is called before the first frame update
    void Start()
    {
        // A null ButtonNamesCombined shows as empty text.
        this.Locator.Text.text = Locator.Button.ButtonNamesCombined == null ? "" : Locator.Button.ButtonNamesCombined;
    }
}
