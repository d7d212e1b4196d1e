/*
 * Twitch game mode. On Start it takes the BaseGameController and IRCUnityWrapper on the same
 * object, starts the IRC wrapper and shows the commands panel. While a game runs, C toggles that
 * panel. At game start it posts the action commands to chat, and at game over it announces the top
 * player's name and score.
 */
using IRCUtility;
using System.Linq;
using UnityEngine;

public class TwitchGameController : MonoBehaviour, IGameController
{
    private BaseGameController baseController;
    private IRCUnityWrapper ircController;

    void Start()
    {
        baseController = this.GetComponent<BaseGameController>();
        ircController = this.GetComponent<IRCUnityWrapper>();
        ircController.DoStart();
        ircController.TwitchCommandsPanel.SetActive(true);
    }

    /// <summary>
    /// Stops the IRC wrapper whenever this component is disabled.
    /// </summary>
    private void OnDisable()
    {
        ircController.DoDisable();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C) && baseController.GameStarted)
            ircController.TwitchCommandsPanel.SetActive(!ircController.TwitchCommandsPanel.activeSelf);
    }

    /// <summary>
    /// Sends a beginning message with information about users.
    /// </summary>
    public void OnGameStart()
    {
        ircController.SendChatMessage(string.Format("Game started, the following commands are available for you:"));

        // For example, prefix "!" with actions jump and push gives "!jump, !push".
        string commands_available = string.Join(", ", BaseGameController.Instance.Actions.Select(x => ircController.command_prefix + x.ActionTwitchCommand));

        ircController.SendChatMessage(commands_available);
    }

    /// <summary>
    /// Sends a message about winner.
    /// </summary>
    /// <param name="player"></param>
    public void OnGameOver(GamePlayer player)
    {
        if(ircController != null)
            ircController.SendChatMessage(string.Format("Game over! And the winner is {0} with {1} points !", player.PropertiesInstance.Name, player.PropertiesInstance.Score));
    }
}
