using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: registers the scene builders, makes the run's assets, sets the FMOD defaults
/// that the banks would hold, loads the first scene and plays the input script. "--debug" among the
/// arguments ticks the manager asset's isInDebug, as the inspector would.
/// </summary>
public static class Program
{
    public static int Main(string[] _args)
    {
        bool isInDebug = _args.Contains("--debug");
        _args = _args.Where(arg => arg != "--debug").ToArray();
        string scene = _args.Length > 0 ? _args[0] : "Main Menu";
        if (_args.Length > 1 && !File.Exists(_args[1]))
        {
            Console.Error.WriteLine($"No input script at {_args[1]}");
            return 1;
        }
        Setup();
        Assets.Manager.Set("isInDebug", isInDebug);
        using (TextReader script = _args.Length > 1 ? File.OpenText(_args[1]) : Console.In)
        {
            return Engine.Run(scene, script);
        }
    }

    /// <summary>Everything before the first scene loads, once for the run.</summary>
    public static void Setup()
    {
        Assets.Create();
        Scenes.Register();
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Music_FadeOut", 1);
    }
}
