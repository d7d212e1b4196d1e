/*
 * Hides this object on any frame where the button named by Button.KeyName is held or released.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideOnKeyPress : MonoBehaviour
{
    public InputButton Button;

    void Update()
    {
        if (Input.GetButtonUp(Button.KeyName))
        {
            gameObject.SetActive(false);
        }
        else if (Input.GetButton(Button.KeyName))
        {
            gameObject.SetActive(false);
        }
    }
}
