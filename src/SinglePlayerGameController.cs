/*
 * Runs an offline game. On Start it adds eight fixed local players and starts the game. After
 * that, every few seconds it gives a random action to the current player. The timer chain ends
 * once GameStarted turns false.
 */
using System.Linq;
using UnityEngine;

public class SinglePlayerGameController : MonoBehaviour, IGameController
{
    private       BaseGameController baseController;
    public        int                RandomActionTimeMin = 15;
    public        int                RandomActionTimeMax = 20;

    private void Start()
    {
        baseController = this.GetComponent<BaseGameController>();
        // The players must be added before StartGame, because AddPlayer refuses new players once
        // the game has started.
        CreateDefaultPlayers();
        BaseGameController.Instance.StartGame();
    }

    /// <summary>
    /// Used only for local game to spawn players.
    /// </summary>
    private void CreateDefaultPlayers()
    {
        baseController.AddPlayer("Mollie");
        baseController.AddPlayer("Hal");
        baseController.AddPlayer("Elvia");
        baseController.AddPlayer("Dorene");
        baseController.AddPlayer("Derick");
        baseController.AddPlayer("Lyle");
        baseController.AddPlayer("Kassandra");
        baseController.AddPlayer("Cecille");
    }

    public void OnGameStart()
    {
        // Integer Random.Range excludes the maximum, so with 15 and 20 the delay is 15 to 19 whole
        // seconds.
        Invoke("RandomActionInvoke", Random.Range(RandomActionTimeMin, RandomActionTimeMax));
    }

    public void OnGameOver(GamePlayer player)
    {
      
    }

    private void RandomActionInvoke()
    {
        if (BaseGameController.Instance.GameStarted)
        {
            var player = BaseGameController.Instance.CurrentPlayer;

            // With no spawned player, or an inactive one, the action is skipped but the timer is
            // still rescheduled.
            if (player != null && player.PropertiesInstance.IsActive)
            {
                ActionBase action = BaseGameController.Instance.Actions[Random.Range(0, BaseGameController.Instance.Actions.Count())];
                player.AddAction(action);
            }

            Invoke("RandomActionInvoke", Random.Range(RandomActionTimeMin, RandomActionTimeMax));
        }
    }
}
