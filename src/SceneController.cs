/*
 * Static helpers that switch scenes by name or build index, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneController
{

    public static void ReloadCurrentScene()
    {
        // Uses the build index, so it restarts whichever scene is active.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }


    public static void LoadMain()
    {
        SceneManager.LoadScene("MainScene");
    }

    public static void LoadGame_Board(bool load_single_player)
    {
        // Sets the game mode in memory only, without saving it; BaseGameController reads it in
        // Awake when LoadFromSettings is on.
        SettingsController.SetValue<bool>(SettingsNames.SettingName.Gameplay_DefaultAsSinglePlayer, load_single_player);
        SceneManager.LoadScene("ChristmasBoardScene");
    }

    public static void LoadTest_Graphics()
    {
        SceneManager.LoadScene("GraphicsTestScene");
    }

    public static void LoadTest_Physics()
    {
        SceneManager.LoadScene("PhysicsTestScene");
    }

    public static void QuitGame()
    {
        Application.Quit();
    }
}
