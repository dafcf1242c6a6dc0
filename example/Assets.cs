/*
 * Holds the assets the run shares in one static name-keyed dictionary. Create clears that
 * dictionary and makes the manager and the gamma profile, which gets a colour-adjustments
 * override. It then builds each animator controller with its clips and timed events. Controllers
 * are stored by name and later fetched through the public Controller overload, so Create must run
 * before any lookup. Once makes any other asset on its first request through a factory and returns
 * the stored one after that. Chunk and Holder are such factories, giving each chunk three
 * one-colour sprite holders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// The project's assets, made once for the run: the shared manager, the chunk assets and the
/// animator controllers.
/// </summary>
public static class Assets
{
    public static GameplayManagerSO Manager { get; private set; }
    public static VolumeProfile GammaProfile { get; private set; }

    /// <summary>
    /// One name space for both the assets made through Once and the controllers made by Create.
    /// </summary>
    private static readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

    public static void Create()
    {
        // Clearing first means a second Create drops what an earlier call made, so Once remakes
        // those assets instead of returning the old objects.
        made.Clear();
        Manager = Engine.Asset(ScriptableObject.CreateInstance<GameplayManagerSO>(), "GameplayManagerSO");
        GammaProfile = Engine.Asset(ScriptableObject.CreateInstance<VolumeProfile>(), "Gamma Profile");
        GammaProfile.Add<ColorAdjustments>();

        // Each private Controller call makes a controller with its first clip: trigger, length and
        // (time, function) events. Chained AddClip calls add more clips to the same controller.
        // Here Fading Screen gets FadeIntoScene, of length 1 with SceneFadedIn at 1, then
        // FadeToBlack, of length 1 with no events.
        Controller("Fading Screen", "FadeIntoScene", 1, (1f, "SceneFadedIn")).AddClip("FadeToBlack", 1);
        (float, string)[] endSounds = { (0.5f, "CallTimeSound"), (1f, "CallTextSound"), (1.5f, "CallEmailSound") };
        // The same three events at 0.5, 1 and 1.5 are given to both End Screen clips.
        Controller("End Screen", "Enabled", 2, endSounds).AddClip("Tutorial", 2, endSounds);
        Controller("Message", "PlayerMsg", 0.5f, (0.5f, "CallPlayerAnimationFinish")).AddClip("NPCMsg", 0.5f, (0.5f, "CallNPCAnimationFinish"));
        Controller("Work", "", 0.5f, (0.1f, "CallPaperSlideUp"));
        Controller("Work Chunk", "FlashUI", 0.3f);
        Controller("Work Hint", "HighlightTxt", 1, (1f, "CallAnimationOver"));
        Controller("Credits", "", 10, (2f, "CallSkipButtonActive"), (10f, "CallSceneSwap"));
        Controller("NPC", "GoToHappy", 0.5f, (0.1f, "CallHappy")).AddClip("GoToConvoEnd", 0.5f, (0.1f, "CallNuetral"))
            .AddClip("GoToSad", 0.5f, (0.1f, "CallSad")).AddClip("IsLevel4", 0.5f, (0.1f, "CallLvl4Cry"));
    }

    /// <summary>An asset made on first use and kept for the rest of the run.</summary>
    public static T Once<T>(string _name, System.Func<string, T> _make) where T : Object
    {
        // For example, the first request for "Level 1 Work 1" runs _make and stores the result,
        // and later requests return that object without calling _make.
        if (!made.TryGetValue(_name, out Object asset))
        {
            asset = _make(_name);
            made[_name] = asset;
        }
        // The cast throws InvalidCastException if the object stored under this name is of another
        // type.
        return (T)asset;
    }

    public static RuntimeAnimatorController Controller(string _name)
    {
        // Throws KeyNotFoundException if Create has not made a controller under this name.
        return (RuntimeAnimatorController)made[_name + " Controller"];
    }

    private static RuntimeAnimatorController Controller(string _name, string _trigger, float _length, params (float, string)[] _events)
    {
        RuntimeAnimatorController controller = Engine.Asset(new RuntimeAnimatorController(), _name + " Controller");
        // Registered under the controller's own name, which the public overload looks up.
        made[controller.name] = controller;
        return controller.AddClip(_trigger, _length, _events);
    }

    /// <summary>
    /// A paintable chunk: 16x16 art at 16 pixels a unit, primary green, secondary red, drawing white.
    /// </summary>
    public static T Chunk<T>(string _name, float _fillPercentage = 50) where T : ChunkSO
    {
        T chunk = Engine.Asset(ScriptableObject.CreateInstance<T>(), _name);
        // Each of the three images gets its own new sprite named after the chunk, so no two chunks
        // share a texture.
        chunk.Set("primaryImage", Holder(_name + " Primary", Color.green))
            .Set("secondaryImage", Holder(_name + " Secondary", Color.red))
            .Set("drawingImage", Holder(_name + " Drawing", Color.white));
        // Only image chunks take the fill percentage. For any other ChunkSO type, _fillPercentage
        // is ignored.
        if (chunk is ImageChunkSO)
        {
            chunk.Set("imageFillPercentage", _fillPercentage);
        }
        return chunk;
    }

    public static ImageHolders Holder(string _name, Color _colour)
    {
        // Not memoised: each call makes a new holder and a new sprite.
        return new ImageHolders().Set("sprite", Build.Sprite(_name, _colour));
    }
}
