/*
 * Tests for the special fish that drive the game through the Play helper. Each test builds its own
 * Play, spawns fish by prefab name, advances simulated time with Wait, taps or swipes at world
 * positions, and then asserts on fish, player and engine state.
 */
using UnityEngine;
using Xunit;

/// <summary>The Moon Fish, the Speed Fish, FishBonus2 and FishBonus3.</summary>
public class SpecialFishTests
{
    [Fact]
    public void TheMoonFishCrossesTheFieldAndATapMakesItChaseTheDonutInsteadOfDying()
    {
        var play = new Play();
        Fish moon = Play.Spawn("Moon Fish", SingletonSemiGod<Spawner>.Instance.moonFishSpawn.position);
        play.Wait(1);
        // After one second the Moon Fish must have moved past z = -7 while its x stays inside [-2,
        // 2], the central lane.
        Assert.True(moon.transform.position.z > -7);
        Assert.True(Mathf.Clamp(moon.transform.position.x, -2, 2) == moon.transform.position.x);

        // A tap leaves the Moon Fish with one life instead of destroying it.
        play.TapOn(moon.transform.position);
        Assert.Equal(1, moon.life);
        play.Wait(6);
        // Health is assumed to start at 100, so after six more seconds exactly one bite of the
        // Moon Fish's damage must have landed.
        Assert.Equal(100 - moon.damage, PlayerManager.Instance.Health);
    }

    [Fact]
    public void TheSpeedFishBuffsTheFishAroundItUntilItDies()
    {
        var play = new Play();
        Fish speedFish = Play.Spawn("Speed Fish", new Vector3(-4, 1.5f, -4));
        Fish fish = Play.Spawn("Fish", new Vector3(-4, 1.5f, -5));
        // The ordinary fish sits one unit from the Speed Fish, and 0.1 s is enough for it to get a
        // positive multiplier, a trail and the outline layer.
        play.Wait(0.1f);

        Assert.True(fish.speedMultiplier > 0);
        Assert.True(fish.GetComponent<TrailRenderer>().emitting);
        Assert.Equal(Build.Outline, fish.GetComponentInChildren<MeshRenderer>().gameObject.layer);

        speedFish.Die(Fish.HurtMode.Touch);
        // All three effects must be undone within half a second of the Speed Fish's death.
        play.Wait(0.5f);
        Assert.Equal(0, fish.speedMultiplier);
        Assert.False(fish.GetComponent<TrailRenderer>().emitting);
        Assert.Equal(Build.Action, fish.GetComponentInChildren<MeshRenderer>().gameObject.layer);
    }

    [Fact]
    public void FishBonus2OnceHitSwingsOnTheDonutAndFishBonus3ChargesNearIt()
    {
        var play = new Play();
        play.Run("press godmode");
        Fish swinging = Play.Spawn("FishBonus2", new Vector3(-4, 1.5f, 4));
        Fish charging = Play.Spawn("FishBonus3", new Vector3(-3, 1.5f, -4));
        play.Wait(0.1f);
        Vector3 start = swinging.transform.position;
        play.Wait(1);
        // The distance covered in one second must equal movementSpeed times GlobalSpeed to one
        // decimal place; for example, a speed of 2 and a GlobalSpeed of 1.5 give 3 units.
        Assert.Equal(swinging.movementSpeed * GameManager.Instance.GlobalSpeed, Vector3.Distance(start, swinging.transform.position), 1);
        play.TapOn(swinging.transform.position);
        // Straight after the tap, with no Wait, its x already matches the donut's x.
        Assert.Equal(PlayerManager.Instance.transform.position.x, swinging.transform.position.x, 1);
        play.Wait(0.5f);
        Assert.True(swinging.HittedPlayer);

        float before = charging.movementSpeed;
        // Four seconds near the donut must raise its speed and lower its swipe weakness.
        play.Wait(4);
        Assert.True(charging.movementSpeed > before);
        Assert.Equal(Fish.SwipeWeakness.Low, charging.swipeWeakness);
        float charged = charging.life;
        play.TapOn(charging.transform.position);
        play.Wait(0.1f);
        // A single tap takes exactly one life off whatever life it had built up.
        Assert.Equal(charged - 1, charging.life);
    }

    [Fact]
    public void AFishBonus2SwipedOffTheSeaDropsOneCoin()
    {
        var play = new Play();
        Fish fish = Play.Spawn("FishBonus2", new Vector3(-4, 1.5f, -6));
        play.SwipeThrough(fish.transform.position);
        play.Wait(1);

        // This relies on Unity's bool conversion, which is false once the object is destroyed.
        Assert.False(fish);
        Assert.Single(Engine.Objects, o => o.name == "Coin(Clone)");
    }
}
