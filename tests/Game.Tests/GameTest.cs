using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run for each test: engine state reset, preferences in a temporary file, the example's
/// assets and scenes set up as its Main does.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.path = prefsPath;
        Program.Setup();
    }

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(prefsPath);
    }

    /// <summary>Loads the scene and plays the script; the script itself must not fail.</summary>
    protected void Play(string _scene, string _script)
    {
        if (_scene != null)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(_scene);
        }
        Assert.Equal(0, InputScript.Play(new StringReader(_script)));
    }

    protected static void LoadScene(string _scene) => UnityEngine.SceneManagement.SceneManager.LoadScene(_scene);

    protected static float Parameter(string _name)
    {
        FMODUnity.RuntimeManager.StudioSystem.getParameterByName(_name, out float value);
        return value;
    }

    protected static T Find<T>(string _name)
    {
        GameObject obj = Engine.Find(_name);
        Assert.True(obj != null, "no object " + _name);
        return obj.GetComponent<T>();
    }

    protected static object Field(object _target, string _field) => Inspector.Get(_target, _field);

    protected static int Count(string _text) => Engine.Output.Count(line => line.Contains(_text));
}
