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

    public static void Create()
    {
        Manager = Engine.Asset(ScriptableObject.CreateInstance<GameplayManagerSO>(), "GameplayManagerSO");
        GammaProfile = Engine.Asset(ScriptableObject.CreateInstance<VolumeProfile>(), "Gamma Profile");
        GammaProfile.Add<ColorAdjustments>();
    }

    /// <summary>
    /// A paintable chunk: 16x16 art at 16 pixels a unit, primary green, secondary red, drawing white.
    /// </summary>
    public static T Chunk<T>(string _name, float _fillPercentage = 30) where T : DrawableChunkSO
    {
        T chunk = Engine.Asset(ScriptableObject.CreateInstance<T>(), _name);
        chunk.Set("primaryImage", Holder(_name + " Primary", Color.green))
            .Set("secondaryImage", Holder(_name + " Secondary", Color.red))
            .Set("drawingImage", Holder(_name + " Drawing", Color.white));
        if (chunk is ImageChunkSO)
        {
            chunk.Set("imageFillPercentage", _fillPercentage);
        }
        return chunk;
    }

    public static ImageHolders Holder(string _name, Color _colour)
    {
        return new ImageHolders().Set("sprite", Build.Sprite(_name, _colour));
    }
}
