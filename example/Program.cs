// Does the engine's part for the game: loads MainScene, runs 50 frames to a second and takes typed
// commands from standard input, one a line, each followed by at least one frame.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const int FramesPerSecond = 50;

    public static void Main()
    {
        // Set before any scene loads, because setting it drops the cached preferences so that the
        // next read loads this file. DoNotVerify returns the path even when the folder is missing,
        // and PlayerPrefs.Save creates that folder.
        EngineHost.PlayerPrefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "ChristmasBoard", "prefs.json");
        Scenes.Register();
        // LoadScene only records the request. The Frame call below builds MainScene at the end of
        // the frame, with Awake and OnEnable run, before any command is read; Start runs in the
        // next frame.
        SceneManager.LoadScene("MainScene");
        EngineHost.Frame();

        // Console.ReadLine blocks, so lines are read on a background thread and queued, and the
        // frame loop keeps its pace while it polls. CompleteAdding at the end of input lets the
        // loop stop once the queue is empty.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        long frames = 0;
        // Frames still to run before the next command is taken, set from what Run returns.
        int waiting = 0;
        while (!EngineHost.QuitRequested)
        {
            string command;
            // At most one command is taken per pass, and every pass runs a frame, so each command
            // gets at least one frame. The loop ends at the end of input only after pending waits
            // and queued lines are used up, or when a script asks to quit.
            if (waiting > 0)
                waiting--;
            else if (lines.TryTake(out command))
                waiting = Run(command);
            else if (lines.IsCompleted)
                break;
            EngineHost.Frame();
            // Frame n should end n*20 ms after the start: after frame 3 the target is 60 ms, so at
            // 45 ms elapsed the loop sleeps 15 ms. When the loop is behind, ahead is zero or less
            // and frames run back to back until the clock is caught up.
            long ahead = ++frames * 1000 / FramesPerSecond - clock.ElapsedMilliseconds;
            if (ahead > 0)
                Thread.Sleep((int)ahead);
        }
    }

    /// <summary>Runs one typed command; returns how many more frames it waits.</summary>
    public static int Run(string command)
    {
        // The line splits into at most three words: the command, a name and the rest kept whole,
        // so "type ChatField hello there" gives the rest "hello there". A blank line gives no
        // words and costs one frame.
        string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return 0;
        string name = words.Length > 1 ? words[1] : "", rest = words.Length > 2 ? words[2] : "";
        // Looked up before the command is known; show, wait and key ignore the result.
        var target = Find(name);
        switch (words[0])
        {
            case "show":
                Show();
                return 0;
            case "wait":
                // The loop always runs one frame after a command, so wait returns one less than
                // the frame count: "wait 0.5" gives 25 frames and returns 24. Zero or negative
                // seconds return 0.
                return Math.Max(0, (int)(float.Parse(name, CultureInfo.InvariantCulture) * FramesPerSecond) - 1);
            case "key":
                if (!EngineHost.Press(name))
                    Console.WriteLine("No key or button named " + name);
                return 0;
        }
        // Every command below needs an existing object, so a mistyped command shows the help line
        // only when its second word names an object; otherwise it is reported as an unknown
        // object.
        if (target == null)
        {
            Console.WriteLine("No object named " + name);
            return 0;
        }
        switch (words[0])
        {
            case "click":
                var button = target.GetComponent<Button>();
                // The listeners are invoked directly, as a click through the event system would
                // invoke them, but only for an enabled Button on an object that is active in the
                // hierarchy.
                if (button != null && button.enabled && target.activeInHierarchy)
                {
                    // As Unity's event system does, a handler's exception is logged and the game goes on.
                    try { button.onClick.Invoke(); }
                    catch (Exception e) { UnityEngine.Debug.LogError(e); }
                }
                else
                    Console.WriteLine(name + " is not an active, enabled button: nothing happens");
                break;
            case "slide":
                target.GetComponent<Slider>().value = float.Parse(rest, CultureInfo.InvariantCulture);
                break;
            case "type":
                target.GetComponent<InputField>().text = rest;
                break;
            case "hit":
                // The rest is tried first as a player's name, which gives that player's torso, and
                // then as an object name. With no controller, only the object name is tried.
                var player = BaseGameController.Instance == null ? null : BaseGameController.Instance.CurrentPlayers.Find(p => p.PropertiesInstance.Name == rest);
                var who = player != null ? player.CreatedPhysicalObject.Locator.Torso : Find(rest);
                // The trigger object receives OnTriggerEnter2D with this collider, as if physics
                // had reported contact, so checks such as TeleportPoint's tag comparison run
                // against the collider's object.
                var collider = who == null ? null : who.GetComponent<Collider2D>();
                if (collider == null)
                    Console.WriteLine("No player or collider named " + rest);
                else
                    target.SendMessage("OnTriggerEnter2D", collider);
                break;
            case "send":
                target.SendMessage(rest);
                break;
            default:
                Console.WriteLine("Commands: click NAME, slide NAME VALUE, type NAME TEXT, key NAME, hit TRIGGER WHO, send NAME METHOD, wait SECONDS, show");
                break;
        }
        return 0;
    }

    // An active object of that name first, else an inactive one.
    private static GameObject Find(string name)
    {
        // Roots lists only active roots, so the first pass finds an object that is active in the
        // hierarchy. EngineHost.Find then searches every scene root, active or not. For example,
        // GameOverPanel starts hidden, so "click Restart" finds it in the second pass and reports
        // that it is not active.
        return EngineHost.Roots.SelectMany(r => r.Hierarchy()).FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? EngineHost.Find(name);
    }

    /// <summary>Prints the screen: scene, texts and controls, selection, players, and what played.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var go in EngineHost.Roots.SelectMany(r => r.Hierarchy()).Where(g => g.activeInHierarchy))
        {
            string at = "  " + go.name + " " + go.transform.position + " ";
            var text = go.GetComponent<Text>();
            var button = go.GetComponent<Button>();
            // A button is a Text label with a Button added, so it prints as its caption, marked
            // when its Button is disabled.
            if (text != null && text.enabled)
                Console.WriteLine(at + "\"" + text.text + "\"" + (button != null && !button.enabled ? " (disabled)" : ""));
            if (go.GetComponent<Slider>() != null)
                Console.WriteLine(at + "slider " + go.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture));
            if (go.GetComponent<InputField>() != null)
                Console.WriteLine(at + "field \"" + go.GetComponent<InputField>().text + "\"");
            if (go.GetComponent<Toggle>() != null)
                Console.WriteLine(at + "toggle " + (go.GetComponent<Toggle>().isOn ? "on" : "off"));
        }
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
            Console.WriteLine("selected " + EventSystem.current.currentSelectedGameObject.name);
        if (BaseGameController.Instance != null)
            foreach (var player in BaseGameController.Instance.CurrentPlayers)
            {
                var p = player.PropertiesInstance;
                string line = string.Format("player {0}: score {1}, #{2}", p.Name, p.Score, p.Position);
                // Position and physics are printed only once a body has been created for the
                // player.
                if (player.CreatedPhysicalObject != null)
                {
                    var torso = player.CreatedPhysicalObject.Locator.TorsoRigidBody;
                    line += string.Format(" at {0}, velocity {1}, gravity {2}{3}", torso.transform.position, torso.velocity, torso.gravityScale, torso.GetComponent<ConstantForce2D>() != null ? ", constant force" : "");
                }
                line += (p.Spawned ? ", spawned" : "") + (p.Started ? ", started" : "") + (p.GameOver ? ", game over" : "") + (p.Killed ? ", killed" : "");
                foreach (var action in p.Actions)
                    line += string.Format(", {0} {1:0.0}s left", action.ActionName, action.RemainingTime);
                Console.WriteLine(line);
            }
        foreach (var played in EngineHost.Played)
            Console.WriteLine("played " + played);
        // Cleared after printing, so each show lists only what played since the previous one.
        EngineHost.Played.Clear();
    }
}
