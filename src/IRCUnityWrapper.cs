/*
 * Connects to a chat server over TCP, using the channel, token and command prefix from the
 * settings, then logs in and joins the channel. A background thread parses each line the server
 * sends: it answers PINGs, logs refused logins and queues each chat message as a sender and its
 * text. Update, on the main thread, drains that queue and turns each message into a join, a leave,
 * an action or a plain message on BaseGameController.Instance. DoStart must run before anything is
 * sent, and Send does nothing until a connection exists. DoDisable sets closing before it closes
 * the socket, so the reader's resulting error is not logged.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace IRCUtility
{
    /// <summary>
    /// Joins the channel's chat, reads the viewers' lines on a background thread and hands them to
    /// the game on the main thread.
    /// </summary>
    public class IRCUnityWrapper : MonoBehaviour
    {
        //the chat server
        public string Server = "irc.chat.twitch.tv";
        public int Port = 6667;

        public GameObject TwitchCommandsPanel;

        /// <summary>
        /// Read from the settings in DoStart and put before each command in Update, so a prefix of
        /// "!" makes the join command "!join".
        /// </summary>
        public string command_prefix;

        private string channel;
        private TcpClient client;
        private StreamWriter writer;
        /// <summary>
        /// Set on the main thread and read by the reading thread after the socket closes.
        /// </summary>
        private bool closing;

        //sender and text of each chat line, filled by the reading thread
        private ConcurrentQueue<string[]> messages = new ConcurrentQueue<string[]>();

        public void DoStart()
        {
            channel = SettingsController.GetValue<string>(SettingsNames.SettingName.Twitch_Channel);
            command_prefix = SettingsController.GetValue<string>(SettingsNames.SettingName.Gameplay_CommandPrefix);

            try
            {
                client = new TcpClient(Server, Port);
                // IRC lines end in CR LF, and AutoFlush sends each line as soon as it is written.
                writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
            }
            catch (SocketException e)
            {
                Debug.LogError("Cannot connect to the chat server " + Server + ":" + Port + ": " + e.Message);
                // No writer is set on this path, so later Send calls do nothing.
                return;
            }

            // IRC expects PASS before NICK and USER, and JOIN only after the login.
            Send("PASS " + SettingsController.GetValue<string>(SettingsNames.SettingName.Twitch_OAuthID));
            Send("NICK " + channel);
            Send("USER " + channel + " 0 * :" + channel);
            Send("JOIN #" + channel);

            StreamReader reader = new StreamReader(client.GetStream());
            new Thread(() => Read(reader)) { IsBackground = true }.Start();
        }

        private void Read(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Example: ":viewer!viewer@host PRIVMSG #channel :!join"
                    string[] parts = line.Split(new[] { ' ' }, 4);

                    // PING lines have no prefix, so the command is the first part and its argument
                    // the second.
                    if (parts[0] == "PING")
                    {
                        Send("PONG " + parts[1]);
                    }
                    else if (parts[0] == "ERROR" || parts[1] == "464" || line.Contains("authentication failed"))
                    {
                        Debug.LogError("The chat server refused the login: " + line);
                    }
                    else if (parts.Length == 4 && parts[1] == "PRIVMSG")
                    {
                        // ":viewer!viewer@host" becomes "viewer", and ":!join" becomes "!join".
                        messages.Enqueue(new[] { parts[0].Substring(1).Split('!')[0], parts[3].TrimStart(':') });
                    }
                }

                if (!closing)
                    Debug.LogError("The chat server closed the connection");
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                if (!closing)
                    Debug.LogError("Lost the connection to the chat server: " + e.Message);
            }
        }

        void Update()
        {
            string[] message;
            while (messages.TryDequeue(out message))
            {
                string sender = message[0];
                string[] words = message[1].Split(' ');

                // Only the first word is compared, so "!join please" still joins.
                if (words[0] == command_prefix + "join")
                {
                    BaseGameController.Instance.AddPlayer(sender);
                }
                else if (words[0] == command_prefix + "leave")
                {
                    BaseGameController.Instance.RemovePlayer(sender);
                }
                else
                {
                    // A word that matches no action, or any other text, goes to the sender as
                    // player messages.
                    ActionBase action = BaseGameController.Instance.Actions.FirstOrDefault(x => words[0] == command_prefix + x.ActionTwitchCommand);

                    if (action != null)
                        BaseGameController.Instance.AddAction(sender, action.GetType());
                    else
                        BaseGameController.Instance.AddPlayerMessages(sender, words);
                }
            }
        }

        public void SendChatMessage(string message)
        {
            Send("PRIVMSG #" + channel + " :" + message);
        }

        private void Send(string line)
        {
            if (writer == null)
                return;

            try
            {
                // Both threads write here, the reader with PONG and the main thread with chat
                // messages, so each line is written whole under the lock.
                lock (writer)
                {
                    writer.WriteLine(line);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Debug.LogError("Lost the connection to the chat server: " + e.Message);
            }
        }

        public void DoDisable()
        {
            // Set before Close, so the reader's end of stream or exception is not logged as a lost
            // connection.
            closing = true;

            if (client != null)
                client.Close();
        }
    }
}
