using UnityEngine;
using UnityEngine.UI;

//this displays a message to an individual gameplayer 
public class GamePlayerMessage : MonoBehaviour
{
    
    private Text TextMessage;
    public float ElapsedTime;
    public float RemainingTime;
    
    // Use this for initialization
    void Awake()
    {
        // Starts hidden until a message is shown.
        gameObject.SetActive(false);
        TextMessage = gameObject.GetComponentInChildren<Text>();
        
    }

    //show a message with the timer on it
    public void ShowMessage(string message, float time)
    {
        gameObject.SetActive(true);
        RemainingTime = time;
        TextMessage.text = message;
    }
    
    void Update()
    {
        if (RemainingTime > 0)
        {
            ElapsedTime += Time.deltaTime;
            RemainingTime -= Time.deltaTime;

            // Clamped to zero so the panel stays hidden until the next ShowMessage.
            if (RemainingTime <= 0)
            {
                RemainingTime = 0;
                gameObject.SetActive(false);
            }
        }

    }
}
