// Builds the game's four scenes in code, as the Unity scenes would hold them; art is a blank placeholder.
using System;
using System.Collections.Generic;
using IRCUtility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SettingsNames;

/// <summary>
/// Each builder runs while EngineHost holds back the scripts' messages, so every field set below is
/// in place before any Awake, as in a scene loaded from disk. Awake and OnEnable are then run over
/// each root.
/// </summary>
public static class Scenes
{
    /// <summary>Registers the scenes in build order and the Input Manager's buttons and axes.</summary>
    public static void Register()
    {
        // The order of registration is the build index: MainScene 0, ChristmasBoardScene 1,
        // GraphicsTestScene 2 and PhysicsTestScene 3, which is what LoadScene(int) uses.
        EngineHost.RegisterScene("MainScene", MainScene);
        EngineHost.RegisterScene("ChristmasBoardScene", ChristmasBoardScene);
        EngineHost.RegisterScene("GraphicsTestScene", GraphicsTestScene);
        EngineHost.RegisterScene("PhysicsTestScene", PhysicsTestScene);
        // Help is the button that the help panel names in its InputButton. Vertical's first key is
        // the positive one, so Up gives 1 and Down gives -1, and the "key Vertical" command
        // presses Up.
        EngineHost.MapButton("Help", KeyCode.H);
        EngineHost.MapAxis("Vertical", KeyCode.UpArrow, KeyCode.DownArrow);
    }

    private static void MainScene()
    {
        MainCamera();
        // The title panel is a UI root. Its heading is at y 5, and its buttons sit one unit apart
        // from y 3 down to -2.
        var title = Obj("Title", null, 0, 0, true);
        var menu = title.AddComponent<TitleMenu>();
        Label("GameTitle", title, "Christmas Board", 0, 5);
        var single = Btn("SinglePlayer", title, "Single player", menu.LoadSinglePlayerScene, 0, 3);
        var twitch = Btn("Twitch", title, "Twitch", menu.LoadTwitchScene, 0, 2);
        var checker = twitch.gameObject.AddComponent<TwitchGameChecker>();
        checker.ButtonToEnable = twitch;
        // TwitchGameChecker gets the Twitch button and the hint label beside it at x 5.
        checker.TextToHide = Label("TwitchHint", title, "Set the Twitch channel and OAuth id in the settings", 5, 2);
        Btn("GraphicsTest", title, "Graphics test", menu.LoadTestGraphicsScene, 0, 1);
        Btn("PhysicsTest", title, "Physics test", menu.LoadTestPhysicsScene, 0, 0);
        // The settings panel is a separate root. Its Close button hides it and runs this callback
        // to show the title again, while the Settings button hides the title, so only one of the
        // two is shown at a time.
        var settings = SettingsPanel(() => title.SetActive(true));
        Btn("Settings", title, "Settings", () => { title.SetActive(false); settings.SetActive(true); }, 0, -1);
        Btn("Quit", title, "Quit", menu.Quit, 0, -2);
        Popup();
        var events = Add<EventSystem>("EventSystem");
        var select = events.gameObject.AddComponent<UISelectOnInput>();
        select.EventSystem = events;
        // UISelectOnInput starts from the Single player button.
        select.SelectedObject = single.gameObject;
    }

    private static void ChristmasBoardScene()
    {
        MainCamera();
        Add<EventSystem>("EventSystem");
        var highScoreSpawnPoint = Add<BindToScreenEdge>("HighScoreSpawnPoint");
        highScoreSpawnPoint.OffsetX = 1;
        highScoreSpawnPoint.OffsetY = -1;
        FontRenderer();

        var game = Obj("GameController");
        var controller = game.AddComponent<BaseGameController>();
        controller.LoadFromSettings = true;
        controller.StartingPoints = 100;
        controller.PlayerSpacing = -1.5f;
        controller.PlayerMessageShowTime = 5;
        controller.AvailableColors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 0), new Color(1, 0, 1), new Color(0, 1, 1), new Color(1, 0.5f, 0), new Color(0.5f, 0, 1) };
        // A new Ragdoll prefab is made on each load of this scene. Prefabs are taken off the root
        // list, so scene loads never destroy them.
        controller.AvailablePlayerBodies = new[] { Ragdoll() };
        // The spawn point at y 8 is above ArenaEntry at y 6. That trigger sends Player-tagged
        // colliders to ArenaStart, at y 4 in the arena, and the game-over area lies below it at y
        // -6.
        controller.PhysicsSpawnPoint = Obj("PhysicsSpawnPoint", null, 0, 8);
        controller.HighScoreSpawnPoint = highScoreSpawnPoint.gameObject;
        var arena = Obj("Arena", null, 0, 0);
        var entry = Add<TeleportPoint>("ArenaEntry", null, 0, 6);
        entry.TagCollider = "Player";
        entry.Destination = Obj("ArenaStart", arena, 0, 4);
        controller.GameOverArea = Add<GameOverPoint>("GameOverArea", arena, 0, -6).gameObject;
        controller.GameOverArea.GetComponent<GameOverPoint>().TagCollider = "Player";
        controller.Actions = Actions();
        var irc = game.AddComponent<IRCUnityWrapper>();
        // Replaces the field's default server with one on this machine.
        irc.Server = "127.0.0.1";

        for (int i = 1; i <= 2; i++)
        {
            // Two pickups at x = i*6-9, which gives -3 and 3, at y 2. Each is worth 10 points and
            // has its own points object and sound.
            var pickup = Add<PointsPickup>("Pickup" + i, arena, i * 6 - 9, 2);
            pickup.TagCollider = "Player";
            pickup.Points = 10;
            pickup.PointsObject = Obj("Points" + i, pickup.gameObject);
            pickup.AudioSource = Add<AudioSource>("PickupSound" + i, pickup.gameObject);
        }
        HazardDoor(arena);
        Add<HazardColliderTest>("JointHazard", arena, -5, -2).TagCollider = "Player";

        var ui = Obj("Canvas", null, 0, 0, true);
        // The game scene's settings panel closes without a follow-up, because its callback is
        // empty.
        controller.SettingsPanel = SettingsPanel(() => { });
        var gameOver = Obj("GameOverPanel", ui, 0, 0, true);
        var gameOverMenu = gameOver.AddComponent<SettingsMenu>();
        controller.GameOverPanel = gameOver;
        controller.HighScoresPanel = Obj("HighScoresPanel", gameOver, 0, 4, true);
        // One row per possible player, at y -1 down to -MAX_PLAYERS below the panel, which sits at
        // y 4.
        for (int i = 1; i <= BaseGameController.MAX_PLAYERS; i++)
            Label("Row" + i, controller.HighScoresPanel, "", 0, -i);
        Btn("Restart", gameOver, "Restart", gameOverMenu.ReloadCurrentScene, -2, -6);
        Btn("Title", gameOver, "Title", gameOverMenu.RevertToTitle, 2, -6);
        // Built with its rows and buttons, then hidden, so Restart and Title can only be clicked
        // after the panel is shown.
        gameOver.SetActive(false);

        irc.TwitchCommandsPanel = Obj("TwitchCommandsPanel", ui, 6, 4, true);
        var populate = irc.TwitchCommandsPanel.AddComponent<PopulateActions>();
        // The command title and description are prefabs, so their scripts don't run. Each
        // description sits 3 units to the right of its title.
        populate.TitlePanelPrefab = EngineHost.Prefab("CommandTitle", typeof(RectTransform)).AddComponent<Text>();
        populate.DescriptionPanelPrefab = EngineHost.Prefab("CommandDescription", typeof(RectTransform)).AddComponent<Text>();
        populate.DescriptionPanelPrefab.transform.localPosition = new Vector3(3, 0);
        // The Start button lives inside the commands panel, which is hidden next, so it can only
        // be clicked once that panel is shown.
        Btn("StartGame", irc.TwitchCommandsPanel, "Start", controller.StartGame, 0, 1);
        irc.TwitchCommandsPanel.SetActive(false);

        var help = Obj("HelpPanel", ui, -6, -4, true);
        var helpLocator = help.AddComponent<PanelHelpLocator>();
        Label("HelpText", help, "Press this key to hide the help:");
        helpLocator.Text = Label("HelpKey", help, "", 4, 0);
        // KeyName names the Help button mapped in Register; "H" is only the text shown to the
        // player.
        helpLocator.Button = new InputButton { KeyName = "Help", ButtonNamesCombined = "H" };
        help.AddComponent<PanelHelpController>().Locator = helpLocator;
        help.AddComponent<HideOnKeyPress>().Button = helpLocator.Button;
        // The main and game scenes each build their own popup, because loading a scene destroys
        // the previous scene's objects.
        Popup();
    }

    private static void GraphicsTestScene()
    {
        MainCamera();
        FontRenderer();
        Emitter(null);
    }

    private static void PhysicsTestScene()
    {
        MainCamera();
        // A copy of the ragdoll at (0,4), above a joint hazard at the origin and a game-over area
        // at y -6.
        UnityEngine.Object.Instantiate(Ragdoll(), new Vector3(0, 4), Quaternion.identity);
        Add<HazardColliderTest>("JointHazard", null, 0, 0).TagCollider = "Player";
        Add<GameOverPoint>("GameOverArea", null, 0, -6).TagCollider = "Player";
    }

    private static ActionBase[] Actions()
    {
        // Each template takes a chat command, a display name, a description, a duration and a cost
        // in points. Float has duration 10 and costs 20.
        var floating = Template<ActionFloat>("float", "Float", "floats without gravity", 10, 20);
        var leap = Template<ActionLeap>("leap", "Leap", "leaps every other second", 10, 30);
        leap.MinForceValue = 5;
        leap.MaxForceValue = 30;
        leap.LeapEveryOtherSecond = 2;
        var spin = Template<ActionSpin>("spin", "Spin", "spins the torso", 8, 25);
        spin.Torque = 50;
        spin.Vector = new Vector2(0, 1);
        // IRCUnityWrapper searches this array in order for the first command that matches; the
        // four commands differ, so at most one matches.
        return new ActionBase[] { floating, leap, spin, Template<ActionDoublePoints>("double", "Double points", "doubles the points picked up", 15, 40) };
    }

    private static T Template<T>(string command, string name, string description, int duration, int cost) where T : ActionBase
    {
        // Templates are prefabs, so their scripts never get Awake or Update. Chat commands are
        // matched against them, and only their type is passed on to AddAction.
        var action = EngineHost.Prefab(name).AddComponent<T>();
        action.ActionTwitchCommand = command;
        action.ActionName = name;
        action.ActionDescription = description;
        action.Duration = duration;
        action.PointsCost = cost;
        return action;
    }

    private static GameObject Ragdoll()
    {
        var ragdoll = EngineHost.Prefab("Ragdoll");
        var locator = ragdoll.AddComponent<GamePlayerLocator>();
        locator.BackgroundSprite = Add<SpriteRenderer>("Background", ragdoll);
        locator.Body = Obj("Body", ragdoll);
        locator.Torso = Obj("Torso", locator.Body);
        // The torso carries the Player tag that every trigger in these scenes checks, along with
        // the rigidbody and box collider those triggers see.
        locator.Torso.tag = "Player";
        locator.TorsoRigidBody = locator.Torso.AddComponent<Rigidbody2D>();
        locator.Torso.AddComponent<BoxCollider2D>();
        // Each of the four limbs gets a rigidbody under Body, and the torso gets one HingeJoint2D
        // per limb, four in all.
        foreach (var part in new[] { "Head", "LeftArm", "RightArm", "Legs" })
        {
            Add<Rigidbody2D>(part, locator.Body);
            locator.Torso.AddComponent<HingeJoint2D>();
        }
        var canvas = Add<Canvas>("NameCanvas", ragdoll, 0, 1);
        locator.Torso.AddComponent<UpdatePlayerNamePosition>().Canvas = canvas;
        locator.TextName = Label("Name", canvas.gameObject, "");
        locator.TextPosition = Label("Position", canvas.gameObject, "", -1, 0);
        locator.TextScore = Label("Score", canvas.gameObject, "", 1, 0);
        locator.TextAction = Label("Action", canvas.gameObject, "", 0, -0.5f);
        locator.RemainingPanel = Obj("RemainingPanel", canvas.gameObject, 0, -0.8f, true);
        // The cast holds because ui: true gave the panel a RectTransform. The panel is then sized
        // 100 by 10.
        locator.RemainingPanelTransform = (RectTransform)locator.RemainingPanel.transform;
        locator.RemainingPanelTransform.sizeDelta = new Vector2(100, 10);
        locator.PlayerMessage = Label("Message", canvas.gameObject, "", 0, 1).gameObject.AddComponent<GamePlayerMessage>();
        // Each ragdoll carries its own font emitter at local (0,2).
        locator.ParticlesFromFontEmitter = Emitter(ragdoll);
        locator.Particles = new[] { Add<ParticleSystem>("BlowUpParticles", ragdoll) };
        locator.HurtAudioSources = new[] { Add<AudioSource>("HurtSound1", ragdoll), Add<AudioSource>("HurtSound2", ragdoll) };
        locator.DeathAudioSource = Add<AudioSource>("DeathSound", ragdoll);
        return ragdoll;
    }

    private static void HazardDoor(GameObject arena)
    {
        // The door sits at (5,-2) in the arena. Its controller gets a harmless range of 4 to 6, a
        // deadly range of 3 to 4 and a keep-player value of 2, and a trigger child checks the
        // Player tag.
        var door = Add<HazardDoorLocator>("HazardDoor", arena, 5, -2);
        door.FrontDoor = Obj("FrontDoor", door.gameObject);
        door.BackDoor = Obj("BackDoor", door.gameObject);
        door.BackDoor.AddComponent<BoxCollider2D>();
        door.DoorOpenAudioSource = Add<AudioSource>("DoorOpenSound", door.gameObject);
        door.DoorCloseAudioSource = Add<AudioSource>("DoorCloseSound", door.gameObject);
        door.ParticleSystem = Add<ParticleSystem>("DoorParticles", door.gameObject);
        door.Animator = door.gameObject.AddComponent<Animator>();
        var controller = door.gameObject.AddComponent<HazardDoorController>();
        controller.SecondsHarmlessMin = 4;
        controller.SecondsHarmlessMax = 6;
        controller.SecondsDeadlyMin = 3;
        controller.SecondsDeadlyMax = 4;
        controller.SecondsToKeepPlayer = 2;
        Add<HazardDoorColliderLogic>("DoorTrigger", door.gameObject).TagCollider = "Player";
    }

    // The font renderer: an inactive camera drawing a canvas's text into a render texture.
    private static void FontRenderer()
    {
        // 256 by 64 pixels with no depth buffer. The font camera draws into it rather than to the
        // screen.
        var texture = new RenderTexture(256, 64, 0);
        // The camera and the font canvas both sit at x 100, away from the arena, which spans
        // roughly x -9 to 5 here.
        var camera = Add<Camera>("FontCamera", null, 100, 0);
        camera.targetTexture = texture;
        var locator = Add<ParticlesFromFontRendererLocator>("FontRenderer");
        locator.Camera = camera.gameObject.AddComponent<ParticlesFromFontRendererCamera>();
        camera.gameObject.SetActive(false);
        var canvas = Add<Canvas>("FontCanvas", null, 100, 0);
        canvas.worldCamera = camera;
        locator.Text = Label("FontText", canvas.gameObject, "");
        locator.Text.fontSize = 48;
        locator.Texture = texture;
        locator.gameObject.AddComponent<ParticlesFromFontRendererController>().Locator = locator;
    }

    private static ParticlesFromFontEmitterController Emitter(GameObject parent)
    {
        // The emitter is placed at (0,2) relative to its parent, which is world (0,2) in the
        // graphics test. It sends at most 300 particles per batch at scale 4, and particles from
        // the reference system live 1.5.
        var emitter = Add<ParticlesFromFontEmitterController>("FontEmitter", parent, 0, 2);
        emitter.Locator = emitter.gameObject.AddComponent<ParticlesFromFontEmitterLocator>();
        emitter.MaxParticleCountPerBatch = 300;
        emitter.Scale = 4;
        emitter.ParticleSystems = new List<ParticleSystem>();
        emitter.ReferenceParticleSystem = EngineHost.Prefab("FontParticles").AddComponent<ParticleSystem>();
        emitter.ReferenceParticleSystem.main.startLifetime = 1.5f;
        return emitter;
    }

    private static GameObject SettingsPanel(UnityAction onClose)
    {
        var panel = Obj("SettingsPanel", null, 0, 0, true);
        panel.AddComponent<BringToFront>();
        var menu = panel.AddComponent<SettingsMenu>();
        // y counts down one row per control: sliders at 5 and 4, text fields at 3, 2 and 1, the
        // toggle at 0 and the token link at -1. The buttons share row -2, from x -4 to 6.
        float y = 5;
        foreach (var name in new[] { SettingName.MusicVolume, SettingName.SoundVolume })
        {
            var slider = Add<Slider>(name.ToString(), panel, 0, y--);
            var loader = slider.gameObject.AddComponent<SettingsLoader>();
            loader.setting = name;
            // Each control reports its changes to its own SettingsLoader, which is told which
            // setting it edits.
            slider.onValueChanged.AddListener(loader.OnSettingChanged);
        }
        foreach (var name in new[] { SettingName.Twitch_Channel, SettingName.Twitch_OAuthID, SettingName.Gameplay_CommandPrefix })
        {
            var field = Add<InputField>(name.ToString(), panel, 0, y--);
            var loader = field.gameObject.AddComponent<SettingsLoader>();
            loader.setting = name;
            field.onValueChanged.AddListener(loader.OnSettingChanged);
        }
        Add<Toggle>("HasNoOAuthID", panel, 0, y--).gameObject.AddComponent<CheckIfHasNoOathID>();
        // The button is created without a click handler. The listener is attached on the next
        // line, once the OpenURL component exists for it to call.
        var link = Btn("TokenLink", panel, "Get an OAuth token", null, 0, y--).gameObject.AddComponent<OpenURL>();
        link.GetComponent<Button>().onClick.AddListener(() => link.Open("https://twitchapps.com/tmi/"));
        Btn("Save", panel, "Save", menu.SaveSettings, -4, y);
        Btn("Revert", panel, "Revert", menu.RevertChanges, -2, y);
        Btn("Reload", panel, "Restart", menu.ReloadCurrentScene, 0, y);
        Btn("BackToTitle", panel, "Back to title", menu.RevertToTitle, 2, y);
        Btn("QuitGame", panel, "Quit", menu.QuitGame, 4, y);
        // Close hides the panel and then runs onClose, which reopens the title in the main menu
        // and does nothing in the game scene.
        Btn("Close", panel, "Close", () => { panel.SetActive(false); onClose(); }, 6, y);
        panel.SetActive(false);
        return panel;
    }

    private static void Popup()
    {
        var modal = Obj("Modal", null, 0, 0, true);
        modal.AddComponent<BringToFront>();
        var dialog = modal.AddComponent<PopupDialog>();
        dialog.modalPanelObject = modal;
        dialog.Title = Label("DialogTitle", modal, "", 0, 1);
        dialog.Contents = Label("DialogContents", modal, "");
        dialog.YesButton = Btn("Yes", modal, "Yes", null, -1, -1);
        dialog.NoButton = Btn("No", modal, "No", null, 1, -1);
        modal.SetActive(false);
        // The dialog is handed to a PopupDialogLoader on its own root, which stays active while
        // the modal starts hidden.
        Obj("PopupDialogLoader").AddComponent<PopupDialogLoader>().PopupDialog = dialog;
    }

    private static void MainCamera()
    {
        Add<Camera>("Main Camera", null, 0, 0).gameObject.tag = "MainCamera";
    }

    private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component
    {
        // Graphic and Selectable components, such as Text, Slider, InputField and Toggle, get a
        // RectTransform. Cameras, audio sources and scripts get a plain Transform.
        return Obj(name, parent, x, y, typeof(Graphic).IsAssignableFrom(typeof(T)) || typeof(Selectable).IsAssignableFrom(typeof(T))).AddComponent<T>();
    }

    private static Text Label(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        var label = Add<Text>(name, parent, x, y);
        label.text = text;
        return label;
    }

    private static Button Btn(string name, GameObject parent, string caption, UnityAction onClick, float x, float y)
    {
        // A button is a Text label with a Button added, so its caption is the label's text. A null
        // onClick leaves the button without listeners for the caller to attach.
        var button = Label(name, parent, caption, x, y).gameObject.AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }
}
