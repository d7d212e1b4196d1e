/*
 * Plays single-player rounds through typed commands and checks the arena rules. Entering the arena
 * starts the spawned player, and pickups score once, doubled while Double Points runs. Bought
 * actions cost points, refuse a second while one runs, and undo their effects when they end. The
 * game-over area and the open door kill players and pass the turn to the next one, and the last
 * death shows the ranked high-score panel. Every test starts from Game.SinglePlayer and reaches
 * the board through the static BaseGameController.Instance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each test ends before the single-player bots' first random action (15 s).
public class GameplayTests
{
    private static BaseGameController Board { get { return BaseGameController.Instance; } }

    private static GamePlayerProperties EnterArena(string name)
    {
        // Callers keep the returned properties to watch the player's score and state across later
        // commands.
        Game.Do("hit ArenaEntry " + name);
        return Game.Player(name).PropertiesInstance;
    }

    [Fact]
    public void TheArenaEntryStartsTheSpawnedPlayer()
    {
        Game.SinglePlayer();
        Assert.False(Game.Player("Mollie").PropertiesInstance.IsActive);
        Assert.True(EnterArena("Mollie").IsActive);
        Assert.Equal(4, Game.Player("Mollie").CreatedPhysicalObject.Locator.Torso.transform.position.y);
    }

    [Fact]
    public void APickupAddsItsPointsOnceAndTwiceAsManyWhileDoublePointsRuns()
    {
        Game.SinglePlayer();
        // A pickup hit before entering the arena scores nothing: the score is still 100 once
        // Mollie enters.
        Game.Do("hit Pickup1 Mollie");
        var mollie = EnterArena("Mollie");
        Assert.Equal(100, mollie.Score);
        // Two more hits on the same pickup add its 10 only once, and only one pickup sound is
        // played.
        Game.Do("hit Pickup1 Mollie", "hit Pickup1 Mollie");
        Assert.Equal(110, mollie.Score);
        Assert.Equal(new[] { "sound PickupSound1" }, EngineHost.Played.Where(p => p.StartsWith("sound")));

        Assert.True(Board.AddAction("Mollie", typeof(ActionDoublePoints)));
        Game.Do("hit Pickup2 Mollie");
        // Double Points costs 40, and Pickup2's 10 counts twice: 110 - 40 + 20 = 90.
        Assert.Equal(110 - 40 + 2 * 10, mollie.Score);
    }

    [Fact]
    public void ABoughtActionCostsItsPointsRefusesASecondRunsDownAndEnds()
    {
        Game.SinglePlayer();
        foreach (var template in Board.Actions)
            template.Duration = 1;
        var leap = (ActionLeap)Board.Actions.First(a => a is ActionLeap);
        // A fixed force of 30 makes the leap's resulting velocity predictable.
        leap.MinForceValue = leap.MaxForceValue = 30;
        var mollie = EnterArena("Mollie");
        var locator = Game.Player("Mollie").CreatedPhysicalObject.Locator;
        var bodies = Game.Player("Mollie").CreatedPhysicalObject.GetComponentsInChildren<Rigidbody2D>();

        // Hal is not in the arena, so his purchase is refused. Mollie's Spin is refused because
        // her Float is still running.
        Assert.False(Board.AddAction("Hal", typeof(ActionFloat)));
        Assert.True(Board.AddAction("Mollie", typeof(ActionFloat)));
        Assert.False(Board.AddAction("Mollie", typeof(ActionSpin)));
        // Float costs 20: 100 - 20 = 80.
        Assert.Equal(80, mollie.Score);
        Game.Frames(10);
        Assert.All(bodies, b => Assert.Equal(0, b.gravityScale));
        // Ten frames into the one-second action, the remaining-time bar has shrunk into the 70–90
        // width range.
        Assert.InRange(locator.RemainingPanelTransform.sizeDelta.x, 70, 90);
        Game.Do("wait 1");
        Assert.Empty(mollie.Actions);
        Assert.All(bodies, b => Assert.Equal(1, b.gravityScale));

        // A hard kick plays a hurt sound.
        Assert.True(Board.AddAction("Mollie", typeof(ActionLeap)));
        Game.Frames(2);
        // The stub's AddForce treats the body as mass 1, so the leap's 30 becomes the torso's
        // velocity.
        Assert.Equal(30, locator.TorsoRigidBody.velocity.x);
        Assert.Contains(EngineHost.Played, p => p.StartsWith("sound HurtSound"));
        Game.Do("wait 1.1");

        Assert.True(Board.AddAction("Mollie", typeof(ActionSpin)));
        Game.Frames(2);
        Assert.NotNull(locator.Torso.GetComponent<ConstantForce2D>());
        Game.Do("wait 1.1");
        Assert.Null(locator.Torso.GetComponent<ConstantForce2D>());
        // Float 20, Leap 30 and Spin 25 leave 100 - 75 = 25.
        Assert.Equal(100 - 20 - 30 - 25, mollie.Score);
    }

    [Fact]
    public void TheGameOverAreaKillsSpawnsTheNextAndRanksEveryoneAtTheEnd()
    {
        Game.SinglePlayer();
        EnterArena("Mollie");
        Game.Do("hit GameOverArea Mollie");
        Assert.True(Game.Player("Mollie").PropertiesInstance.GameOver);
        // Mollie's death passes the turn to Hal, the next player in join order.
        Assert.Same(Game.Player("Hal"), Board.CurrentPlayer);
        Assert.Contains("sound DeathSound", EngineHost.Played);

        EnterArena("Hal");
        Game.Do("hit Pickup1 Hal");
        // Skips Mollie, who is already dead, then enters and kills every remaining player, Hal
        // included.
        foreach (var player in Board.CurrentPlayers.Skip(1).ToList())
        {
            EnterArena(player.PropertiesInstance.Name);
            Game.Do("hit GameOverArea " + player.PropertiesInstance.Name);
        }
        Assert.Null(Board.CurrentPlayer);
        Assert.True(Board.GameOverPanel.activeSelf);
        var rows = Board.HighScoresPanel.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray();
        // Rows read " rank - \tscore - \tname". Hal's 110 ranks first, and the tied 100s keep join
        // order, with Cecille last.
        Assert.Equal(" 1 - \t110 - \tHal", rows[0]);
        Assert.Equal(" 2 - \t100 - \tMollie", rows[1]);
        Assert.Equal(" 8 - \t100 - \tCecille", rows[7]);
    }

    [Fact]
    public void TheOpenDoorConsumesAPlayerAndBlowsThemUpWhenItOpensAgain()
    {
        Game.SinglePlayer();
        var mollie = EnterArena("Mollie");
        var door = Object.FindObjectsOfType<Animator>().Single();
        var torso = Game.Player("Mollie").CreatedPhysicalObject.Locator.Torso;
        // The player must hit the trigger while the door is opening.
        Game.Until(() => door.state == "Opening State", 7);
        Game.Do("hit DoorTrigger Mollie");
        Assert.False(Game.Player("Mollie").CreatedPhysicalObject.Locator.Body.activeSelf);
        // Being consumed hides the body but does not end Mollie's game yet.
        Assert.False(mollie.GameOver);

        Game.Until(() => door.state == "Closing State", 5);
        Game.Until(() => door.state == "Opening State", 3);
        Assert.True(mollie.GameOver);
        // The blow-up comes when the door opens again: the body reappears, its hinge joints are
        // disabled, and the turn passes to Hal.
        Assert.True(Game.Player("Mollie").CreatedPhysicalObject.Locator.Body.activeSelf);
        Assert.All(torso.GetComponents<HingeJoint2D>(), j => Assert.False(j.enabled));
        Assert.Contains("particles BlowUpParticles (0)", EngineHost.Played);
        Assert.Same(Game.Player("Hal"), Board.CurrentPlayer);
    }
}
