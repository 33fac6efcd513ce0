/*
 * Tests power-ups and the donut's states through PlayerManager. It covers power-ups dropped by
 * Drop Fish, each StateData from Assets applied with SetState, the area touch, the two state slots
 * and drop chances. It also covers the Ball Fish poison and Ink Fish ink that stop taps from
 * hurting fish. A tap that did no damage shows up as a fish still at 2 lives. The overlay held by
 * GameManager.activeEffect takes the active state's colour shade.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Power-ups, their states, poison and ink.</summary>
public class PowerUpTests
{
    static GameObject Overlay => GameManager.Instance.activeEffect;

    /// <summary>A Drop Fish whose power-ups each drop with the given chance in percent.</summary>
    static FishDrop DropFish(Vector3 position, float chance)
    {
        var fish = (FishDrop)Play.Spawn("Drop Fish", position);
        // Sets every entry's chance, where 100 is expected to drop and -1 never to.
        for (int i = 0; i < fish.powerUps.Length; i++) fish.powerUps[i].probabilityToSpawn = chance;
        return fish;
    }

    [Fact]
    public void ADropFishPowerUpRisesToAirAndTheDonutSwipedUnderItTakesItsState()
    {
        var play = new Play();
        play.Run("press godmode");
        FishDrop fish = DropFish(new Vector3(2, 1.5f, 2.5f), 100);
        play.Wait(0.1f);
        play.TapOn(fish.transform.position);
        play.TapOn(fish.transform.position);
        play.Wait(1.5f);

        GameObject powerUp = GameObject.FindGameObjectWithTag("Power-Up");
        Assert.True(powerUp.GetComponent<GoToAir>().ReachedAir);
        StateData state = powerUp.GetComponent<StateSetter>().stateData;
        // A swipe across fixed pixels, from x 540 to 300 at row 1526, brings the donut under the
        // risen power-up, which is taken and applies its state.
        play.Run("swipe 540 1526 300 1526");
        play.Wait(0.1f);

        Assert.False(powerUp);
        Assert.Equal(1, AchievementManager.countPowerUp);
        Assert.True(Overlay.activeSelf);
        Assert.Equal(state.activeColorShade, Overlay.GetComponent<Image>().color);
        // The overlay turns off once the state's duration has passed.
        play.Wait(state.duration);
        Assert.False(Overlay.activeSelf);
    }

    [Fact]
    public void RegenerateImmunityAndSlowFishTakeEffectAndAreUndoneAtTheirEnd()
    {
        var play = new Play();
        PlayerManager donut = PlayerManager.Instance;
        donut.Hurt(50);
        // Regenerate adds effectValue to health at once, so from 50 health becomes 50 +
        // effectValue.
        donut.SetState(Assets.Regenerate, true);
        Assert.Equal(50 + Assets.Regenerate.effectValue, donut.Health);

        donut.SetState(Assets.Immunity, true);
        play.Wait(0.1f);
        Assert.True(donut.godMode);
        // Immunity turns on godMode and swaps the default mesh's material, and both are undone
        // after its duration.
        Assert.Equal("Donut Immortal", donut.defaultDonutMesh.GetComponent<MeshRenderer>().material.name);
        play.Wait(Assets.Immunity.duration);
        Assert.False(donut.godMode);
        Assert.Equal("Donut", donut.defaultDonutMesh.GetComponent<MeshRenderer>().material.name);

        float speed = GameManager.Instance.GlobalSpeed;
        donut.SetState(Assets.SlowFish, true);
        // SlowFish multiplies GlobalSpeed by effectValue. After it ends, speed is only required to
        // be at least what it was, since waves can raise it in the meantime.
        Assert.Equal(speed * Assets.SlowFish.effectValue, GameManager.Instance.GlobalSpeed, 3);
        play.Wait(Assets.SlowFish.duration + 0.1f);
        Assert.True(GameManager.Instance.GlobalSpeed >= speed);
    }

    [Fact]
    public void AreaTouchHurtsEveryFishAroundTheTappedPoint()
    {
        var play = new Play();
        Fish left = Play.Spawn("Fish", new Vector3(-4, 1.5f, 1));
        Fish right = Play.Spawn("Fish", new Vector3(-4, 1.5f, -1));
        Fish far = Play.Spawn("Fish", new Vector3(-4, 1.5f, -6));
        PlayerManager.Instance.SetState(Assets.AreaTouch, true);
        // The tap at z 0 hits the fish at z 1 and -1, each losing one of its two lives, but not
        // the one at -6.
        play.TapOn(new Vector3(-4, 1.5f, 0));

        Assert.Equal(1, left.life);
        Assert.Equal(1, right.life);
        Assert.Equal(2, far.life);
        play.Wait(Assets.AreaTouch.duration);
        Assert.False(PlayerManager.Instance.aoeTouch);
    }

    [Fact]
    public void AGoodAndABadStateRunAtOnceAndANewOneEndsTheOldInItsSlot()
    {
        var play = new Play();
        PlayerManager donut = PlayerManager.Instance;
        donut.SetState(Assets.Immunity, true);
        // As the test uses it, the second argument separates a good state (true) from a bad one
        // (false). Immunity and Stun run side by side, with Stun shown as Poisoned.
        donut.SetState(Assets.Stun, false);
        Assert.True(donut.Poisoned && donut.godMode);
        play.Wait(Assets.Stun.duration + 0.1f);
        Assert.False(donut.Poisoned);
        Assert.True(donut.godMode);

        // A new good state ends Immunity, which held the same slot.
        donut.SetState(Assets.AreaTouch, true);
        Assert.False(donut.godMode);
        Assert.True(donut.aoeTouch);
    }

    [Fact]
    public void APowerUpNotTakenExpiresAndADropNeedsItsChance()
    {
        var play = new Play();
        FishDrop never = DropFish(new Vector3(-4, 1.5f, 6), -1);
        FishDrop always = DropFish(new Vector3(-4, 1.5f, -6), 100);
        FishDrop none = DropFish(new Vector3(-4, 1.5f, 0), 100);
        // An empty powerUps array must log a message, not throw.
        none.powerUps = new FishDrop.SpawnablePowerUp[0];
        play.Wait(0.1f);
        never.Die(Fish.HurtMode.Touch);
        always.Die(Fish.HurtMode.Touch);
        none.Die(Fish.HurtMode.Touch);
        play.Wait(0.1f);
        Assert.Contains("Power Ups array has no elements", play.Output.ToString());
        Assert.DoesNotContain("[Exception]", play.Output.ToString());

        GameObject powerUp = GameObject.FindGameObjectWithTag("Power-Up");
        Assert.Single(Engine.Objects, o => o.CompareTag("Power-Up"));
        // Only the fish set to 100 at z -6 yields a power-up, which sits at negative z and
        // disappears within 4 s if not taken.
        Assert.True(powerUp.transform.position.z < 0);
        play.Wait(4);
        Assert.False(powerUp);
    }

    [Fact]
    public void ABallFishThatBitAndLeftPoisonsTheDonutSoTapsOnlyShowTheVenom()
    {
        var play = new Play();
        Fish ball = Play.Spawn("Ball Fish", new Vector3(5, 1.5f, 0));
        // Tapping a Ball Fish creates a Venom Burst.
        play.TapOn(ball.transform.position);
        Assert.NotNull(Play.Find("Venom Burst(Clone)"));
        while (ball) play.Wait(0.5f);

        // Once the Ball Fish has bitten and left, the donut is poisoned, with one vibration and
        // one Stun sound. Taps then only show Venom Touch and leave fish at 2 lives until Stun's
        // duration ends.
        Assert.True(PlayerManager.Instance.Poisoned);
        Assert.Equal(1, play.Printed("[Vibrate]"));
        Assert.Equal(1, play.Printed("[Sound] Stun at 1.00"));
        Fish fish = Play.Spawn("Fish", new Vector3(-4, 1.5f, 0));
        play.TapOn(fish.transform.position);
        Assert.Equal(2, fish.life);
        Assert.NotNull(Play.Find("Venom Touch(Clone)"));
        Assert.True(Play.Find("Venom Overlay").activeSelf);

        play.Wait(Assets.Stun.duration);
        fish = Play.Spawn("Fish", new Vector3(-4, 1.5f, -5));
        play.TapOn(fish.transform.position);
        Assert.Equal(1, fish.life);
    }

    [Fact]
    public void InkFromAnInkFishStopsTapsUntilItGoesAndARubLeavesMasks()
    {
        var play = new Play();
        play.Run("press godmode");
        Fish inkFish = Play.Spawn("Ink Fish", new Vector3(5, 1.5f, 0));
        while (inkFish) play.Wait(0.5f);
        // The ink left by the Ink Fish blocks taps, so the fish keeps both lives.
        InkFish5 ink = Object.FindObjectOfType<InkFish5>();
        Fish fish = Play.Spawn("Fish", new Vector3(-4, 1.5f, 0));
        play.TapOn(fish.transform.position);
        Assert.Equal(2, fish.life);

        // A one-second rub leaves Ink Mask objects but the ink stays. Rubbing for autoDeleteTime
        // removes it, and taps hurt fish again.
        play.Run("swipe 300 300 800 500 1");
        Assert.Contains(Engine.Objects, o => o.name == "Ink Mask(Clone)");
        Assert.True(ink);
        play.Run($"swipe 300 300 800 500 {ink.autoDeleteTime}");
        Assert.False(ink);
        fish = Play.Spawn("Fish", new Vector3(-4, 1.5f, -5));
        play.TapOn(fish.transform.position);
        Assert.Equal(1, fish.life);
    }
}
