using UnityEngine;

public class OpenURL : MonoBehaviour
{
    /// <summary>
    /// Opens URL address specified in message.
    /// </summary>
    /// <param name="message"></param>
    public void Open(string message)
    {
        // message is passed unchanged to the system's default handler.
        Application.OpenURL(message);
    }
}
