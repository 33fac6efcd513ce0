/*
 * Creates every shared asset once, in static field initializers, as named ScriptableObject
 * instances or bare Unity objects that carry only a name. Group, State, Sound and MakeLang fill
 * these objects field by field. The language data goes through Build.Set because its fields are
 * written by name. The scene builders read these static fields and dictionaries, so every scene
 * built in one run shares the same instances.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The project's assets, made once at start as Unity loads them: the cards of the compendium, the
/// achievement groups, the power-up states, the translations, the sounds and the materials. Art is a
/// blank placeholder with only a name.
/// </summary>
public static class Assets
{
    /// <summary>Card of each fish and boss, by prefab name.</summary>
    public static readonly Dictionary<string, CardData> Cards = new[]
    {
        "Fish", "Father Fish", "Ball Fish", "Drop Fish", "Moon Fish", "Speed Fish", "Ink Fish", "FishBonus2", "FishBonus3", "Boss 1",
    }.ToDictionary(n => n, n => Named<CardData>("Card " + n));

    /// <summary>
    /// Each threshold becomes one tier. Touch has three, so it gets three titles (Tapper I, Tapper
    /// II, Tapper III), three descriptions and three textures.
    /// </summary>
    public static readonly SOAchievement Touch = Group("Touch", new[] { 3, 10, 30 }, "Tapper", "Kill {0} fish with a tap");
    public static readonly SOAchievement Swipe = Group("Swipe", new[] { 3, 10, 30 }, "Sweeper", "Swipe {0} fish off the sea");
    public static readonly SOAchievement Boss1 = Group("Boss 1", new[] { 1, 3, 5 }, "Crab Hunter", "Beat the first boss {0} times");
    public static readonly SOAchievement Boss2 = Group("Boss 2", new[] { 1, 3, 5 }, "Coral Breaker", "Beat the second boss {0} times");
    public static readonly SOAchievement Coin = Group("Coin", new[] { 3, 20, 50 }, "Collector", "Collect {0} coins in a game");
    public static readonly SOAchievement CoinTotal = Group("Coin Total", new[] { 10, 50, 100 }, "Treasurer", "Reach a best of {0} coins");
    public static readonly SOAchievement MoonFish = Group("Moon Fish", new[] { 1 }, "Moonstruck", "Tap the moon fish");
    /// <summary>
    /// This group's description uses {1}, the tier number, rather than {0}, because its thresholds
    /// are all 1. Tier 2 therefore reads "Meet bonus fish number 2".
    /// </summary>
    public static readonly SOAchievement FishBonus = Group("Fish Bonus", new[] { 1, 1, 1 }, "Spotter", "Meet bonus fish number {1}");
    public static readonly SOAchievement PowerUp = Group("Power-Up", new[] { 1, 5, 10 }, "Powered", "Take {0} power-ups");

    /// <summary>
    /// global:: is needed here because the method named State in this class hides the State type in
    /// an expression. The arguments are duration, then effect value: Stun is 3 and 0, Regenerate 1
    /// and 30, SlowFish 5 and 0.5, and every shade has alpha 0.4.
    /// </summary>
    public static readonly StateData Stun = State(global::State.Type.Stun, 3, 0, new Color(0.4f, 0.8f, 0.2f, 0.4f));
    public static readonly StateData Regenerate = State(global::State.Type.Regenerate, 1, 30, new Color(1, 0.4f, 0.6f, 0.4f));
    public static readonly StateData Immunity = State(global::State.Type.Immunity, 5, 0, new Color(1, 0.85f, 0.2f, 0.4f));
    public static readonly StateData AreaTouch = State(global::State.Type.AreaTouch, 5, 0, new Color(1, 0.3f, 0.1f, 0.4f));
    public static readonly StateData SlowFish = State(global::State.Type.SlowFish, 5, 0.5f, new Color(0.3f, 0.5f, 1, 0.4f));

    /// <summary>The Menu's texts: 0 Compendium, 1 Fishdex (one name in every language), 2 Language.</summary>
    public static readonly LangData Lang = MakeLang();

    /// <summary>One sound for each event the AudioManager plays, by its field name.</summary>
    public static readonly Dictionary<string, Audio> Sounds = new Dictionary<string, string>
    {
        ["swipe"] = "Swipe", ["touchEmpy"] = "Touch Miss", ["coinCollection"] = "Coin", ["touchFish"] = "Touch Fish",
        ["gameOver"] = "Game Over", ["pUInvicibility"] = "Invincibility", ["pULife"] = "Life", ["PowerupAttack"] = "Attack",
        ["raccoltaPU"] = "Power-Up Pickup", ["stun"] = "Stun", ["inchiostro"] = "Ink", ["damage"] = "Damage",
        ["dieFish"] = "Fish Death", ["dieSwipe"] = "Swipe Death", ["fishBonus2"] = "Fish Bonus 2", ["fishBonus3"] = "Fish Bonus 3",
    }.ToDictionary(p => p.Key, p => Sound(p.Value));

    /// <summary>
    /// GameScene looks these up by composed names such as "Donut " + health + " Immortal". Each
    /// donut stage (75, 50, 25) therefore needs both a plain entry and an Immortal entry here.
    /// </summary>
    public static readonly Dictionary<string, Material> Materials = new[]
    {
        "Donut", "Donut Immortal", "Donut 75", "Donut 75 Immortal", "Donut 50", "Donut 50 Immortal", "Donut 25", "Donut 25 Immortal", "Fish",
    }.ToDictionary(n => n, n => new Material { name = n });

    /// <summary>
    /// Every asset in this class is created through here, so each gets a name with its kind as a
    /// prefix, such as Card, Achievement, State or Sfx.
    /// </summary>
    static T Named<T>(string name) where T : ScriptableObject, new()
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    static SOAchievement Group(string name, int[] thresholds, string title, string description)
    {
        SOAchievement group = Named<SOAchievement>("Achievement " + name);
        group.num = thresholds;
        group.title = thresholds.Select((n, i) => title + " " + new string('I', i + 1)).ToArray();
        // string.Format receives both the threshold as {0} and the 1-based tier as {1}. For Coin,
        // tier 2 becomes "Collect 20 coins in a game".
        group.description = thresholds.Select((n, i) => string.Format(description, n, i + 1)).ToArray();
        // Texture names are 1-based and use the group's display name, for example Coin Total 1,
        // Coin Total 2 and Coin Total 3.
        group.image = thresholds.Select((n, i) => new Texture { name = name + " " + (i + 1) }).ToArray();
        return group;
    }

    static StateData State(State.Type type, float duration, float value, Color shade)
    {
        StateData data = Named<StateData>("State " + type);
        data.type = type;
        // Every state built here is marked as timed, including Regenerate with a duration of 1.
        data.hasDuration = true;
        data.duration = duration;
        data.effectValue = value;
        data.activeColorShade = shade;
        return data;
    }

    static Audio Sound(string clip)
    {
        Audio audio = Named<Audio>("Sfx " + clip);
        // Each sound holds exactly one clip, a bare AudioClip with only its name, at full volume.
        audio.clips = new[] { new AudioClip { name = clip } };
        audio.volume = 1;
        return audio;
    }

    static LangData MakeLang()
    {
        LangData lang = Named<LangData>("LangData Menu");
        // These LangData fields are written through Set by field name, so private serialized
        // fields work as well.
        lang.Set("defaultLanguage", LangData.ShortCode.EN);
        // Each Text call adds one entry, and its position is the stringId that MenuScene passes to
        // Lang. Inserting an entry shifts the ids 0, 1 and 2 used there.
        lang.Set("strings", new[]
        {
            Text("Compendium", ("EN", "Compendium"), ("IT", "Compendio")),
            Text("Fishdex", ("EN", "Fishdex")),
            Text("Language", ("EN", "Language"), ("IT", "Lingua")),
        });
        return lang;
    }

    /// <summary>
    /// Language codes go through Enum.Parse, so a code that is not a LangData.ShortCode member
    /// throws when Assets is first used.
    /// </summary>
    static LangData.LangString Text(string defaultString, params (string code, string text)[] translations)
        => new LangData.LangString().Set("defaultString", defaultString).Set("translations", translations
            .Select(t => new LangData.LangTranslation()
                .Set("shortCode", System.Enum.Parse<LangData.ShortCode>(t.code))
                .Set("translation", t.text))
            .ToArray());
}
