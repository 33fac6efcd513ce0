/*
 * Drives the boss phases through the Spawner singleton, calling EndPhase directly to skip each
 * phase instead of waiting it out. Each test then follows the boss and checks the bossfight flag,
 * the boss counters and what follows the fight. God mode is switched on so the donut survives the
 * long waits. Boss 1 is killed by taps and leaves a chest whose coins lead into Phase 2. Boss 2 is
 * left alone and must die from its own corals within 30 seconds of game time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The boss timer, Boss 1 with the chest, and Boss 2 with its corals.</summary>
public class BossTests
{
    /// <summary>
    /// The single Spawner instance that every test here calls EndPhase on.
    /// </summary>
    static Spawner Spawner => SingletonSemiGod<Spawner>.Instance;

    [Fact]
    public void TheHudShowsTheSecondsLeftInTheLastSecondsOfThePhase()
    {
        var play = new Play();
        play.Run("press godmode");
        // Hidden at 29 s but showing 00:09 at 30.5 s, so the phase ends about 9 to 10 seconds
        // after that point.
        play.Wait(29);
        Assert.False(Play.Find("Boss Timer").activeSelf);
        play.Wait(1.5f);

        Assert.True(Play.Find("Boss Timer").activeSelf);
        Assert.Equal("00", Play.Text("Timer Minutes"));
        Assert.Equal("09", Play.Text("Timer Seconds"));
    }

    [Fact]
    public void Boss1ComesInAtThePhaseEndTapsKillItAndTheChestsLastCoinStartsTheNextPhase()
    {
        var play = new Play();
        play.Run("press godmode");
        Spawner.EndPhase();
        play.Session.Frames(1);
        Boss1 boss = Object.FindObjectOfType<Boss1>();
        Assert.True(GameManager.Instance.bossfight);
        // The boss starts outside the z range -8 to 8, off the field.
        Assert.True(Mathf.Clamp(boss.transform.position.z, -8, 8) != boss.transform.position.z);

        // side is the sign of the starting z, clamped to -1 or 1. Its product with a later z turns
        // negative once the boss has crossed to the other side, and the loop waits until the boss
        // comes back.
        float side = Mathf.Clamp(boss.transform.position.z, -1, 1);
        play.Wait(5);
        Assert.True(boss.transform.position.z * side < 0);
        while (boss.transform.position.z * side < 0) play.Wait(0.1f);
        // By the time it returns, the boss is expected to have left at least two plain fish in the
        // scene.
        Assert.True(Engine.Objects.Count(o => o.name == "Fish(Clone)") >= 2);

        play.Wait(1);
        // Five taps are expected to kill it within half a second.
        for (int i = 0; i < 5; i++) play.TapOn(boss.transform.position);
        play.Wait(0.5f);
        Assert.False(boss);
        Assert.Equal(1, AchievementManager.countBoss1);
        Assert.True(Object.FindObjectOfType<Chest>().GetComponent<Animator>().GetBool("Open"));

        // Within 5 s the chest closes, the fight ends, at least 15 coins are counted and the
        // spawner is on Phase 2.
        play.Wait(5);
        Assert.False(GameManager.Instance.bossfight);
        Assert.False(Object.FindObjectOfType<Chest>().GetComponent<Animator>().GetBool("Open"));
        Assert.True(int.Parse(Play.Text("Money")) >= 15);
        Assert.Equal("Phase 2", Spawner.CurrentPhase.name);
    }

    [Fact]
    public void Boss2IsHurtByTheCoralsItSpawnsAndItsDeathEndsTheFight()
    {
        var play = new Play();
        play.Run("press godmode");
        Spawner.EndPhase();
        // Boss 1 is destroyed by hand rather than fought, so the next EndPhase goes straight to
        // Boss 2.
        Object.Destroy(Object.FindObjectOfType<Boss1>().gameObject);
        Spawner.EndPhase();
        play.Wait(0.1f);
        BossTwo boss = Object.FindObjectOfType<BossTwo>();
        while (boss && Time.time < 30) play.Wait(0.5f);

        Assert.False(boss);
        Assert.Equal(1, AchievementManager.countBoss2);
        Assert.False(GameManager.Instance.bossfight);
        // A higher fish count 4 s after the fight shows that spawning has resumed.
        int fish = Engine.Objects.Count(o => o.GetComponent<BaseFish>());
        play.Wait(4);
        Assert.True(Engine.Objects.Count(o => o.GetComponent<BaseFish>()) > fish);
    }
}
