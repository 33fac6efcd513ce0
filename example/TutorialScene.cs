/*
 * Builds the Tutorial scene from the parts shared with the Game scene plus a TutorialManager. Its
 * fish prefabs and spawn points are set by field name. Each of its step events sets the tutorial
 * text and may lock or unlock touch or swipe. The last step is the one that shows the play button
 * and registers "play" for Session's press command.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using static Build;

/// <summary>
/// The Tutorial scene: the Game scene's donut, HUD, input and field without the Spawner and the
/// bosses, and the TutorialManager, whose events show each step in the tutorial text and lock or
/// unlock touch and swipe where the step needs it.
/// </summary>
public static class TutorialScene
{
    public static void Build()
    {
        Begin();
        GameScene.Common common = GameScene.BuildCommon();
        PlayerManager player = common.Donut.GetComponent<PlayerManager>();
        TextMeshProUGUI text = common.Canvas.Text("Tutorial Text");
        GameObject playButton = common.Canvas.Overlay("Play Button");

        // Set is chained, and each call assigns the field named by the string, so a name must
        // match a TutorialManager field exactly.
        TutorialManager tutorial = Make("Tutorial", Vector3.zero).AddComponent<TutorialManager>();
        tutorial.Set("firstFishPrefab", common.Fish).Set("secondFishPrefab", common.BallFish)
            .Set("napoleonFishPrefab", GameScene.NewDropFish(common, 100))
            .Set("spawnLeft", Make("Spawn Left", new Vector3(-12, 1.5f, 5)).transform)
            .Set("spawnCenter", Make("Spawn Center", new Vector3(-12, 1.5f, 0)).transform)
            .Set("spawnRight", Make("Spawn Right", new Vector3(-12, 1.5f, -5)).transform)
            .Set("spawnAllap", Make("Spawn Ball Fish", new Vector3(-4, 1.5f, -3)).transform)
            .Set("spawnNapoleon", Make("Spawn Drop Fish", new Vector3(-2, 1.5f, 2.5f)).transform)
            .Set("screenCenter", Make("Screen Center", new Vector3(0, 1.5f, 0)).transform);

        // Creates one UnityEvent per step, with text first and the optional extra action second,
        // and stores it in the named field. Steps never added here keep whatever value the field
        // already had.
        UnityEvent Step(string field, string message, UnityAction also = null)
        {
            var step = new UnityEvent();
            step.AddListener(() => text.text = message);
            if (also != null) step.AddListener(also);
            tutorial.Set(field, step);
            return step;
        }

        // The empty message clears the text at the start, while swipe stays locked until the swipe
        // example.
        Step("startOperations", "", player.LockSwipe);
        // Touch is locked while the first fish rises and unlocked in the next step, once it
        // reaches the center.
        Step("enterTouchExample", "A fish rises from the deep.", player.LockTouch);
        Step("firstFishReachedCenter", "Tap the fish to kill it!", player.UnlockTouch);
        Step("exitTouchExample", "Well done!");
        Step("enterTouchVerification", "Kill five fish before they bite the donut.");
        Step("thatIdiotGotHurt", "Ouch! The fish bit the donut too often.");
        Step("exitTouchVerification", "Great!");
        Step("enterTouchVerificationForDumb", "Kill five fish, and keep the donut afloat.");
        Step("thatIdiotDied", "The donut sank. Once more!");
        Step("exitTouchVerificationForDumb", "Great!");
        Step("enterSwipeExample", "Some fish are coming.", player.LockTouch);
        Step("allFishesSpawned", "Swipe them off the sea!", player.UnlockSwipe);
        Step("exitSwipeExample", "Well done!");
        Step("enterSwipeVerification", "Swipe five fish off the sea before they bite the donut.");
        Step("exitSwipeVerification", "Great!");
        Step("enterSwipeVerificationForDumb", "Swipe five fish off the sea, and keep the donut afloat.");
        Step("exitSwipeVerificationForDumb", "Great!");
        Step("enterRandomBallFish", "Ball fish poison the donut: kill it!", player.UnlockTouch);
        Step("exitRandomBallFish", "Well done!");
        Step("enterPowerUpExample", "Kill this fish: it drops a power-up.");
        Step("powerupReachedAir", "Swipe the donut under the power-up to take it.");
        Step("exitPowerUpExample", "Power-ups help for a while.");
        // Shows the play button and registers "play" only at the end, so pressing play loads the
        // Game scene through the tutorial manager.
        Step("enterTutorialEnd", "You are ready!", () =>
        {
            playButton.SetActive(true);
            Buttons["play"] = () => tutorial.ChangeScene("Game");
        });
    }
}
