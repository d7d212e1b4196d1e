/*
 * Registers the assigned PopupDialog as the shared instance during Awake.
 */
using UnityEngine;

public class PopupDialogLoader : MonoBehaviour
{
    public PopupDialog PopupDialog;
    void Awake()
    {
        global::PopupDialog.SetInstance(this.PopupDialog);
    }
}
