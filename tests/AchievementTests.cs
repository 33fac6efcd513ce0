/*
 * Exercises the achievement system through fresh Play sessions. AchievementManager's static
 * counters are driven either by real taps or by writing them directly. After a short wait, the
 * test reads the matching static flags on Achievement or the lock objects on the Achievement
 * screen. Every new Play sets each public static bool on Achievement back to false, so flags set
 * in one test cannot carry into the next. The coin-total test points two starts at one prefs file
 * to check that the best total under the TotalCoin key survives a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Achievement tiers, the best coin total, the Achievement screen and the bonus fish
/// flags.</summary>
public class AchievementTests
{
    [Fact]
    public void TapKillsUnlockTheirTierAndKeyPShowsItsCardWithoutTheLock()
    {
        var play = new Play();
        // Kills exactly as many fish as the first Touch tier asks for, each at its own z (-5, -2,
        // 1, ...) so the fish are spread apart.
        for (int i = 0; i < Assets.Touch.num[0]; i++)
        {
            Fish fish = Play.Spawn("Fish", new Vector3(-4, 1.5f, -5 + 3 * i));
            // Two taps per fish, since a plain Fish starts with two lives and one tap leaves it at
            // 1.
            play.TapOn(fish.transform.position);
            play.TapOn(fish.transform.position);
        }
        play.Wait(0.1f);
        Assert.True(Achievement.touch1);

        // The P key switches to the Achievement scene, which is expected to contain an
        // AchievementManager and an AudioManager.
        play.Run("key P");
        Assert.Equal("Achievement", SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<AchievementManager>());
        Assert.NotNull(Object.FindObjectOfType<AudioManager>());
        play.Wait(0.1f);
        GameObject card = Play.Find("Touch 1");
        Assert.Equal(Assets.Touch.title[0], Play.Text("Touch 1 Title"));
        Assert.Equal(Assets.Touch.description[0], Play.Text("Touch 1 Description"));
        Assert.Equal(Assets.Touch.image[0], card.transform.GetChild(0).GetComponent<RawImage>().texture);
        // Only the reached tier's lock is hidden, while the second Touch tier stays locked.
        Assert.False(Play.Find("Lock Touch 1").activeSelf);
        Assert.True(Play.Find("Lock Touch 2").activeSelf);

        // Setting a counter while the Achievement screen is open is enough to clear that tier's
        // lock after one frame.
        AchievementManager.countSwipe = Assets.Swipe.num[0];
        play.Wait(0.1f);
        Assert.False(Play.Find("Lock Swipe 1").activeSelf);
    }

    [Fact]
    public void EachCounterUnlocksTheTiersItHasReached()
    {
        var play = new Play();
        // One short of the second Touch tier, so touch2 stays false until the count goes up by 2
        // below, one past the threshold.
        AchievementManager.count = Assets.Touch.num[1] - 1;
        // Each counter is set exactly at a chosen tier, which unlocks that tier and those below it
        // but none above. For example, countSwipe at the third threshold gives swipe1 and swipe3,
        // and countBoss1 at the first gives boss1A but not boss1B.
        AchievementManager.countSwipe = Assets.Swipe.num[2];
        AchievementManager.countBoss1 = Assets.Boss1.num[0];
        AchievementManager.countBoss2 = Assets.Boss2.num[1];
        AchievementManager.countCoin = Assets.Coin.num[0];
        AchievementManager.countPowerUp = Assets.PowerUp.num[2];
        play.Wait(0.1f);

        Assert.False(Achievement.touch2);
        Assert.True(Achievement.swipe3 && Achievement.boss1A && Achievement.boos2B && Achievement.coin1 && Achievement.powerUp3);
        Assert.True(Achievement.swipe1 && Achievement.boos2A && Achievement.powerUp1);
        Assert.False(Achievement.boss1B || Achievement.boos2C || Achievement.coin2);
        AchievementManager.count += 2;
        play.Wait(0.1f);
        Assert.True(Achievement.touch2);
    }

    [Fact]
    public void TheBestCoinTotalIsKeptAcrossStartsAndOnlyABetterRunUnlocksATierAgain()
    {
        // One temp file serves as the PlayerPrefs path for both starts, so the second Play reads
        // what the first saved.
        string prefs = System.IO.Path.GetTempFileName();
        new Play(prefs: prefs);
        AchievementManager.countCoin = Assets.CoinTotal.num[0];
        Engine.Frame(0.1f);
        Assert.True(Achievement.coinTotal1);

        // The second start clears every Achievement flag but keeps the saved best coin total.
        new Play(prefs: prefs);
        Assert.Equal(Assets.CoinTotal.num[0], PlayerPrefs.GetInt("TotalCoin"));
        AchievementManager.countCoin = Assets.CoinTotal.num[0];
        Engine.Frame(0.1f);
        // Matching the saved best does not unlock the first tier again; the count has to reach the
        // next threshold.
        Assert.False(Achievement.coinTotal1);
        AchievementManager.countCoin = Assets.CoinTotal.num[1];
        Engine.Frame(0.1f);
        Assert.True(Achievement.coinTotal2);
        Assert.Equal(Assets.CoinTotal.num[1], PlayerPrefs.GetInt("TotalCoin"));
    }

    [Fact]
    public void SpawnedBonusFishAndATappedMoonFishSetTheirFlags()
    {
        var play = new Play();
        // God mode keeps Hurt from lowering the donut's health during the run.
        play.Run("press godmode");
        Fish moon = Play.Spawn("Moon Fish", new Vector3(-2, 1.5f, -6));
        Play.Spawn("FishBonus2", new Vector3(-8, 1.5f, 5));
        Play.Spawn("FishBonus3", new Vector3(-8, 1.5f, -5));
        play.Wait(0.1f);
        // All three bonus flags are set after one frame, though these fish were only spawned and
        // not tapped.
        Assert.True(Achievement.FishBonus1 && Achievement.FishBonus2 && Achievement.FishBonus3);

        // A single tap on the Moon Fish sets moonFish, with no wait.
        play.TapOn(moon.transform.position);
        Assert.True(Achievement.moonFish);
    }
}
