/*
 * Drives Twitch mode against a local TCP listener that stands in for the chat server. The game
 * logs in and joins the channel, viewers join and leave by chat command, the start message lists
 * the commands, and a viewer buys an action by typing its name. The listener binds port 0 so a
 * free port is chosen. That port is copied into the IRC wrapper before the next frame lets it
 * connect.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using IRCUtility;
using UnityEngine.UI;
using Xunit;
using static SettingsNames;

public class TwitchTests
{
    [Fact]
    public void ViewersJoinAndLeaveTheStartIsAnnouncedAndTheCurrentPlayerBuysAnAction()
    {
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        try
        {
            // These settings are set before the scene loads, and the login lines checked below
            // echo them back.
            SettingsController.SetValue(SettingName.Twitch_Channel, "board");
            SettingsController.SetValue(SettingName.Twitch_OAuthID, "oauth:test");
            SettingsController.SetValue(SettingName.Gameplay_CommandPrefix, "!");
            Game.Load("MainScene");
            Game.Do("click Twitch");
            var irc = BaseGameController.Instance.GetComponent<IRCUnityWrapper>();
            irc.Port = ((IPEndPoint)server.LocalEndpoint).Port;
            Game.Frames(1);

            using (var client = server.AcceptTcpClient())
            {
                // With a five-second read timeout, a missing line fails the test instead of
                // hanging it.
                client.ReceiveTimeout = 5000;
                var fromGame = new StreamReader(client.GetStream());
                // IRC lines end in CRLF, and AutoFlush sends each line at once.
                var toGame = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
                Assert.Equal(new[] { "PASS oauth:test", "NICK board", "USER board 0 * :board", "JOIN #board" }, Enumerable.Range(0, 4).Select(i => fromGame.ReadLine()));

                var players = BaseGameController.Instance.CurrentPlayers;
                toGame.WriteLine(":alice!alice@chat PRIVMSG #board :!join");
                toGame.WriteLine(":bob!bob@chat PRIVMSG #board :!join");
                // Waits up to two seconds of game time for the game to read and apply the chat
                // lines.
                Game.Until(() => players.Count == 2, 2);
                toGame.WriteLine(":bob!bob@chat PRIVMSG #board :!leave");
                Game.Until(() => players.Count == 1, 2);

                // A viewer may speak in the frame the game starts, before the pieces' first Update.
                Program.Run("click StartGame");
                BaseGameController.Instance.AddPlayerMessages("alice", new[] { "hello", "there" });
                Game.Frames(1);
                var message = players[0].CreatedHighScoreObject.Locator.PlayerMessage;
                Assert.True(message.gameObject.activeSelf);
                Assert.Equal("hello there", message.GetComponent<Text>().text);
                Assert.Equal("PRIVMSG #board :Game started, the following commands are available for you:", fromGame.ReadLine());
                // The configured prefix "!" stands before each listed command.
                Assert.Equal("PRIVMSG #board :!float, !leap, !spin, !double", fromGame.ReadLine());

                Game.Do("hit ArenaEntry alice");
                toGame.WriteLine(":alice!alice@chat PRIVMSG #board :!spin");
                Game.Until(() => players[0].PropertiesInstance.Actions.Count == 1, 2);
                // Spin costs 25: 100 - 25 = 75.
                Assert.Equal(75, players[0].PropertiesInstance.Score);
            }

            // Each command's description stands on its title's row.
            var rows = irc.TwitchCommandsPanel.GetComponentsInChildren<Text>().Where(t => t.name.StartsWith("Command")).ToArray();
            // Twelve texts make six pairs, each title followed by its description.
            Assert.Equal(12, rows.Length);
            for (int i = 0; i < rows.Length; i += 2)
                Assert.Equal(rows[i].transform.position.y, rows[i + 1].transform.position.y);
        }
        finally
        {
            // Stopping in finally frees the port even when an assertion fails.
            server.Stop();
        }
    }
}
