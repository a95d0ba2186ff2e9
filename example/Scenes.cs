using System.Collections.Generic;
using Engine;
using UnityEngine;

/// <summary>
/// The scenes of the build, written as code: each builder creates the objects its scene file would
/// hold and fills their serialized fields. Index order is the build order.
/// </summary>
public static class Scenes
{
    public const string Consent = "GDPR";
    public const string Title = "SplashScreen";
    public const string FirstSession = "Game_Pancake";
    public static readonly List<string> Worlds = new List<string> { "World_USA" };

    public static void Register()
    {
        Host.RegisterScene(Consent, BuildConsent);
        Host.RegisterScene(Title, BuildTitle);
        Host.RegisterScene(FirstSession, () => { });
        foreach (string world in Worlds)
            Host.RegisterScene(world, () => { });
    }

    static void BuildConsent()
    {
        Host.Add<GDPRScene>("GDPRScene", "gdprURL", "https://example.com/privacy", "loadingScreen", Host.Add<LoadingPanel>("LoadingPanel"));
    }

    static void BuildTitle()
    {
        Managers();
        Host.Add<InitScene>("InitScene",
            "firstSessionScene", FirstSession,
            "firstSessionLevel", ScriptableObject.CreateInstance<PancakeLevelSO>(),
            "firstSessionMenu", ScriptableObject.CreateInstance<PancakeMenuSO>(),
            "firstSessionUpgrades", ScriptableObject.CreateInstance<PancakeUpgradesSO>(),
            "loadingScreen", Host.Add<LoadingPanel>("LoadingPanel"));
    }

    /// <summary>The singletons that the title screen creates and every later scene keeps.</summary>
    public static void Managers()
    {
        Host.Add<AudioManager>("AudioManager");
        Host.Add<AchievementController>("AchievementController");
        Host.Add<GameController>("GameController", "recoveryTime", 30, "worldScenes", Worlds);
    }
}
