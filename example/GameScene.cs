/*
 * Builds the Game scene in two parts: BuildCommon creates the camera, donut, UI, input, audio and
 * the shared fish, coin and power-up prefabs into a Common record, and Build then adds the
 * Game-only objects. The order matters because later objects copy references from earlier ones.
 * DeathEffect and Coin must exist before NewFish stores them in a fish, and PowerUps must exist
 * before NewDropFish. The fish and bosses end up as prefabs and are handed to the Spawner in two
 * PhaseData entries. Buttons, panels and overlays go into Build's tables for the host.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Game scene: +x is up the screen (the sea's surface, "Air", is at the top), z across it, and
/// the fish swim in the plane y = 1.5 from the deep towards the donut.
/// </summary>
public static class GameScene
{
    /// <summary>What the Game and Tutorial scenes share.</summary>
    public class Common
    {
        public GameObject Donut;
        public GameObject Canvas;
        /// <summary>
        /// Four Fish Exit transforms: two at x = -18 with z = ±5, and two at x = 0 with z = ±14.
        /// </summary>
        public Transform[] ExitPoints;
        public GameObject Coin;
        public GameObject DeathEffect;
        /// <summary>
        /// The plain Fish prefab. It is reused as both phases' base fish, as the Father's sons and
        /// as Boss 1's minions.
        /// </summary>
        public GameObject Fish;
        public GameObject BallFish;
        /// <summary>Regenerate, Immunity, AreaTouch and SlowFish.</summary>
        public GameObject[] PowerUps;
    }

    public static void Build()
    {
        Begin();
        // Called after Begin because BuildCommon fills Buttons, Panels and Overlays.
        Common common = BuildCommon();

        Make("PosInk", new Vector3(0, 1.5f, 0), tag: "PosInk");
        GameObject chest = Make("Chest", new Vector3(-12, 1.5f, -6));
        chest.AddComponent<Chest>();
        chest.AddComponent<Floating>().floatCurve = Curve();
        Panels.Add(chest.GetComponent<Animator>());

        // Two boss entrance points mirrored across the screen at z = -8.5 and z = 8.5, slightly
        // above the middle at x = 2.
        foreach (float z in new[] { -8.5f, 8.5f })
        {
            Make("Boss Entrance", new Vector3(2, 1.5f, z)).AddComponent<BossEntrancePoint>();
        }

        AchievementManager achievements = Make("Achievements", Vector3.zero).AddComponent<AchievementManager>();
        // These are the same Assets objects that the Achievement screen gets, so both read one set
        // of groups.
        achievements.achiSO = Assets.Touch;
        achievements.achiSwipe = Assets.Swipe;
        achievements.Boss1 = Assets.Boss1;
        achievements.Boss2 = Assets.Boss2;
        achievements.Coin = Assets.Coin;
        achievements.CoinTotal = Assets.CoinTotal;
        achievements.MoonFish = Assets.MoonFish;
        achievements.PowerUp = Assets.PowerUp;

        // Father Fish has life 3, damage 10 and speed 1.5. Its sons are the plain fish prefab,
        // with a minimum of 2 and a maximum of 3.
        GameObject fatherFish = NewFish<BaseFish>("Father Fish", 3, 10, 1.5f, common);
        Father father = fatherFish.AddComponent<Father>();
        father.sonsPrefab = common.Fish;
        father.sonsMinimum = 2;
        father.sonsMaximum = 3;

        GameObject moonFish = NewFish<MoonFish>("Moon Fish", 1, 15, 2, common);
        MoonFish moon = moonFish.GetComponent<MoonFish>();
        // GetChild(0) is the Mesh child that NewFish adds, so NewFish must keep creating the mesh
        // before any other child.
        moon.mesh = moonFish.transform.GetChild(0).gameObject;
        moon.movementCurve = Curve();

        GameObject speedFish = NewFish<BaseFish>("Speed Fish", 2, 10, 2, common);
        speedFish.AddComponent<SpeedFish>().Set("buffRadius", 3f).Set("buffMultiplier", 0.5f);

        // The build order is the mask, then the ink that references the mask, then the Ink Fish
        // that references the ink. Each target must exist before it is set.
        GameObject mask = Make("Ink Mask", Vector3.zero).Prefab();
        GameObject ink = Make("Ink", Vector3.zero);
        // A trigger 4 by 4 in the fish plane and 1 deep.
        ink.Box(new Vector3(4, 1, 4), true);
        ink.AddComponent<InkFish5>().Set("maskPrefab", mask);
        ink.Prefab();
        GameObject inkFish = NewFish<PesceCinque>("Ink Fish", 2, 5, 2, common);
        inkFish.GetComponent<PesceCinque>().Set("inkPrefab", ink);

        GameObject bonus2 = NewFish<FishBonus2>("FishBonus2", 3, 10, 1.5f, common);
        FishBonus2 swinging = bonus2.GetComponent<FishBonus2>();
        swinging.transformp = common.Donut.transform;
        swinging.speedRotation = 180;
        swinging.radiusZ = 2;
        // The pesce field takes the Mesh child at index 0, the same child Moon Fish uses.
        swinging.Set("pesce", bonus2.transform.GetChild(0).gameObject);

        GameObject bonus3 = NewFish<FishBonus3>("FishBonus3", 2, 10, 1.5f, common);
        bonus3.GetComponent<FishBonus3>().Set("newLife", 4f).Set("newSpeed", 6f).Set("newDamage", 20f)
            .Set("newSwipeWeakness", global::Fish.SwipeWeakness.Low).Set("timeDelta", 3f).Set("distanceToTriggerCharge", 10f);

        // Every power-up of the Drop Fish gets probabilityToSpawn 50.
        GameObject dropFish = NewDropFish(common, 50);

        // Boss 1 is built by hand rather than through NewFish. It gets tag Boss 1, the Action
        // layer, a solid 3 by 1 box, a mesh with a null material, and a minion spawn point 1.5
        // down the screen.
        GameObject boss1 = Make("Boss 1", Vector3.zero, tag: "Boss 1", layer: Action);
        boss1.Box(new Vector3(3, 1, 1), false);
        GameObject bossMesh = boss1.Mesh("Boss Mesh", null).gameObject;
        GameObject minionSpawn = boss1.Child("Minion Spawn", new Vector3(-1.5f, 0, 0));
        // The card comes from Assets.Cards under the key "Boss 1". Set converts the int values
        // here, such as maxHealth 5, to a primitive field's type, just as it does for Boss 2's
        // float 3f.
        boss1.AddComponent<Boss1>().Set("card", Assets.Cards["Boss 1"]).Set("mesh", bossMesh)
            .Set("minionSpawnPosition", minionSpawn.transform).Set("minionPrefab", common.Fish)
            .Set("spawnDelta", 2f).Set("deltaDecrementPerSecond", 0.1f).Set("minimumSpawnDelta", 0.6f)
            .Set("maxHealth", 5).Set("coinToDropPrefab", common.Coin).Set("coinsToDrop", 5).Set("dropDelta", 0.2f);
        boss1.Prefab();

        GameObject coral = Make("Coral", Vector3.zero);
        coral.Box(new Vector3(0.5f, 0.5f, 0.5f), false);
        // Coral is a small solid box with damage 1. It is made a prefab before Boss 2 takes it as
        // prefabCoral with maxPrefab 3.
        coral.AddComponent<CoralBehaviour>().damage = 1;
        coral.AddComponent<TrailRenderer>();
        coral.Prefab();
        GameObject boss2 = Make("Boss 2", Vector3.zero);
        boss2.AddComponent<BossTwo>().Set("maxHealth", 3f).Set("prefabCoral", coral).Set("maxPrefab", 3);
        boss2.GetComponent<BoxCollider>().size = new Vector3(4, 2, 4);
        boss2.Prefab();

        // The spawner sits at x = -12, the bottom of the screen, level with the chest. The Moon
        // Fish spawn point is 8 units across the screen.
        Spawner spawner = Make("Spawner", new Vector3(-12, 1.5f, 0)).AddComponent<Spawner>();
        spawner.moonFishSpawn = Make("Moon Fish Spawn", new Vector3(0, 1.5f, -8)).transform;
        spawner.exitPoints = common.ExitPoints;
        // Extra takes a start and a gain. In Phase 1 the extras start at 5 or 10 and gain 10. In
        // Phase 2 the three extras start at 20 and gain 20. Only Phase 1 has progression.
        spawner.Set("phases", new List<PhaseData>
        {
            Phase("Phase 1", common.Fish, boss1, true,
                Extra(fatherFish, 10, 10), Extra(common.BallFish, 10, 10), Extra(dropFish, 10, 10),
                Extra(moonFish, 5, 10), Extra(speedFish, 10, 10), Extra(inkFish, 5, 10)),
            Phase("Phase 2", common.Fish, boss2, false,
                Extra(bonus2, 20, 20), Extra(bonus3, 20, 20), Extra(dropFish, 20, 20)),
        });
    }

    /// <summary>The camera, the donut, the GameManager with its HUD, the input, the audio, the
    /// Destroyer, the exit points, the Money Counter, Air, and the prefabs both scenes spawn.</summary>
    public static Common BuildCommon()
    {
        var common = new Common();

        // The camera is 25 units above the fish plane and looks straight down. Euler(90, 90, 0)
        // turns it so that +x is up the screen.
        GameObject cameraObject = Make("Main Camera", new Vector3(0, 25, 0), tag: "MainCamera");
        cameraObject.transform.rotation = Quaternion.Euler(90, 90, 0);
        cameraObject.AddComponent<Camera>();

        // A zero-height solid box, 40 by 30, on the Action layer at y = 0, under the whole play
        // area.
        Make("Workspace", Vector3.zero, layer: Action).Box(new Vector3(40, 0, 30), false);

        // The donut is at x = 8, near the top, on Action with a trigger box. Air is later placed
        // at the same position.
        common.Donut = Make("Donut", new Vector3(8, 1.5f, 0), tag: "Player", layer: Action);
        common.Donut.Box(new Vector3(2, 1, 2), true);
        PlayerManager player = common.Donut.AddComponent<PlayerManager>();
        common.Donut.AddComponent<FloatingV2>().floatCurve = Curve();
        player.aoeRadius = 3;
        player.defaultDonutMesh = common.Donut.Mesh("Donut Mesh", Assets.Materials["Donut"]).gameObject;
        player.defatulDonutDefaultMaterial = Assets.Materials["Donut"];
        player.defaultDonutImmortalMaterial = Assets.Materials["Donut Immortal"];
        // One hidden mesh per health stage (75, 50 and 25). Each stage finds its materials by
        // composed name, for example "Donut 50" and "Donut 50 Immortal".
        player.donutStages = new[] { 75, 50, 25 }.Select(health => new PlayerManager.Donut
        {
            health = health,
            obj = common.Donut.Mesh("Donut " + health, Assets.Materials["Donut " + health]).gameObject.Hidden(),
            defaultDonutMaterial = Assets.Materials["Donut " + health],
            immortalDonutMaterial = Assets.Materials["Donut " + health + " Immortal"],
        }).ToArray();
        player.healVFX = common.Donut.Child("Heal VFX").AddComponent<ParticleSystem>();
        player.hurtVFX = common.Donut.Child("Hurt VFX").AddComponent<ParticleSystem>();

        GameObject gameManager = Make("GameManager", Vector3.zero);
        GameManager gm = gameManager.AddComponent<GameManager>();
        UIManager ui = gameManager.GetComponent<UIManager>();
        GameObject canvas = common.Canvas = gameManager.Child("Canvas", rect: true);
        ui.pauseButton = canvas.Overlay("Pause Button");
        ui.panelDebug = canvas.Overlay("Debug Panel");
        ui.panelPause = canvas.Panel("Pause Panel").gameObject;
        ui.panelGameOver = canvas.Panel("Game Over Panel").gameObject;
        // Text is called on the panel's GameObject, so the money text is a child of the Game Over
        // panel.
        ui.textGameOverMoney = ui.panelGameOver.Text("Game Over Money");
        GameObject moneyDisplay = canvas.Child("Money Display", rect: true);
        GameObject timer = canvas.Child("Boss Timer", rect: true);
        ui.Set("moneyCounter", moneyDisplay).Set("timerDisplay", timer)
            .Set("textTimerMinutes", timer.Text("Timer Minutes")).Set("textTimerSeconds", timer.Text("Timer Seconds"));
        gm.activeEffect = canvas.Child("Active Effect", rect: true).Hidden();
        gm.activeEffect.AddComponent<Image>();

        GameObject counter = Make("Money Counter", new Vector3(12, 1.5f, 6), tag: "MoneyCounter");
        counter.Box(Vector3.one, true);
        // The Money text sits under the canvas's Money Display and starts as "0000". The counter
        // object itself is a 1 by 1 trigger at (12, 1.5, 6).
        MoneyCounter moneyCounter = counter.AddComponent<MoneyCounter>().Set("moneyText", moneyDisplay.Text("Money", "0000"));

        Make("Air", new Vector3(8, 1.5f, 0), tag: "Air");

        // The Destroyer trigger is 28 by 18 in the plane, centred at the origin, so it spans x ±14
        // and z ±9. Every exit point lies outside it.
        Make("Destroyer", new Vector3(0, 1.5f, 0)).AddComponent<Destroyer>().gameObject.Box(new Vector3(28, 4, 18), true);
        common.ExitPoints = new[] { new Vector3(-18, 1.5f, -5), new Vector3(-18, 1.5f, 5), new Vector3(0, 1.5f, -14), new Vector3(0, 1.5f, 14) }
            .Select(p =>
            {
                GameObject exit = Make("Fish Exit", p);
                exit.AddComponent<FishExitPoint>();
                return exit.transform;
            }).ToArray();

        GameObject areaTouch = Make("Area Touch VFX", Vector3.zero);
        areaTouch.AddComponent<ParticleSystem>();
        GameObject venomOverlay = canvas.Overlay("Venom Overlay");
        venomOverlay.AddComponent<DeactivateSelfAfter>().time = 1;
        // The miss effect is the parent of two hidden splash children, and Prefab later turns the
        // three into one prefab.
        GameObject missEffect = Effect("Touch Miss");
        Effect("Splash A").Hidden().transform.parent = missEffect.transform;
        Effect("Splash B").Hidden().transform.parent = missEffect.transform;
        GameObject trail = Effect("Swipe Trail");
        trail.AddComponent<TrailRenderer>();

        // actionMask is a LayerMask, which Set would not convert because it is not primitive. The
        // int 256 is therefore cast here.
        Make("Input", Vector3.zero).AddComponent<InputManagerV2>()
            .Set("actionMask", (LayerMask)(1 << Action))
            .Set("swipePhysicForce", 25f).Set("swipePhysicFriction", 15f)
            .Set("swipeStunCooldown", 1f).Set("swipeStunRecoveryTime", 2f)
            .Set("swipeTrailPrefab", trail.Prefab())
            .Set("vfxTouchMiss", missEffect.Prefab()).Set("vfxTouchHit", Effect("Touch Hit").Prefab())
            .Set("vfxVenomTouch", Effect("Venom Touch").Prefab()).Set("vfxVenomTouchOverlay", venomOverlay)
            .Set("vfxAreaTouch", areaTouch).Set("vfxSwipeStun", canvas.Overlay("Swipe Stun"));

        GameObject audio = Make("Audio", Vector3.zero);
        audio.AddComponent<AudioSource>();
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        // Each Sounds key must be an AudioManager field name. A key with no matching field makes
        // Set throw.
        foreach (KeyValuePair<string, Audio> sound in Assets.Sounds) audioManager.Set(sound.Key, sound.Value);

        common.DeathEffect = Effect("Death Effect").Prefab();
        // The coin is a trigger tagged Money. It is built before any fish, since NewFish stores it
        // as moneyPrefab.
        common.Coin = Make("Coin", Vector3.zero, tag: "Money");
        common.Coin.Box(new Vector3(0.5f, 0.5f, 0.5f), true);
        common.Coin.AddComponent<DropDD>().Set("coinSpeed", 8f);
        common.Coin.Prefab();

        common.Fish = NewFish<BaseFish>("Fish", 2, 10, 2, common);
        common.BallFish = NewFish<BallFish>("Ball Fish", 2, 5, 2, common);
        BallFish ballFish = common.BallFish.GetComponent<BallFish>();
        ballFish.stateToApply = Assets.Stun;
        GameObject venomBurst = Effect("Venom Burst");
        ballFish.venomVFX = venomBurst.AddComponent<ParticleSystem>();
        venomBurst.Prefab();

        // Each power-up adds a different component type through AddComponent(Type). NewDropFish
        // copies the power-ups in this array order.
        common.PowerUps = new[]
        {
            NewPowerUp("Power-Up Regenerate", Assets.Regenerate, typeof(POwerUpVita)),
            NewPowerUp("Power-Up Immunity", Assets.Immunity, typeof(PowerUpInvicibility)),
            NewPowerUp("Power-Up Area Touch", Assets.AreaTouch, typeof(PowerUpAttacco)),
            NewPowerUp("Power-Up Slow Fish", Assets.SlowFish, typeof(RaccoltaPowerup)),
        };

        // The keys are what the host clicks. The "money" button adds 10 through MoneyCounter.
        Buttons["pause"] = gm.TogglePause;
        Buttons["restart"] = gm.Restart;
        Buttons["godmode"] = gm.ToggleGodMode;
        Buttons["openpause"] = ui.OpenPanelPause;
        Buttons["closepause"] = ui.ClosePanelPause;
        Buttons["money"] = () => moneyCounter.AddMoney(10);
        return common;
    }

    /// <summary>A fish prefab: a solid box on the Action layer, a mesh child, its card, its coin and
    /// its death effect.</summary>
    public static GameObject NewFish<T>(string name, float life, float damage, float speed, Common common) where T : Fish
    {
        // Every fish shares this shape: tag Fish, the Action layer, a solid 1-unit box, and then
        // the Mesh child at index 0.
        GameObject go = Make(name, Vector3.zero, tag: "Fish", layer: Action);
        go.Box(Vector3.one, false);
        go.Mesh("Mesh", Assets.Materials["Fish"]);
        T fish = go.AddComponent<T>();
        go.AddComponent<Animator>();
        go.AddComponent<TrailRenderer>();
        fish.life = life;
        fish.damage = damage;
        fish.movementSpeed = speed;
        fish.deathEffect = common.DeathEffect;
        // GetValueOrDefault gives a null card for names missing from Assets.Cards. outlineLayer is
        // set to the layer name string, not the Outline constant.
        fish.Set("card", Assets.Cards.GetValueOrDefault(name)).Set("moneyPrefab", common.Coin).Set("outlineLayer", "Outline");
        return go.Prefab();
    }

    /// <summary>A Drop Fish that drops one of the power-ups with the given chance in percent.</summary>
    public static GameObject NewDropFish(Common common, float chance)
    {
        GameObject go = NewFish<FishDrop>("Drop Fish", 2, 10, 2, common);
        // All power-ups get the same chance value.
        go.GetComponent<FishDrop>().powerUps = common.PowerUps
            .Select(p => new FishDrop.SpawnablePowerUp { prefab = p, probabilityToSpawn = chance }).ToArray();
        return go;
    }

    static GameObject NewPowerUp(string name, StateData state, System.Type pickupSound)
    {
        GameObject go = Make(name, Vector3.zero, tag: "Power-Up");
        go.Box(Vector3.one, true);
        go.AddComponent<StateSetter>().stateData = state;
        go.AddComponent<GoToAir>().destroyWhenReachingMax = false;
        go.AddComponent(pickupSound);
        go.AddComponent<AchiPowerUp>();
        return go.Prefab();
    }

    /// <summary>A visual effect that goes away after half a second.</summary>
    static GameObject Effect(string name)
    {
        GameObject go = Make(name, Vector3.zero);
        // Every effect deactivates itself after 0.5. The venom overlay, built directly, uses 1
        // instead.
        go.AddComponent<DeactivateSelfAfter>().time = 0.5f;
        return go;
    }

    static Spawner.FishToSpawn Extra(GameObject prefab, float start, float gain)
        => new Spawner.FishToSpawn { prefab = prefab, startSpawnPercentage = start, percentageGainPerWave = gain };

    static PhaseData Phase(string name, GameObject baseFish, GameObject boss, bool progression, params Spawner.FishToSpawn[] extras)
    {
        PhaseData phase = ScriptableObject.CreateInstance<PhaseData>();
        phase.name = name;
        phase.baseFish = baseFish;
        phase.fishesToSpawn = extras;
        phase.bossPrefab = boss;
        phase.hasProgression = progression;
        // Both phases get duration 40 and timerTimeToAppear 10.
        phase.duration = 40;
        phase.timerTimeToAppear = 10;
        return phase;
    }
}
