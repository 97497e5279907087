/*
 * Exercises level objects end to end: each test loads a scene with Play.Level, which clears the
 * captured output and restarts the game, then feeds command lines through Play.Run. It checks
 * transforms, velocities, active flags, scene names and the Data_Variables component. Sounds are
 * observed as text lines gathered in Play.Printed. Put and Play.Shoot place the player or fire a
 * bubble at world coordinates before stepping. All tests share static state in Play, so the
 * assembly attribute in Play.cs runs them one at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObjectTests
{
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Zeroing the velocity makes the body start from rest at the new spot instead of keeping
    /// momentum from earlier steps.
    /// </summary>
    static void Put(string name, float x, float y)
    {
        Find(name).transform.position = new Vector3(x, y, 0);
        Find(name).GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
    /// <summary>
    /// Counts exact matches only, so a line that merely contains the text is not counted.
    /// </summary>
    static int Count(string line) => Play.Printed.Count(l => l == line);

    [Fact]
    public void JellySpinsUnlessPausedAndIsCollectedOnce()
    {
        Play.Level();
        var jelly = Find("Jelly").transform;
        var angle = jelly.localEulerAngles.z;
        Play.Run("10");
        Assert.Equal(angle + 20, jelly.localEulerAngles.z, 3);
        // The first escape pauses play, which the unchanged angle below proves; the escape at the
        // start of the next Run call resumes play so walking left can reach the jelly.
        Play.Run("1 escape");
        angle = jelly.localEulerAngles.z;
        Play.Run("10");
        Assert.Equal(angle, jelly.localEulerAngles.z, 3);
        Play.Run("1 escape", "40 a", "10");
        Assert.Equal(10, Play.Data.score);
        Assert.Null(Find("Jelly"));
        // One collect sound and a score of 10 together show that the jelly was collected a single
        // time.
        Assert.Equal(1, Count("sound: collect"));
    }

    [Fact]
    public void FanPushesEveryBodyOrAllButThePlayerAndNotWhilePaused()
    {
        Play.Level();
        var fan = Play.Get<FanBehavior>("Fan");
        var crate = Play.Get<Rigidbody2D>("Crate");
        // Both bodies are placed at rest at the same height inside the fan's reach, so any upward
        // velocity comes from the fan.
        Put("Player", -6.5f, 0.5f);
        Put("Crate", -7.6f, 0.5f);
        Play.Run("10");
        Assert.True(Play.Body.velocity.y > 0);
        Assert.True(crate.velocity.y > 0);
        Assert.Contains("sound: blow", Play.Printed);
        fan.player_Detection = false;
        Put("Player", -6.5f, 0.5f);
        Put("Crate", -7.6f, 0.5f);
        Play.Run("10");
        Assert.True(crate.velocity.y > 0);
        // With player_Detection cleared, the player keeps its height to two decimals while the
        // crate is still lifted.
        Assert.Equal(0.5f, Play.Body.transform.position.y, 2);
        Play.Run("1 escape");
        var paused = crate.transform.position;
        Play.Run("10");
        Assert.Equal(paused, crate.transform.position);
    }

    [Fact]
    public void PlatformMovesAndTurnsBackAtItsLimits()
    {
        Play.Level();
        var platform = Play.Get<Rigidbody2D>("Moving Platform");
        var bounds = Play.Get<Collider2D>("Moving Platform");
        var x = platform.transform.position.x;
        Play.Run("10");
        // At 2 units per second, a shift of 0.4 matches 0.2 seconds of movement over the "10"
        // command.
        Assert.Equal(2, platform.velocity.x);
        Assert.Equal(x + 0.4f, platform.transform.position.x, 2);
        // Steps one at a time until the velocity flips, with a cap so the test cannot loop
        // forever; the right edge must then lie between 12 and 12.1.
        for (int i = 0; i < 100 && platform.velocity.x > 0; i++) Play.Run("1");
        Assert.Equal(-2, platform.velocity.x);
        Assert.InRange(bounds.bounds.max.x, 12, 12.1f);
        for (int i = 0; i < 200 && platform.velocity.x < 0; i++) Play.Run("1");
        Assert.Equal(2, platform.velocity.x);
        Assert.InRange(bounds.bounds.min.x, 6.9f, 7);
    }

    [Fact]
    public void TimedLedgeBlinksAndAMatchingBubbleHoldsIt()
    {
        Play.Level();
        var ledge = Find("Timed Ledge");
        var light = ledge.GetComponent<SpriteRenderer>();
        Assert.Equal("blue light", light.sprite.name);
        // The ledge is still on after 135 steps and off 10 steps later, then on again 150 steps
        // after that.
        Play.Run("135");
        Assert.True(ledge.activeSelf);
        Play.Run("10");
        Assert.False(ledge.activeSelf);
        Play.Run("150");
        Assert.True(ledge.activeSelf);
        // The bubble is consumed when it reaches the ledge: the light turns white and no blue
        // bubble clone is left.
        Play.Shoot(Play.Player.bubble1_Prefab, -3.5f, 2.5f);
        Play.Run("40");
        Assert.Equal("white light", light.sprite.name);
        Assert.DoesNotContain(Object.FindObjectsOfType(typeof(GameObject)), g => g.name == "Blue Bubble(Clone)");
        Play.Run("110");
        Assert.True(ledge.activeSelf);
        Play.Run("70");
        Assert.Equal("blue light", light.sprite.name);
        Play.Run("100");
        Assert.False(ledge.activeSelf);
    }

    [Fact]
    public void DeathPitEndsTheRunAndRetryResetsIt()
    {
        Play.Level();
        // The scene is still MainLevel after five steps here, so this spot does not end the run;
        // (-12, 2) does.
        Put("Player", -20, -5);
        Play.Run("5");
        Assert.Equal("MainLevel", Host.SceneName);
        Play.Level();
        // A nonzero score makes the reset to 0 on Retry observable.
        Play.Data.score = 5;
        Put("Player", -12, 2);
        Play.Run("60");
        Assert.Contains("sound: death", Play.Printed);
        Assert.Equal("GameOver_Screen", Host.SceneName);
        Assert.Equal("MainLevel", Play.Data.currentLevel);
        Play.Run("click Button - Retry", "1");
        Assert.Equal("MainLevel", Host.SceneName);
        Assert.Equal(0, Play.Data.score);
        Assert.True(Play.Data.gameStart);
        Put("Player", -12, 2);
        Play.Run("60", "click Button - Main Menu", "1");
        Assert.Equal("startScreen", Host.SceneName);
    }

    [Fact]
    public void GoalShowsTheScoreAndNextLoadsTheFollowingLevel()
    {
        // Each level pairs with the scene that Next should load; the last level leads back to
        // startScreen.
        foreach (var (level, next) in new[] { ("TestingTutorialPlatform", "MainLevel"), ("MainLevel", "MainLevel2"), ("MainLevel2", "startScreen") })
        {
            Play.Level(level);
            Play.Data.score = 7;
            Put("Player", 19.5f, 0.5f);
            Play.Run("2");
            Assert.Equal("Win_Screen", Host.SceneName);
            Assert.Equal(level, Play.Data.currentLevel);
            Assert.Equal("7", Play.Get<Text>("GetScoreText").text);
            Play.Run("click Button - Next", "12");
            Assert.Equal(next, Host.SceneName);
        }
    }

    [Fact]
    public void TutorialHintSpawnsOnceFadesInAndTheTriggerGoes()
    {
        Play.Level();
        // The trigger object exists but has no SpriteRenderer, so Get returns null instead of
        // throwing.
        Assert.Null(Play.Get<SpriteRenderer>("Tutorial Trigger"));
        Play.Run("12 a");
        var hint = Assert.Single(Object.FindObjectsOfType(typeof(GameObject)), g => g.name == "Tutorial Hint(Clone)");
        var sprite = ((GameObject)hint).GetComponent<SpriteRenderer>();
        Assert.Equal("hint: a and d walk", sprite.sprite.name);
        Assert.Equal(new Vector3(-1.5f, 3, 0), ((GameObject)hint).transform.position);
        Assert.True(sprite.color.a < 0.5f);
        // Walking back and forth across the trigger must not spawn a second hint.
        Play.Run("20 d", "20 a", "10");
        Assert.Single(Object.FindObjectsOfType(typeof(GameObject)), g => g.name == "Tutorial Hint(Clone)");
        Assert.Equal(1, sprite.color.a);
        Play.Run("90");
        Assert.NotNull(Find("Tutorial Trigger"));
        Play.Run("20");
        Assert.Null(Find("Tutorial Trigger"));
    }

    [Fact]
    public void ActivationTogglesTheDoorOnceEveryListedBubbleIsGone()
    {
        Play.Level();
        var door = Find("Door");
        // Removing only one of the two listed bubbles leaves the door shown. The later extra steps
        // check that the door is toggled once and does not flip back.
        Object.Destroy(Find("(Map)Red Bubble (1)"));
        Play.Run("2");
        Assert.True(door.activeSelf);
        Object.Destroy(Find("(Map)Red Bubble (2)"));
        Play.Run("2");
        Assert.False(door.activeSelf);
        Play.Run("2");
        Assert.False(door.activeSelf);
    }

    [Fact]
    public void FallingCratePlaysItsThudOnce()
    {
        Play.Level();
        Play.Run("100");
        Assert.Equal(1, Count("sound: thud"));
    }

    [Fact]
    public void WeighedBallFreezesTheOppositeOnlyForItsBubble()
    {
        Play.Level();
        var pan = Play.Get<Rigidbody2D>("Scale Opposite Pan");
        Put("Player", 15.5f, 0.5f);
        Play.Run("2");
        Assert.False(pan.isKinematic);
        Put("Player", 13, 0.5f);
        Play.Run("30");
        Play.Shoot(Play.Player.bubble2_Prefab, 15, 5.6f);
        Play.Run("150");
        Assert.Null(Find("(Map)Red Bubble (1)"));
        Assert.True(pan.isKinematic);
        // A null GameObject converts to false here, so this asserts that the door object is gone.
        Assert.False(Find("Door"));
    }
}
