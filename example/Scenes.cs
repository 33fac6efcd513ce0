using UnityEngine;

/// <summary>The scenes of the build, by the names the scripts load.</summary>
public static class Scenes
{
    public static void Register()
    {
        LayerMask.AddLayer(Build.Action, "Action");
        LayerMask.AddLayer(Build.Outline, "Outline");
        Engine.RegisterScene("Game", GameScene.Build);
        Engine.RegisterScene("Achievement", AchievementScene.Build);
        Engine.RegisterScene("Tutorial", TutorialScene.Build);
        Engine.RegisterScene("Menu", MenuScene.Build);
    }
}
