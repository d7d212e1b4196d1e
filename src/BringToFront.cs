using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Brings gameobject to front.
/// Use it when options allows you to override other panels!
/// </summary>
public class BringToFront : MonoBehaviour
{
    void OnEnable()
    {
        // The last sibling draws on top, so every enable puts this panel over the others.
        gameObject.transform.SetAsLastSibling();
    }
}
