using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISelectOnInput : MonoBehaviour
{
    public EventSystem EventSystem;
    public GameObject SelectedObject;

    // Start is called before the first frame update
    void Start()
    {

    }

    private bool ButtonSelected;
    /// <summary>
    /// The first vertical input selects SelectedObject once, giving navigation a starting point.
    /// OnDisable resets this, so a reopened menu repeats it.
    /// </summary>
    void Update()
    {
        //To Fix the first menu button not working when pressing up.
        if (Input.GetAxis("Vertical") != 0 && !ButtonSelected)
        {
            EventSystem.SetSelectedGameObject(SelectedObject);
            ButtonSelected = true;
        }
    }
    void OnDisable()
    {
        ButtonSelected = false;
    }
}
