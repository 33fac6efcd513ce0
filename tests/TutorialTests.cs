/*
 * Tests that walk the Tutorial scene by reading the "Tutorial Text" label as the current step.
 * WhileStep polls that label and applies an action to the fish nearest the donut until the text
 * changes. The passing path calls PassTouchSteps and then PassTheRestToPlay, in that order. The
 * failure tests pass an empty action, so the fish are free to bite the donut.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The tutorial's steps in order, and its failure branches.</summary>
public class TutorialTests
{
    /// <summary>
    /// Read again on every access, so comparisons always see the label as it is now.
    /// </summary>
    static string Step => Play.Text("Tutorial Text");

    /// <summary>The tutorial's fish still in play (not dying), nearest the donut first.</summary>
    static List<Fish> FishInPlay() => Engine.Objects.Select(o => o.GetComponent<Fish>())
        .Where(f => f && f.GetComponent<Collider>() && f.transform.position.x > -13.5f).OrderByDescending(f => f.transform.position.x).ToList();

    static void WhileStep(Play play, string step, System.Action<Fish> act)
    {
        // The loop waits 0.4 s per pass and gives up after 60 s of game time. A step that never
        // ends then fails at the next assertion instead of hanging the test.
        for (float end = Time.time + 60; Step == step && Time.time < end; play.Wait(0.4f))
        {
            Fish fish = FishInPlay().FirstOrDefault();
            // When no fish qualifies, the pass only waits.
            if (fish) act(fish);
        }
    }

    static void Kill(Play play, Fish fish)
    {
        play.TapOn(fish.transform.position);
        play.TapOn(fish.transform.position);
    }

    static void SwipeDown(Play play, Fish fish)
    {
        (int x, int y) = Session.Pixel(fish.transform.position);
        // Swipes vertically through the fish's screen pixel, from 150 px on one side to 150 px on
        // the other, in 0.1 s. For example, a fish at pixel (540, 900) gives a swipe from (540,
        // 1050) to (540, 750).
        play.Session.Swipe(x, y + 150, x, y - 150, 0.1f);
    }

    static void PassTouchSteps(Play play)
    {
        // Seven seconds pass before the first step shows, and its fish must be standing still.
        play.Wait(7);
        Assert.Equal("Tap the fish to kill it!", Step);
        Assert.Equal(0, Object.FindObjectOfType<Fish>().movementSpeed);
        Kill(play, Object.FindObjectOfType<Fish>());
        play.Wait(0.5f);
        WhileStep(play, "Kill five fish before they bite the donut.", fish => Kill(play, fish));
        // The 2.1 s waits used after each finished step give the label time to move on to the next
        // text.
        play.Wait(2.1f);
    }

    /// <summary>From the swipe steps to the play button, which opens the Game scene.</summary>
    static void PassTheRestToPlay(Play play)
    {
        // Taps are switched off once the swipe phase begins.
        Assert.False(PlayerManager.Instance.canTouch);
        WhileStep(play, "Some fish are coming.", fish => { });
        Assert.Equal("Swipe them off the sea!", Step);
        // The fish are frozen while the swipe instruction is shown.
        Assert.True(FishInPlay().All(f => f.movementSpeed == 0));
        WhileStep(play, "Swipe them off the sea!", fish => SwipeDown(play, fish));
        play.Wait(2.1f);
        WhileStep(play, "Swipe five fish off the sea before they bite the donut.", fish => SwipeDown(play, fish));
        play.Wait(2.1f);

        Assert.Equal("Ball fish poison the donut: kill it!", Step);
        Kill(play, Object.FindObjectOfType<BallFish>());
        play.Wait(2.5f);
        Assert.Equal("Kill this fish: it drops a power-up.", Step);
        Kill(play, Object.FindObjectOfType<FishDrop>());
        play.Wait(2.5f);
        Assert.Equal("Swipe the donut under the power-up to take it.", Step);
        play.Wait(5);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Power-Up"));
        // A horizontal swipe at a fixed screen height, from x 540 to 300, moves the donut under
        // the power-up.
        play.Run("swipe 540 1526 300 1526");
        play.Wait(2.5f);

        Assert.Equal("You are ready!", Step);
        play.Run("press play");
        // The scene has switched by the time the press command returns, with no Wait between them.
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheStepsRunInOrderToThePlayButton()
    {
        var play = new Play("Tutorial");
        // Swiping is disabled at the start of the tutorial.
        Assert.False(PlayerManager.Instance.canSwipe);
        PassTouchSteps(play);

        PassTheRestToPlay(play);
    }

    [Fact]
    public void TooManyBitesLeadToTheVariantWhichStartsOverWhenTheDonutSinks()
    {
        var play = new Play("Tutorial");
        play.Wait(7);
        Kill(play, Object.FindObjectOfType<Fish>());
        play.Wait(0.5f);
        // Leaving every fish alone lets the bites pile up until the failure text replaces the
        // step.
        WhileStep(play, "Kill five fish before they bite the donut.", fish => { });
        Assert.Equal("Ouch! The fish bit the donut too often.", Step);
        play.Wait(2.1f);
        Assert.Equal("Kill five fish, and keep the donut afloat.", Step);
        // The variant starts with health restored to 100.
        Assert.Equal(100, PlayerManager.Instance.Health);

        WhileStep(play, "Kill five fish, and keep the donut afloat.", fish => { });
        Assert.Equal("The donut sank. Once more!", Step);
        play.Wait(2.1f);
        Assert.Equal("Kill five fish, and keep the donut afloat.", Step);
        Assert.Equal(100, PlayerManager.Instance.Health);
        // Sinking restarts the variant rather than losing the game, and it restores health.
        Assert.False(GameManager.Instance.Lost);

        play.Wait(0.1f);
        // After 0.1 s the default donut mesh must be shown again.
        Assert.True(PlayerManager.Instance.defaultDonutMesh.activeSelf);
        WhileStep(play, "Kill five fish, and keep the donut afloat.", fish => Kill(play, fish));
        play.Wait(2.1f);
        PassTheRestToPlay(play);
    }

    [Fact]
    public void TooManyBitesWhileSwipingLeadToTheSwipeVariant()
    {
        var play = new Play("Tutorial");
        PassTouchSteps(play);
        WhileStep(play, "Some fish are coming.", fish => { });
        WhileStep(play, "Swipe them off the sea!", fish => SwipeDown(play, fish));
        play.Wait(2.1f);
        // Doing nothing during the five-fish swipe step triggers the same bite failure, but it
        // leads to the swipe variant of the step.
        WhileStep(play, "Swipe five fish off the sea before they bite the donut.", fish => { });

        Assert.Equal("Ouch! The fish bit the donut too often.", Step);
        play.Wait(2.1f);
        Assert.Equal("Swipe five fish off the sea, and keep the donut afloat.", Step);
    }
}
