/*
 * Title menu button handlers that forward to SceneController.
 */
using IRCUtility;
using UnityEngine;


public class TitleMenu : MonoBehaviour
{
    public void LoadSinglePlayerScene()
    {
        // Passing true selects single-player mode for the board scene and false selects the Twitch
        // mode, and the choice is stored in the settings before the scene loads.
        SceneController.LoadGame_Board(true);
    }

    public void LoadTwitchScene()
    {
        SceneController.LoadGame_Board(false);
    }

    public void LoadTestGraphicsScene()
    {
        SceneController.LoadTest_Graphics();
    }

    public void LoadTestPhysicsScene()
    {
        SceneController.LoadTest_Physics();
    }

    public void CheckTwitchConfiguration()
    {
    }

    public void Quit()
    {
        SceneController.QuitGame();
    }
}
