using IRCUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Central game state: holds the player list, the turn order and the high-score layout. Other
/// scripts reach it through the static Instance.
/// </summary>
public class BaseGameController : MonoBehaviour
{
    public static BaseGameController Instance;
    public GameObject SettingsPanel;
    public GameObject GameOverPanel;
    public GameObject HighScoresPanel;

    public bool LoadFromSettings;
    public bool GameModeSinglePlayer;

    /// <summary>
    /// The starting points.
    /// Do not modify it at runtime.
    /// </summary>
    public int StartingPoints;

    public const int MAX_PLAYERS = 8;

    public bool GameStarted;
    public GamePlayer CurrentPlayer;    
    public List<GamePlayer> CurrentPlayers = new List<GamePlayer>();

    public GameObject[] AvailablePlayerBodies;
    public Color[] AvailableColors;

    /// <summary>
    /// Spawn spacing for elements
    /// </summary>
    public float PlayerSpacing;

    /// <summary>
    /// Position of players when they spawn
    /// </summary>
    public GameObject PhysicsSpawnPoint;

    /// <summary>
    /// Position of player for highscore displaying
    /// </summary>
    public GameObject HighScoreSpawnPoint;

    /// <summary>
    /// Area on which players will be destroyed
    /// </summary>
    public GameObject GameOverArea;

    /// <summary>
    /// Actions players can use
    /// </summary>
    public ActionBase[] Actions;

    /// <summary>
    /// How long to display player messages on top of their game pieces
    /// </summary>
    public float PlayerMessageShowTime;

    private IGameController gameController;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // The first instance in the scene becomes Instance, and any later copy destroys its own
        // GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        // When LoadFromSettings is set, the stored setting replaces the inspector value.
        // SceneController.LoadGame_Board writes that setting before it loads the board scene.
        if (LoadFromSettings)
            GameModeSinglePlayer = SettingsController.GetValue<bool>(SettingsNames.SettingName.Gameplay_DefaultAsSinglePlayer);

        // Exactly one IGameController is added at runtime, and it receives every OnGameStart and
        // OnGameOver call.
        if (GameModeSinglePlayer)
        {
            gameController = gameObject.AddComponent<SinglePlayerGameController>();
        }
        else
        {
            gameController = gameObject.AddComponent<TwitchGameController>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The board starts with physics paused until StartGame runs.
        StopGame();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && GameStarted)
            SettingsPanel.SetActive(true);
    }

    /// <summary>
    /// Starts game
    /// </summary>
    public void StartGame()
    {
        // Order matters here. Scores are set first, then ranked. The first spawn comes last
        // because, with nobody able to spawn (for example an empty list), it opens the high-score
        // window at once, and that window reads the positions.
        CreatePlayerInstances();

        RefreshHighScorePlayers();

        SpawnNextPlayerOrGameOver();

        GameStarted = true;

        // Physics2D.autoSimulation is global, so this also resumes every other 2D body in the
        // scene.
        Physics2D.autoSimulation = true;

        gameController.OnGameStart();
    }

    /// <summary>
    /// Stops games
    /// </summary>
    public void StopGame()
    {
        GameStarted = false;

        Physics2D.autoSimulation = false;
    }

    /// <summary>
    /// Refreshes players positions in a highscore list
    /// </summary>
    public void RefreshHighScorePlayers()
    {
        
        // Sorted by descending score, and OrderBy is stable, so ties keep join order. Example:
        // scores A=5, B=9, C=5 give B 1, A 2, C 3. Row i is placed PlayerSpacing*i above
        // HighScoreSpawnPoint, so with spacing 1.5 third place sits 3 units up.
        var playersByScore = CurrentPlayers.OrderBy(x => -x.PropertiesInstance.Score);

        for (int i = 0; i < playersByScore.Count(); i++)
        {
            var current = playersByScore.ElementAt(i);

            current.PropertiesInstance.Position = i+1;

            Vector3 position = new Vector3(HighScoreSpawnPoint.transform.position.x, HighScoreSpawnPoint.transform.position.y + (i * PlayerSpacing), HighScoreSpawnPoint.transform.position.z);

            // A player without a high-score object still gets a Position but is not moved.
            if (current.CreatedHighScoreObject != null)
                current.CreatedHighScoreObject.Object.gameObject.transform.position = position;
        }
    }

    /// <summary>
    /// Creates players instances
    /// </summary>
    public void CreatePlayerInstances()
    {
        foreach(var current in CurrentPlayers)
        {
            current.CreateInstance(PhysicsSpawnPoint.transform.position, HighScoreSpawnPoint.transform.position);
            // Every call resets each score to StartingPoints.
            current.PropertiesInstance.Score = StartingPoints;
        }
    }

    /// <summary>
    /// Spawns first player or shows highscores
    /// </summary>
    public void SpawnNextPlayerOrGameOver()
    {
        // Turns follow join order: the first player who has not spawned and is not out takes the
        // turn. When none is left, CurrentPlayer becomes null and the game-over window opens.
        foreach(var current in CurrentPlayers)
        {
            if(!current.PropertiesInstance.Spawned && !current.PropertiesInstance.GameOver)
            {
                current.Spawn();
                CurrentPlayer = current;
                return;
            }
        }

        CurrentPlayer = null;

        ShowAndFillHighScoresWindow();
    }



    /// <summary>
    /// Fills highscores with players
    /// </summary>
    public void ShowAndFillHighScoresWindow()
    {
        GamePlayer first = null;

        GameOverPanel.SetActive(true);

        var playersByScore = CurrentPlayers.OrderBy(x => -x.PropertiesInstance.Score);

        // Indices 0 to MAX_PLAYERS-1 are all written, so the panel needs at least that many Text
        // children, in child order. Rows past the player count are blanked.
        Text[] highscores = HighScoresPanel.GetComponentsInChildren<Text>();

        for (int i=0; i< MAX_PLAYERS; i++)
        {
            if(i < CurrentPlayers.Count)
            {
                var current = playersByScore.ElementAt(i);

                // first is the top scorer. It stays null when there are no players, and OnGameOver
                // receives it as is.
                if (first == null)
                    first = current;

                highscores[i].text = string.Format(" {0} - \t{1} - \t{2}", current.PropertiesInstance.Position, current.PropertiesInstance.Score, current.PropertiesInstance.Name);
            }
            else
            {
                highscores[i].text = "";
            }
        }

        gameController.OnGameOver(first);
    }

    /// <summary>
    /// Adds player for game
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool AddPlayer(string name)
    {
        // Players can join only in the lobby, up to MAX_PLAYERS. A name already in the list
        // returns false.
        if (!GameStarted)
        {
            if (CurrentPlayers.Count < MAX_PLAYERS)
            {
                GamePlayer player = CurrentPlayers.Find(x => x.PropertiesInstance.Name == name);

                if (player == null)
                {
                    //We cant modify any variables related to GameObject we create at runtime outside of Awake!
                    player = gameObject.AddComponent<GamePlayer>();
                    player.PropertiesInstance.Name = name;
                    // The int overload of Random.Range excludes the upper bound, so any body can
                    // be picked.
                    player.PrefabToCreateFrom = AvailablePlayerBodies[UnityEngine.Random.Range(0, AvailablePlayerBodies.Count())];
                    // The first colour no current player has is used, so AvailableColors needs
                    // at least MAX_PLAYERS entries.
                    player.InitialColor = AvailableColors.Except(CurrentPlayers.Select(x => x.InitialColor)).First();

                    CurrentPlayers.Add(player);

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Removes player from game
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool RemovePlayer(string name)
    {
        if (!GameStarted)
        {
            var player = CurrentPlayers.Find(x => x.PropertiesInstance.Name == name);

            if (player != null)
            {
                CurrentPlayers.Remove(player);
                // Only the GamePlayer component is destroyed; the GameObject it shares with this
                // controller stays.
                Destroy(player);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds action for player
    /// </summary>
    /// <param name="name"></param>
    /// <param name="actionType"></param>
    /// <returns></returns>
    public bool AddAction(string name, Type actionType)
    {
        // Actions are accepted only while playing and only for players who are not out.
        if (GameStarted)
        {
            var player = CurrentPlayers.Find(x => x.PropertiesInstance.Name == name);

            if (player != null && !player.PropertiesInstance.GameOver)
            {
                return player.AddAction(actionType);
            }
            else
            {
                Debug.LogError("actionType - Cannot add command. Player " + name + " not found!");
            }

        }

        return false;
    }

    /// <summary>
    /// Sets player messages
    /// </summary>
    /// <param name="player"></param>
    /// <param name="messages"></param>
    /// <returns></returns>
    public bool AddPlayerMessages(string player, string[] messages)
    {
        if (GameStarted)
        {
            var playerToDisplayOn = CurrentPlayers.Find(x => x.PropertiesInstance.Name == player);

            if(playerToDisplayOn != null)
            {
                // Chat words are rejoined with single spaces.
                string message = string.Join(" ", messages);

                playerToDisplayOn.ShowMessage(message, PlayerMessageShowTime);
                return true;
            }

            return false;
        }

        return false;
    }
}
