/*
 * Checks the single-player board: that it seats eight bots and ranks them by score, that a score
 * change emits particles only where its rendered text is lit, and that reloading leaves exactly
 * one live controller. Each test starts from Game.SinglePlayer, which loads MainScene, clicks
 * SinglePlayer and waits a tenth of a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
    [Fact]
    public void SinglePlayerCreatesEightBotsSpawnsTheFirstAndRanksThem()
    {
        Game.SinglePlayer();
        var players = BaseGameController.Instance.CurrentPlayers;
        Assert.Equal(8, players.Count);
        // Only the first bot in join order has been spawned. The second has not.
        Assert.Equal(new[] { true, false }, players.Take(2).Select(p => p.PropertiesInstance.Spawned));
        Assert.All(players, p => Assert.Equal(100, p.PropertiesInstance.Score));
        // Ties keep join order; a higher score moves up.
        Assert.Equal(Enumerable.Range(1, 8), players.Select(p => p.PropertiesInstance.Position));
        Game.Player("Elvia").PropertiesInstance.Score = 150;
        // Elvia is third in join order. At 150 she takes position 1, and the first two move down
        // to 2 and 3.
        Assert.Equal(new[] { 2, 3, 1 }, players.Take(3).Select(p => p.PropertiesInstance.Position));
    }

    [Fact]
    public void AScoreChangeEmitsParticlesWhereTheRenderedTextsPixelsAre()
    {
        Game.SinglePlayer();
        Game.Do("wait 2");
        var emitter = Game.Player("Hal").CreatedHighScoreObject.Locator.ParticlesFromFontEmitter;
        // The drop of 7 is what the renderer shows as "-7" below.
        Game.Player("Hal").PropertiesInstance.Score -= 7;
        Game.Frames(40);

        // After 40 frames, exactly one of the emitter's particle systems must hold particles.
        // Single throws if none or several do.
        var system = emitter.ParticleSystems.Single(s => s.particleCount > 0);
        var particles = new ParticleSystem.Particle[system.particleCount];
        system.GetParticles(particles);
        var renderer = Object.FindObjectsOfType<ParticlesFromFontRendererLocator>().Single();
        Assert.Equal("-7", renderer.Text.text);
        var texture = new Texture2D(renderer.Texture.width, renderer.Texture.height);
        // ReadPixels copies from the active render texture, so the renderer's texture must be made
        // active first.
        RenderTexture.active = renderer.Texture;
        texture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);

        // Scale / height world units a pixel, around the texture's centre.
        float pixel = emitter.Scale / texture.height;
        Assert.True(particles.Length > 20);
        // Each particle's position maps back to a pixel. For example, if Scale were 2 and the
        // height 64, a pixel is 1/32 unit, and x = 0.5 lands 16 pixels right of centre. Grayscale
        // above .5 means a lit text pixel.
        Assert.All(particles, p => Assert.True(texture.GetPixel((int)System.Math.Round(p.position.x / pixel + texture.width / 2f), (int)System.Math.Round(p.position.y / pixel + texture.height / 2f)).grayscale > .5f));
    }

    [Fact]
    public void TheReloadedBoardHasOneWorkingController()
    {
        Game.SinglePlayer();
        var first = BaseGameController.Instance;
        Game.Do("key Escape", "click Reload", "wait 0.1");
        // A destroyed Unity object compares equal to null, so the old controller must be gone
        // after the reload.
        Assert.True(first == null);
        // The static Instance must point at the one controller that exists, not at a stale one.
        Assert.Same(BaseGameController.Instance, Object.FindObjectsOfType<BaseGameController>().Single());
        Assert.True(BaseGameController.Instance.GameStarted);
        Assert.Equal(8, BaseGameController.Instance.CurrentPlayers.Count);
    }
}
