/*
 * Covers the main Game scene through Play: waves, extra-fish chances and the spawn queue, bites on
 * the donut and its damage meshes. It also covers taps, swipes, the swipe stun, pause, god mode,
 * game over and restart. Fish are placed with Play.Spawn at fixed world positions and hit with
 * TapOn or SwipeThrough, which convert those positions to screen pixels for the session. The
 * Spawner's private toSpawn queue is read by reflection to see what a wave has queued. Sounds are
 * checked by counting lines the session prints, such as "[Sound] Coin at 1.00".
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The Game scene's waves, bites, touch, swipe, pause, game over and sounds.</summary>
public class GameTests
{
    /// <summary>
    /// The donut's world position, used to aim a swipe through it.
    /// </summary>
    static readonly Vector3 DonutPosition = new Vector3(8, 1.5f, 0);

    [Fact]
    public void WavesBringTheBaseAndExtraFishOneAfterAnotherAndSpeedThemUp()
    {
        var play = new Play();
        play.Run("press godmode");
        // At 4.2 s only one plain Fish is out. By 13.2 s extra fish of other kinds have joined and
        // GlobalSpeed has risen above 1.1.
        play.Wait(4.2f);
        Assert.Single(Engine.Objects, o => o.GetComponent<Fish>());
        play.Wait(9);

        var names = Engine.Objects.Where(o => o.GetComponent<Fish>()).Select(o => o.name).ToList();
        Assert.Contains("Fish(Clone)", names);
        Assert.Contains(names, n => n != "Fish(Clone)");
        Assert.True(GameManager.Instance.GlobalSpeed > 1.1f);
    }

    [Fact]
    public void ExtraFishChanceRisesByItsGainUntilItSpawnsThenFallsBack()
    {
        var play = new Play();
        // The current phase's own array, so its currentPercentage values reflect the waves that
        // have passed.
        Spawner.FishToSpawn[] extras = SingletonSemiGod<Spawner>.Instance.CurrentPhase.fishesToSpawn;
        play.Wait(4.1f);
        var queued = SpawnQueue().Select(p => p.name).ToList();

        foreach (Spawner.FishToSpawn extra in extras)
        {
            bool spawned = queued.Contains(extra.prefab.name);
            // A spawn in this wave resets the extra's chance to its start value; otherwise the
            // chance rose by one gain. For example, start 10 with gain 5 reads 10 if the extra was
            // queued and 15 if not.
            Assert.Equal(spawned ? extra.startSpawnPercentage : extra.startSpawnPercentage + extra.percentageGainPerWave, extra.currentPercentage);
        }

        // After EndPhase, every extra of the new current phase sits at its start chance.
        SingletonSemiGod<Spawner>.Instance.EndPhase();
        Assert.All(SingletonSemiGod<Spawner>.Instance.CurrentPhase.fishesToSpawn, extra => Assert.Equal(extra.startSpawnPercentage, extra.currentPercentage));
    }

    [Fact]
    public void QueuedFishComeOutOneEachQueueDeltaOfUnpausedTime()
    {
        var play = new Play();
        Spawner spawner = SingletonSemiGod<Spawner>.Instance;
        // Three base fish are queued at once but must come out one at a time.
        for (int i = 0; i < 3; i++) spawner.AddFishToSpawn(spawner.CurrentPhase.baseFish);
        int Spawned() => Engine.Objects.Count(o => o.GetComponent<Fish>());

        play.Wait(0.2f);
        Assert.Equal(1, Spawned());
        // The second release happens only 0.2 s after resuming, despite the 1 s pause, so only
        // unpaused time counts toward the next release.
        play.Run("press pause");
        play.Wait(1);
        play.Run("press pause");
        play.Wait(0.1f);
        Assert.Equal(1, Spawned());
        play.Wait(0.1f);
        Assert.Equal(2, Spawned());
        play.Wait(0.35f);
        Assert.Equal(3, Spawned());
    }

    [Fact]
    public void FatherFishPutsItsSonsInTheSpawnQueue()
    {
        var play = new Play();
        // While paused the queue is not emptied, so the sons stay in it to be counted.
        play.Run("press pause");
        Fish father = Play.Spawn("Father Fish", new Vector3(-10, 1.5f, 0));
        play.Wait(0.1f);

        // Sons are queued as the plain Fish prefab, whose name has no (Clone) suffix.
        int sons = SpawnQueue().Count(p => p.name == "Fish");
        Assert.InRange(sons, father.GetComponent<Father>().sonsMinimum, father.GetComponent<Father>().sonsMaximum);
    }

    /// <summary>
    /// Reads the Spawner's private toSpawn field by reflection; the cast fails if that field's type
    /// changes.
    /// </summary>
    static Queue<GameObject> SpawnQueue() => (Queue<GameObject>)typeof(Spawner)
        .GetField("toSpawn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SingletonSemiGod<Spawner>.Instance);

    [Fact]
    public void AFishBitesTheDonutOnceThenLeavesTheField()
    {
        var play = new Play();
        // Starts at z 0, close to the donut at x 8, so it reaches the donut within 1.5 s.
        Fish fish = Play.Spawn("Fish", new Vector3(4, 1.5f, 0));
        play.Wait(1.5f);

        Assert.Equal(100 - fish.damage, PlayerManager.Instance.Health);
        Assert.True(PlayerManager.Instance.hurtVFX.isPlaying);
        Assert.Equal(1, play.Printed("[Sound] Damage at 1.00"));
        play.Wait(1);
        // Another second near the donut costs no more health, so the fish bites only once.
        Assert.Equal(100 - fish.damage, PlayerManager.Instance.Health);
        // Ten seconds later the fish has been destroyed, having left through the exit point that
        // Spawn gave it.
        play.Wait(10);
        Assert.False(fish);
    }

    [Fact]
    public void TheDonutMeshFollowsItsHealthThroughTheStages()
    {
        var play = new Play();
        PlayerManager donut = PlayerManager.Instance;
        // Reports "default" while the default mesh is active, otherwise the name of the first
        // active stage object.
        string Shown() => donut.defaultDonutMesh.activeSelf ? "default" : donut.donutStages.First(s => s.obj.activeSelf).obj.name;

        Assert.Equal("default", Shown());
        // Health 100 drops to 70, 45 and 20, which show Donut 75, Donut 50 and Donut 25 in turn.
        foreach ((float damage, string stage) in new[] { (30f, "Donut 75"), (25f, "Donut 50"), (25f, "Donut 25") })
        {
            donut.Hurt(damage);
            play.Wait(0.1f);
            Assert.Equal(stage, Shown());
        }
    }

    [Fact]
    public void TapsKillAFishWhoseCoinFliesToTheCounterAndATapOnTheWaterMisses()
    {
        var play = new Play();
        Fish fish = Play.Spawn("Fish", new Vector3(-4, 1.5f, 3));
        play.TapOn(fish.transform.position);
        // One tap takes one of the fish's two lives.
        Assert.Equal(1, fish.life);
        play.TapOn(fish.transform.position);
        play.Wait(3);

        Assert.False(fish);
        int money = int.Parse(Play.Text("Money"));
        // The dropped coin is worth 3 to 5, and the counter shows it padded to four digits.
        Assert.InRange(money, 3, 5);
        Assert.Equal(money.ToString("0000"), Play.Text("Money"));
        Assert.Equal(1, play.Printed("[Sound] Coin at 1.00"));

        // A tap on empty water creates a Touch Miss effect and plays its sound once.
        play.TapOn(new Vector3(-8, 1.5f, -4));
        Assert.NotNull(Play.Find("Touch Miss(Clone)"));
        Assert.Equal(1, play.Printed("[Sound] Touch Miss at 1.00"));
    }

    [Fact]
    public void ASwipePushesAFishOffTheFieldAsASwipeKillAndTheDonutAsideAndBack()
    {
        var play = new Play();
        Fish fish = Play.Spawn("Fish", new Vector3(-4, 1.5f, -6));
        // A swipe through the fish kills it as a swipe kill, raising countSwipe, and it still
        // drops a coin.
        play.SwipeThrough(fish.transform.position);
        play.Wait(1);

        Assert.False(fish);
        Assert.Equal(1, AchievementManager.countSwipe);
        Assert.NotNull(Play.Find("Coin(Clone)"));
        fish = Play.Spawn("Fish", new Vector3(-4, 1.5f, -6));
        play.TapOn(fish.transform.position);
        Assert.Equal(1, fish.life);

        // Swiping through the donut pushes it below z -1 within 0.2 s, and it is back at 0 within
        // 3 more seconds.
        play.SwipeThrough(DonutPosition);
        play.Wait(0.2f);
        Assert.True(PlayerManager.Instance.transform.position.z < -1);
        play.Wait(3);
        Assert.Equal(0, PlayerManager.Instance.transform.position.z);
    }

    [Fact]
    public void MoreSwipesInASecondThanAllowedBringTheStun()
    {
        var play = new Play();
        GameObject stun = Play.Find("Swipe Stun");
        play.Wait(1);
        // Two quick swipes followed by 0.7 s bring no stun; three more swipes in a row do.
        play.SwipeThrough(new Vector3(-6, 1.5f, 0));
        play.SwipeThrough(new Vector3(-4, 1.5f, 0));
        play.Wait(0.7f);
        Assert.False(stun.activeSelf);

        play.SwipeThrough(new Vector3(-6, 1.5f, 0));
        play.SwipeThrough(new Vector3(-4, 1.5f, 0));
        play.SwipeThrough(new Vector3(-2, 1.5f, 0));
        play.Wait(0.5f);
        Assert.True(stun.activeSelf);
    }

    [Fact]
    public void PauseResumeGodModeAndGameOverWithTheMoneyThenRestart()
    {
        var play = new Play();
        Fish fish = Play.Spawn("Fish", new Vector3(-4, 1.5f, 0));
        play.Run("press pause");
        // While paused the fish must not move at all.
        Vector3 held = fish.transform.position;
        play.Wait(1);
        Assert.Equal(held, fish.transform.position);
        Assert.True(Play.Find("Pause Panel").GetComponent<Animator>().GetBool("Open"));
        play.Run("press pause");
        play.Wait(0.5f);
        Assert.NotEqual(held, fish.transform.position);
        Assert.False(Play.Find("Pause Panel").GetComponent<Animator>().GetBool("Open"));
        play.Run("press openpause");
        Assert.True(Play.Find("Pause Panel").GetComponent<Animator>().GetBool("Open"));
        play.Run("press closepause");
        Assert.False(Play.Find("Pause Panel").GetComponent<Animator>().GetBool("Open"));

        play.Run("press godmode");
        PlayerManager.Instance.Hurt(50);
        // In god mode, Hurt leaves health at 100.
        Assert.Equal(100, PlayerManager.Instance.Health);
        play.Run("press godmode");

        // The money command is expected to add 10 coins, shown later on the Game Over panel as
        // 0010.
        play.Run("press money");
        PlayerManager.Instance.Hurt(100);
        play.Wait(0.5f);
        PlayerManager.Instance.Hurt(10);
        play.Wait(1.5f);
        // Within about 2 s of the health running out the game is lost, the panel opens and one
        // Game Over sound plays.
        Assert.True(GameManager.Instance.Lost);
        Assert.True(Play.Find("Game Over Panel").GetComponent<Animator>().GetBool("Open"));
        Assert.Equal("0010", Play.Text("Game Over Money"));
        Assert.Equal(1, play.Printed("[Sound] Game Over at 1.00"));

        play.Run("press restart");
        Assert.False(fish);
        Assert.False(GameManager.Instance.Lost);
        Assert.Equal("0000", Play.Text("Money"));
        // Restart reloads the scene and registers exactly four exit points and two boss entrance
        // points, so none from before the restart remain.
        Assert.Equal(4, FishExitPoint.Count);
        Assert.Equal(2, BossEntrancePoint.Count);
    }
}
