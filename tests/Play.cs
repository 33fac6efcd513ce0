using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// A fresh start of the game on a scene as example/ builds it: the engine and the scripts' static
/// state are cleared, as in a new process, and the player's commands go through the Session.
/// </summary>
public class Play
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Session Session;

    public Play(string scene = "Game", string prefs = null)
    {
        Engine.Reset();
        FishExitPoint.RegisteredPoints.Clear();
        BossEntrancePoint.RegisteredPoints.Clear();
        foreach (System.Type type in new[] { typeof(Achievement), typeof(AudioManager), typeof(InkFish5) })
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(bool)))
            {
                f.SetValue(null, false);
            }
        }
        foreach (CardData card in Assets.Cards.Values) card.Reset();
        typeof(LangData).GetField("currentLanguage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Assets.Lang, LangData.ShortCode.None);
        PlayerPrefs.FilePath = prefs ?? Path.Combine(Path.GetTempPath(), "donut-prefs-" + System.Guid.NewGuid() + ".txt");
        Session = new Session(Output);
        Session.Start(scene);
    }

    public void Wait(float seconds) => Session.Wait(seconds);

    public void Run(string command) => Session.Run(command);

    public void TapOn(Vector3 world)
    {
        (int x, int y) = Session.Pixel(world);
        Session.Tap(x, y);
    }

    /// <summary>A quick swipe through the point, across the screen.</summary>
    public void SwipeThrough(Vector3 world, int pixels = 150)
    {
        (int x, int y) = Session.Pixel(world);
        Session.Swipe(x - pixels, y, x + pixels, y, 0.1f);
    }

    /// <summary>A fish of the current phase put in at a point, as the Spawner does.</summary>
    public static Fish Spawn(string prefab, Vector3 position)
    {
        Spawner spawner = SingletonSemiGod<Spawner>.Instance;
        var phases = (List<PhaseData>)typeof(Spawner).GetField("phases", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(spawner);
        GameObject original = phases.SelectMany(phase => phase.fishesToSpawn.Select(f => f.prefab).Append(phase.baseFish))
            .First(p => p.name == prefab);
        Fish fish = Object.Instantiate(original, position, Quaternion.identity).GetComponent<Fish>();
        fish.SetExitPoint(spawner.exitPoints[0]);
        return fish;
    }

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    public static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    /// <summary>How many times the output printed this line since the last call.</summary>
    public int Printed(string line)
    {
        int count = Output.ToString().Split('\n').Count(l => l.Trim() == line);
        return count;
    }

    public void ClearOutput() => Output.GetStringBuilder().Clear();
}
