/*
 * Builds the achievement screen as one UI tree under a root object and hands each card to the
 * Achievement component through its named fields. Build clears Build's shared tables first, gives
 * the component the nine groups from Assets, then calls Cards once per group. Each card's lock is
 * registered in Build.Overlays so the host can read whether it is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Achievement scene (AchievementManager loads it on P): one card for each of the 25
/// achievements, each with its image, title, description and lock overlay, in that child order.
/// </summary>
public static class AchievementScene
{
    public static void Build()
    {
        Begin();
        GameObject screen = new GameObject("Achievement Screen", typeof(RectTransform));
        Achievement achievement = screen.AddComponent<Achievement>();
        achievement.achiTouch = Assets.Touch;
        achievement.AchiSwipe = Assets.Swipe;
        achievement.AchiBoss1 = Assets.Boss1;
        achievement.AchiBoss2 = Assets.Boss2;
        achievement.AchiCoin = Assets.Coin;
        achievement.AchiCoinTotal = Assets.CoinTotal;
        achievement.AchiMoonFish = Assets.MoonFish;
        achievement.AchiFishBonus = Assets.FishBonus;
        achievement.AchiPowerUp = Assets.PowerUp;

        Cards(achievement, screen, "Touch", "panel", "panel2", "panel3");
        Cards(achievement, screen, "Swipe", "panelSwipe1", "panelSwipe2", "panelSwipe3");
        Cards(achievement, screen, "Boss1", "panelBoss1Ach1", "panelBoss1Ach2", "panelBoss1Ach3");
        Cards(achievement, screen, "Boss2", "panelBoss2Ach1", "panelBoss2Ach2", "panelBoss2Ach3");
        Cards(achievement, screen, "Coin", "panelCoin1", "panelCoin2", "panelCoin3");
        Cards(achievement, screen, "CoinTotal", "panelCoinTotal1", "panelCoinTotal2", "panelCoinTotal3");
        Cards(achievement, screen, "MoonFish", "panelMoonFish");
        Cards(achievement, screen, "FishBonus", "panelFishBonus1", "panelFishBonus2", "panelFishBonus3");
        Cards(achievement, screen, "PowerUp", "panelPowerUp1", "panelPowerUp2", "panelPowerUp3");
    }

    static void Cards(Achievement achievement, GameObject screen, string group, params string[] fields)
    {
        // The number of cards comes from the length of the params array. Touch gets three (Touch 1
        // to Touch 3) and MoonFish only one, so the screen has 8 × 3 + 1 = 25 cards.
        for (int i = 0; i < fields.Length; i++)
        {
            GameObject card = screen.Child(group + " " + (i + 1), rect: true);
            card.Child("Image", rect: true).AddComponent<RawImage>();
            card.Text(group + " " + (i + 1) + " Title");
            card.Text(group + " " + (i + 1) + " Description");
            // The lock is added to Overlays directly rather than through Build.Overlay, so it
            // stays active as created instead of starting hidden.
            Overlays.Add(card.Child("Lock " + group + " " + (i + 1), rect: true));
            // Set writes the field by name through reflection, so a misspelt field name throws
            // ArgumentException while the scene is built.
            achievement.Set(fields[i], card);
        }
    }
}
