// Stand-in for FMOD Studio and its Unity integration: global parameters, buses and event emitters.
// No sound is made; plays, stops and bus volumes are printed.
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK, ERR_EVENT_NOTFOUND }
}

namespace FMOD.Studio
{
    public struct System
    {
        public RESULT setParameterByName(string name, float value)
        {
            FMODUnity.RuntimeManager.parameters[name] = value;
            return RESULT.OK;
        }

        // An unknown name reads 0, as FMOD answers it.
        public RESULT getParameterByName(string name, out float value) =>
            FMODUnity.RuntimeManager.parameters.TryGetValue(name, out value) ? RESULT.OK : RESULT.ERR_EVENT_NOTFOUND;
    }

    public struct Bus
    {
        internal string path;

        public RESULT setVolume(float volume)
        {
            FMODUnity.RuntimeManager.volumes[path] = volume;
            Debug.Log($"FMOD bus {path}: volume {volume:F2}");
            return RESULT.OK;
        }
    }
}

namespace FMODUnity
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;

    public static class RuntimeManager
    {
        internal static readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        internal static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

        public static FMOD.Studio.System StudioSystem => new FMOD.Studio.System();
        /// <summary>
        /// Any path yields a bus here, while FMOD's RuntimeManager.GetBus throws when no bus has
        /// that path.
        /// </summary>
        public static FMOD.Studio.Bus GetBus(string path) => new FMOD.Studio.Bus { path = path };

        /// <summary>Bus volumes by path, 1 for a bus never set.</summary>
        public static float BusVolume(string path) => volumes.TryGetValue(path, out float volume) ? volume : 1;

        internal static string Describe() =>
            string.Join("\n", parameters.OrderBy(p => p.Key).Select(p => $"  parameter {p.Key} = {p.Value:0.###}")
                .Concat(volumes.OrderBy(v => v.Key).Select(v => $"  bus {v.Key} = {v.Value:0.###}")));

        internal static void Reset()
        {
            parameters.Clear();
            volumes.Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventRefAttribute : Attribute { }

    public enum EmitterGameEvent { None, ObjectEnable }

    public class StudioEventEmitter : MonoBehaviour
    {
        [EventRef] public string Event = "";
        public EmitterGameEvent PlayEvent = EmitterGameEvent.None;

        /// <summary>
        /// With an empty Event this stub still prints a play, naming the object, while FMOD's
        /// emitter returns from Play without playing anything.
        /// </summary>
        private string Label => string.IsNullOrEmpty(Event) ? name : Event;

        private void OnEnable()
        {
            if (PlayEvent == EmitterGameEvent.ObjectEnable)
            {
                Play();
            }
        }

        public void Play() => Debug.Log($"FMOD play {Label}");

        public void Stop() => Debug.Log($"FMOD stop {Label}");
    }
}
