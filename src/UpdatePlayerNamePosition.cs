using UnityEngine;

public class UpdatePlayerNamePosition : MonoBehaviour
{
    public Canvas Canvas;

    private Vector3 position;

    //We cant make them childs of the game object, because the game objects rotate and flip and lots of
    //stuff.  So we ended up creating a separate object and just syncing the location every frame.
    void Start()
    {
        // The canvas offset captured at start is kept relative to this object every frame.
        position = Canvas.transform.localPosition;
    }
    void LateUpdate()
    {
        Canvas.transform.localPosition = gameObject.transform.localPosition + position;
    }
}
