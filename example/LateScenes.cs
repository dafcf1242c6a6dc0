using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// A volume with a profile of its own, made afresh on each build, as each volume in Unity works
    /// on its own copy.
    /// </summary>
    private static Volume EffectsVolume(string _name, float _weight, System.Action<VolumeProfile> _effects)
    {
        VolumeProfile profile = Engine.Asset(ScriptableObject.CreateInstance<VolumeProfile>(), _name + " Profile");
        _effects(profile);
        Volume volume = Build.Add<Volume>(_name);
        volume.profile = profile;
        volume.weight = _weight;
        return volume;
    }

    /// <summary>
    /// Level 5: one chunk whose progress drives the music and whose completion ends the level, and
    /// the effects volume that the Start Work button sets swinging.
    /// </summary>
    private static void BuildLevelFive()
    {
        GameplayManagerSO manager = Assets.Manager;
        // Made before the work, so that its Update runs first and the completion's values stand.
        Level5Addon addon = Build.Add<Level5Addon>("Level 5 Addon");
        Rig rig = LevelRig("Level 6", 5, false, 0);
        Build.Add<CursorReset>("Cursor Reset").Set("managerSO", manager);
        ImageManager work = Work(rig.cameraRig, "Level 5 Work", 1);
        rig.drawables.Set("workManager", work);
        addon.Set("managerSO", manager).Set("chunkSO", Assets.Once<ImageChunkSO>("Level 5 Work 1", null));

        Volume volume = EffectsVolume("Level 5 Effects", 0, profile =>
        {
            profile.Add<LensDistortion>();
            profile.Add<DepthOfField>();
            profile.Add<Vignette>();
        });
        Level5CinematicController cinematic = volume.gameObject.AddComponent<Level5CinematicController>();
        cinematic.Set("vfxVolume", volume);
        Build.Button("Start Work", rig.cameraRig, manager.ActivateWorkManager, cinematic.AnimateVFX);
    }

    /// <summary>Level 6: the ending trigger starts the camera zoom, the fade and the black-out.</summary>
    private static void BuildLevelSix()
    {
        GameplayManagerSO manager = Assets.Manager;
        LevelRig("End Credits", 6, false, 0);
        Build.Add<CursorReset>("Cursor Reset").Set("managerSO", manager);
        Volume volume = EffectsVolume("Level 6 Effects", 1, profile => Engine.Asset(profile.Add<ColorAdjustments>(), "Level 6 Color Adjustments"));
        Level6CinematicController cinematic = volume.gameObject.AddComponent<Level6CinematicController>();
        cinematic.Set("vfsVolume", volume).Set("managerSO", manager);
        Trigger("Ending Trigger", 5, 2, cinematic.CallSceneFade, null);
    }

    /// <summary>The credits: an animation that shows the skip button and swaps to the menu at its end.</summary>
    private static void BuildEndCredits()
    {
        EndScreenCreditController credits = Build.Add<EndScreenCreditController>("End Credits");
        SceneSwapper swapper = Build.Add<SceneSwapper>("Scene Swapper");
        swapper.SceneName = "Main Menu";
        Button skip = Build.Button("Skip", credits.transform, credits.ScreenFadeEarly);
        skip.gameObject.SetActive(false);
        credits.Set("sceneSwapper", swapper).Set("skipButton", skip);
        Animated(credits.gameObject, Assets.Controller("Credits"));
    }
}
