/*
 * Drives one built level through Play and checks its movement, HUD, aim line, camera, pause menus
 * and bubble rules against the values Scenes sets. Each test starts a fresh game, usually with
 * Play.Level(), then feeds command strings to Play.Run and reads the state back through
 * GameObject.Find, Play.Get and the Play.Player, Play.Body and Play.Data shortcuts. Sounds are
 * checked through the "sound: ..." lines that collect in Play.Printed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// The menus in these tests move between 0, shown, and 1000, hidden, on this local y.
    /// </summary>
    static float Y(string name) => GameObject.Find(name).transform.localPosition.y;
    static bool Interactable(string button) => Play.Get<Button>(button).interactable;
    /// <summary>
    /// Map bubbles are built directly rather than cloned, so only fired shots end in "(Clone)".
    /// </summary>
    static GameObject[] Shots => Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name.EndsWith("(Clone)")).ToArray();

    [Fact]
    public void EscapePausesShowsTheMenusAndResumes()
    {
        Play.Level();
        Play.Run("1 escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Player.pauseState);
        Assert.Equal(0, Y("Canvas - PauseMenu"));
        Assert.Equal("Button - Resume", EventSystem.current.currentSelectedGameObject.name);
        var y = Play.Body.transform.position.y;
        // With the time scale at 0, holding d for ten frames leaves the body where it was.
        Play.Run("10 d");
        Assert.Equal(y, Play.Body.transform.position.y);
        Play.Run("click Button - Help");
        Assert.Equal(0, Y("Canvas - HelpMenu"));
        // While the help menu is open, the pause menu's Resume button cannot be pressed.
        Assert.False(Interactable("Button - Resume"));
        Play.Run("click Button - Help Back");
        Assert.Equal(1000, Y("Canvas - HelpMenu"));
        Assert.True(Interactable("Button - Resume"));
        // Escape from the help menu closes both menus and unpauses the game in one press.
        Play.Run("click Button - Help", "1 escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Player.pauseState);
        Assert.Equal(1000, Y("Canvas - PauseMenu"));
        Assert.Equal(1000, Y("Canvas - HelpMenu"));
        Play.Run("1", "1 escape", "click Button - Resume");
        Assert.Equal(1, Time.timeScale);
        // Leaving through Main Menu restores the time scale to 1 as well as changing the scene.
        Play.Run("1", "1 escape", "click Button - Main Menu", "1");
        Assert.Equal("startScreen", Host.SceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WalkingIsCappedAndReleasingOnTheGroundSetsTheReleaseSpeed()
    {
        Play.Level();
        var x = Play.Body.transform.position.x;
        Play.Run("30 d");
        Assert.Equal(Play.Player.max_Velocity, Play.Body.velocity.x, 3);
        Assert.True(Play.Body.transform.position.x > x + 2);
        Play.Run("1");
        Assert.Equal(Play.Player.decceleration, Play.Body.velocity.x, 3);
        Play.Run("30 a");
        Assert.Equal(-Play.Player.max_Velocity, Play.Body.velocity.x, 3);
        Play.Run("1");
        Assert.Equal(-Play.Player.decceleration, Play.Body.velocity.x, 3);
        // After a run, a jump and 150 idle frames, the player must stand still somewhere between x
        // 5 and 15.
        Play.Run("20 d", "1 d w", "5 d", "150");
        Assert.Equal(0, Play.Body.velocity.x, 3);
        Assert.InRange(Play.Body.transform.position.x, 5, 15);
    }

    [Fact]
    public void JumpsFromTheGroundAndOnceMoreInTheAir()
    {
        Play.Level();
        Play.Run("1 w", "25");
        Assert.True(Play.Body.velocity.y > 0);
        Assert.Contains("sound: jump", Play.Printed);
        var before = Play.Body.velocity.y;
        Play.Run("1 w", "1");
        // The air jump adds more than 5 to the rising speed. The third press gives no boost, so
        // the speed keeps falling under gravity.
        Assert.True(Play.Body.velocity.y > before + 5);
        Assert.Contains("sound: double jump", Play.Printed);
        before = Play.Body.velocity.y;
        Play.Run("1 w", "1");
        Assert.True(Play.Body.velocity.y < before);
    }

    [Fact]
    public void NoJumpFromAShotBubbleAlone()
    {
        Play.Level();
        var bubble = (GameObject)Object.Instantiate(Play.Player.bubble1_Prefab, new Vector3(1, 1.5f, 0), Quaternion.identity);
        bubble.layer = LayerMask.NameToLayer("TrueBubble");
        bubble.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        bubble.GetComponent<BubbleBehavior_Script>().destruction = false;
        Play.Body.transform.position = new Vector3(1, 3.5f, 0);
        Play.Run("30");
        // The bubble's centre at 1.5, plus its half box of 0.5, plus the player's half box of 0.5,
        // gives 2.5. The jump that follows leaves the player there, because standing on a shot
        // bubble does not count as ground.
        Assert.Equal(2.5f, Play.Body.transform.position.y, 2);
        Play.Run("1 w", "5");
        Assert.Equal(2.5f, Play.Body.transform.position.y, 2);
    }

    [Fact]
    public void AnimationFollowsTheMovementAndFlips()
    {
        Play.Level();
        var animator = Play.Get<Animator>("Player");
        // The integers are the Movement values the tests expect for standing, walking left and
        // being in the air, and a negative x scale means facing left.
        Assert.Equal(5, animator.GetInteger("Movement"));
        Play.Run("5 a");
        Assert.Equal(46, animator.GetInteger("Movement"));
        Assert.True(Play.Body.transform.localScale.x < 0);
        Play.Run("10 d");
        Assert.True(Play.Body.transform.localScale.x > 0);
        Play.Run("1 w", "10");
        Assert.Equal(8, animator.GetInteger("Movement"));
    }

    [Fact]
    public void ShootingFiresTheFirstQueuedBubbleTowardThePointer()
    {
        Play.Level();
        var player = Play.Player;
        var queue = player.bubbleSlotArray.ToArray();
        var from = player.transform.position;
        // An offset of (3, 4) gives x/y = 0.75, so a speed of BubbleSpeed 10 means a velocity of
        // (6, 8). The shot appears 0.2 above the player, the queue moves up one slot and slot 4 is
        // refilled.
        Play.Aim(from.x + 3, from.y + 4);
        Play.Run("1 mouse0");
        var shot = Assert.Single(Shots);
        var bubble = shot.GetComponent<BubbleBehavior_Script>();
        Assert.Equal(queue[0].GetComponent<BubbleBehavior_Script>().BubbleCode, bubble.BubbleCode);
        Assert.Equal(from.y + 0.2f, shot.transform.position.y, 3);
        var velocity = shot.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(bubble.BubbleSpeed, velocity.magnitude, 3);
        Assert.Equal(0.75f, velocity.x / velocity.y, 1);
        Assert.Equal(queue.Skip(1), player.bubbleSlotArray.Take(4));
        Assert.NotNull(player.bubbleSlotArray[4]);
        Assert.Equal(1, Play.Data.bubbleCount);
        Play.Run("1", "1 mouse0");
        Assert.Equal(2, Play.Data.bubbleCount);
    }

    [Fact]
    public void SavingStoresOrSwapsTheCurrentBubble()
    {
        Play.Level();
        var player = Play.Player;
        var queue = player.bubbleSlotArray.ToArray();
        // q with nothing saved stores the head and shifts the queue. e then swaps: the saved
        // bubble returns to the head, and the head, queue[1], becomes saved.
        Play.Run("1 q");
        Assert.Same(queue[0], player.savedBubble);
        Assert.Same(queue[1], player.bubbleSlotArray[0]);
        Play.Run("1", "1 e");
        Assert.Same(queue[1], player.savedBubble);
        Assert.Same(queue[0], player.bubbleSlotArray[0]);
        Assert.Same(queue[2], player.bubbleSlotArray[1]);
    }

    [Fact]
    public void HudShowsTheQueueTheSavedBubbleAndTheScore()
    {
        Play.Level();
        var player = Play.Player;
        Play.Data.score = 12;
        Play.Run("1 q", "1");
        for (int i = 0; i < 5; i++)
            Assert.Same(player.bubbleSlotArray[i].GetComponent<SpriteRenderer>().sprite, Play.Get<Image>("Bubble Slot " + (i + 1)).sprite);
        Assert.Same(player.savedBubble.GetComponent<SpriteRenderer>().sprite, Play.Get<Image>("Saved Bubble Slot").sprite);
        // A score of 12 is shown as "12 x".
        Assert.Equal("12 x", Play.Get<Text>("Score Text").text);
    }

    [Fact]
    public void AimLineEndsWhereItFirstMeetsACollider()
    {
        Play.Level();
        var from = Play.Body.transform.position;
        Play.Aim(from.x + 5, from.y);
        Play.Run("1");
        var line = Play.Get<LineRenderer>("Player");
        Assert.Equal(Play.Body.transform.position.x, line.GetPosition(0).x, 3);
        Assert.Equal(Play.Get<Collider2D>("Door").bounds.min.x, line.GetPosition(1).x, 2);
        Assert.Equal(from.y, line.GetPosition(1).y, 2);
        // Aiming from y 0.5 toward (x+4, 3.8) first meets the bubble at (3, 4) on the bottom of
        // its trigger, 4 - 0.6 = 3.4, so the 1.2 trigger counts as the bubble's edge for the aim
        // line.
        Play.Aim(from.x + 4, 3.8f);
        Play.Run("1");
        Assert.Equal(3.4f, line.GetPosition(1).y, 2);
        Play.Aim(from.x - 1, from.y + 2);
        Play.Run("1");
        // When nothing lies in the way, the line ends at 20 times the pointer offset: (-1, 2)
        // becomes (-20, 40).
        Assert.Equal(from.x - 20, line.GetPosition(1).x, 2);
        Assert.Equal(from.y + 40, line.GetPosition(1).y, 2);
    }

    [Fact]
    public void CameraFollowsThePlayerAndPansWithTheArrows()
    {
        Play.Start();
        Host.Load("MainLevel");
        Play.Run("1");
        var camera = Camera.main.transform;
        Assert.Equal(-10, camera.position.z);
        Assert.Equal(Play.Body.transform.position.x, camera.position.x, 2);
        Play.Run("100 d");
        var player = Play.Body.transform.position;
        Assert.True(camera.position.x > 5);
        Assert.InRange(camera.position.x, player.x - 5.01f, player.x - 0.9f);
        Play.Run("100 up");
        Assert.InRange(camera.position.y, player.y + 1.5f, player.y + 4.01f);
        Play.Run("100");
        Assert.InRange(camera.position.y, player.y - 1.01f, player.y + 1.01f);
        Play.Get<CameraLogic_Script>("Main Camera").cameraOffsetX = 1;
        // With cameraOffsetX at 1 and the camera moved 2 units behind the player, 50 frames bring
        // it back to between the player's x and 2 units ahead.
        camera.position = new Vector3(Play.Body.transform.position.x - 2, camera.position.y, -10);
        Play.Run("50");
        player = Play.Body.transform.position;
        Assert.InRange(camera.position.x, player.x - 0.01f, player.x + 2.01f);
    }

    [Fact]
    public void ShotBubblesBounceOffWallsAndRemoveThemselves()
    {
        Play.Level();
        var from = Play.Body.transform.position;
        Play.Aim(from.x + 10, from.y + 0.2f);
        Play.Run("1 mouse0", "1");
        var shot = Assert.Single(Shots).GetComponent<Rigidbody2D>();
        Assert.True(shot.velocity.x <= shot.GetComponent<BubbleBehavior_Script>().max_Speed);
        shot.transform.position = new Vector3(19, 8, 0);
        shot.velocity = new Vector2(8, 3);
        Play.Run("5");
        // A wall normal of (-1, 0) reflects (8, 3) to (8 - 16, 3) = (-8, 3), so only the x
        // velocity flips.
        Assert.Equal(new Vector2(-8, 3), shot.velocity);
        Assert.Contains("sound: bounce", Play.Printed);
        // The shot outlives 235 more frames but not 20 after that, which tests the removal delay
        // on shots.
        Play.Run("235");
        Assert.True(shot);
        Play.Run("20");
        Assert.False(shot);
    }

    [Fact]
    public void LinkedBubblesOfOneCodePopAndLeftOversFall()
    {
        Play.Level();
        Play.Shoot(Play.Player.bubble1_Prefab, 3, 4);
        Play.Run("18");
        // A resting bubble that never headed a list touches the chain and joins it.
        GameObject.Find("(Map)Blue Bubble (124)").transform.position = new Vector3(3, 5, 0);
        Play.Run("22");
        // The three blue map bubbles, the one that joined late and the shot itself all go, giving
        // four pop sounds and no exception. The green bubble that rested on the blue row falls
        // away within 30 frames.
        Assert.Null(GameObject.Find("(Map)Blue Bubble (1)"));
        Assert.Null(GameObject.Find("(Map)Blue Bubble (2)"));
        Assert.Null(GameObject.Find("(Map)Blue Bubble (3)"));
        Assert.Null(GameObject.Find("(Map)Blue Bubble (124)"));
        Assert.Empty(Shots);
        Assert.Equal(4, Play.Printed.Count(l => l == "sound: pop"));
        Assert.DoesNotContain(Play.Printed, l => l.StartsWith("exception"));
        Assert.NotNull(GameObject.Find("(Map)Red Bubble (1)"));
        Play.Run("30");
        Assert.Null(GameObject.Find("(Map)Green Bubble (1)"));
    }

    [Fact]
    public void AShotOfAnotherCodeSticksWithoutPopping()
    {
        Play.Level();
        Play.Shoot(Play.Player.bubble3_Prefab, 3, 4);
        Play.Run("60");
        var shot = Assert.Single(Shots);
        // A shot whose code differs stops dead and is retagged as a resting bubble, and the blue
        // row stays whole.
        Assert.Equal("TrueBubbles", shot.tag);
        Assert.Equal(Vector2.zero, shot.GetComponent<Rigidbody2D>().velocity);
        Assert.NotNull(GameObject.Find("(Map)Blue Bubble (1)"));
        Assert.DoesNotContain("sound: pop", Play.Printed);
    }
}
