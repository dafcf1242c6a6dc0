// Stand-in for the input devices and the editor: plays a text script of mouse, key and UI commands
// frame by frame and prints what the editor would show.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class InputScript
    {
        private class ScriptError : Exception
        {
            public ScriptError(string message) : base(message) { }
        }

        /// <summary>Plays the script until its end or until the game quits; returns the exit code.</summary>
        public static int Play(TextReader script)
        {
            int lineNumber = 0;
            string line;
            try
            {
                while (!Engine.QuitRequested && (line = script.ReadLine()) != null)
                {
                    lineNumber++;
                    string command = line.Split('#')[0].Trim();
                    if (command.Length > 0)
                    {
                        Engine.Print("> " + command);
                        Execute(command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                    }
                }
            }
            catch (ScriptError e)
            {
                Engine.Print($"Error: input script line {lineNumber}: {e.Message}");
                return 1;
            }
            return 0;
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count && !Engine.QuitRequested; i++)
            {
                Engine.Frame();
            }
        }

        private static int FramesFor(float seconds) => (int)Math.Round(seconds / 0.02f);

        private static void Execute(string[] words)
        {
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "mouse":
                    Input.mousePosition = new Vector3(Number(words, 1), Number(words, 2), 0);
                    break;
                case "down":
                case "up":
                    Input.SetKey(Key(words), words[0] == "down");
                    break;
                case "press":
                    Input.SetKey(Key(words), true);
                    Frames(1);
                    Input.SetKey(Key(words), false);
                    break;
                case "drag":
                    Drag(new Vector3(Number(words, 1), Number(words, 2), 0), new Vector3(Number(words, 3), Number(words, 4), 0), Number(words, 5));
                    break;
                case "wait":
                    Frames(FramesFor(Number(words, 1)));
                    break;
                case "frames":
                    Frames((int)Number(words, 1));
                    break;
                case "click":
                    EventSystem.Click(ActiveObject(rest));
                    break;
                case "hover":
                    EventSystem.Hover(ActiveObject(rest));
                    break;
                case "slide":
                    Slide(words);
                    break;
                case "screen":
                    Screen.Set((int)Number(words, 1), (int)Number(words, 2));
                    break;
                case "show":
                    Show(rest);
                    break;
                case "fmod":
                    Engine.Print("FMOD:\n" + FMODUnity.RuntimeManager.Describe());
                    break;
                case "gizmos":
                    Engine.DrawGizmos();
                    break;
                default:
                    throw new ScriptError($"unknown command '{words[0]}'");
            }
        }

        private static float Number(string[] words, int index)
        {
            if (index >= words.Length || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                throw new ScriptError($"'{words[0]}' needs a number as word {index + 1}");
            }
            return value;
        }

        private static KeyCode Key(string[] words)
        {
            if (words.Length < 2 || !Enum.TryParse(words[1], out KeyCode key))
            {
                throw new ScriptError($"unknown key '{string.Join(" ", words.Skip(1))}'");
            }
            return key;
        }

        private static void Drag(Vector3 from, Vector3 to, float seconds)
        {
            int steps = Math.Max(1, FramesFor(seconds));
            Input.mousePosition = from;
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(1);
            for (int i = 1; i <= steps; i++)
            {
                Input.mousePosition = Vector3.Lerp(from, to, i / (float)steps);
                Frames(1);
            }
            Input.SetKey(KeyCode.Mouse0, false);
            Frames(1);
        }

        private static void Slide(string[] words)
        {
            GameObject target = ActiveObject(string.Join(" ", words.Skip(1).Take(words.Length - 2)));
            Slider slider = target.GetComponent<Slider>() ?? throw new ScriptError($"'{target.name}' has no slider");
            // The value is written directly between pointer down and up, with no drag events,
            // while a real drag on a Unity slider sends them and the slider takes its value from
            // the pointer.
            EventSystem.Send<IPointerDownHandler>(target, (h, d) => h.OnPointerDown(d));
            if (slider.interactable)
            {
                Engine.Guard(() => slider.value = Number(words, words.Length - 1));
            }
            EventSystem.Send<IPointerUpHandler>(target, (h, d) => h.OnPointerUp(d));
        }

        private static GameObject ActiveObject(string name) =>
            Engine.SceneObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy)
            ?? throw new ScriptError($"no active object named '{name}'");

        private static void Show(string name)
        {
            GameObject go = Engine.Find(name);
            if (go != null)
            {
                Engine.Print($"{go.name}: active {go.activeInHierarchy}, position {go.transform.position}, layer {go.layer}");
                foreach (Component c in go.components.Skip(1))
                {
                    Engine.Print($"  {c.GetType().Name}" + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
                    PrintFields(c, "    ");
                }
                return;
            }
            Object asset = Engine.assets.FirstOrDefault(a => a.name == name && !a.destroyed)
                ?? throw new ScriptError($"no object or asset named '{name}'");
            Engine.Print($"{asset.name} ({asset.GetType().Name})");
            PrintFields(asset, "  ");
        }

        private static void PrintFields(object target, string indent)
        {
            foreach (FieldInfo f in Serialization.Fields(target.GetType()))
            {
                Engine.Print($"{indent}{f.Name} = {Format(f.GetValue(target), 0)}");
            }
        }

        private static string Format(object value, int depth)
        {
            switch (value)
            {
                case null:
                    return "null";
                case Object obj:
                    return Object.IsNull(obj) ? "null" : obj.name;
                case string text:
                    return "\"" + text + "\"";
                case Color[] colours when colours.Length > 8:
                    return $"[{colours.Length} colours]";
                case IEnumerable items when !(value is Events.UnityEventBase):
                    return "[" + string.Join(", ", items.Cast<object>().Take(16).Select(i => Format(i, depth + 1))) + "]";
            }
            Type t = value.GetType();
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(value is Events.UnityEventBase) && depth < 2)
            {
                return "{" + string.Join(", ", Serialization.SerializedFields(t).Select(f => f.Name + " = " + Format(f.GetValue(value), depth + 1))) + "}";
            }
            return value.ToString();
        }
    }
}
