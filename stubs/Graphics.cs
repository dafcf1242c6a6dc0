// Stand-in for Unity's graphics without drawing: textures, sprites, renderers, particle systems,
// cameras, the screen, the cursor, gizmos (printed) and the animator with placeholder clips.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        private readonly Color32[] pixels;

        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>
        /// Coordinates out of range clamp to the edge here, while Unity clamps or repeats them by
        /// the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        public void SetPixels(Color[] colors) => SetPixels32(colors.Select(c => (Color32)c).ToArray());

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length < pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, pixels, pixels.Length);
        }

        // Nothing to upload without a GPU.
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds => new Bounds(
            new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        // The pivot is given as a fraction of the rect, as in Unity; it is kept in pixels.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite
        {
            texture = texture,
            rect = rect,
            pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
            pixelsPerUnit = pixelsPerUnit,
            name = texture.name,
        };
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class LineRenderer : Renderer
    {
        private List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                while (positions.Count < value) { positions.Add(Vector3.zero); }
                positions.RemoveRange(value, positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Count)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth = 1;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
    }

    public class ParticleSystem : Component
    {
        private float rateOverDistance;
        private Sprite[] sheetSprites = new Sprite[1];

        public EmissionModule emission => new EmissionModule(this);
        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule(this);

        public struct EmissionModule
        {
            private readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public float rateOverDistance { get { return system.rateOverDistance; } set { system.rateOverDistance = value; } }
        }

        public struct TextureSheetAnimationModule
        {
            private readonly ParticleSystem system;
            internal TextureSheetAnimationModule(ParticleSystem system) { this.system = system; }
            public Sprite GetSprite(int index) => system.sheetSprites[index];
            public void SetSprite(int index, Sprite sprite) => system.sheetSprites[index] = sprite;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;

        public float aspect => Screen.width / (float)Screen.height;

        public static Camera main => Engine.SceneObjects()
            .Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // Orthographic projection: the screen's centre is the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            // The orthographic flag and fieldOfView are never read, so a perspective camera maps
            // as an orthographic one here, and the camera's rotation is ignored, unlike Unity.
            Vector3 origin = transform.position;
            return new Vector3(
                origin.x + (screen.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                origin.y + (screen.y / Screen.height - 0.5f) * 2 * orthographicSize,
                origin.z + screen.z);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// The refresh rate is always 60 here, while Unity reports the monitor's.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        /// <summary>The screen and monitor resolution (the device's part).</summary>
        internal static void Set(int w, int h)
        {
            width = w;
            height = h;
        }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }

        /// <summary>
        /// The hotspot and mode are dropped and only the texture is kept, while Unity uses the
        /// hotspot as the click point and the mode to choose hardware or software drawing.
        /// </summary>
        public static void SetCursor(Texture2D cursorTexture, Vector2 hotspot, CursorMode cursorMode) => texture = cursorTexture;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawWireCube(Vector3 center, Vector3 size) =>
            Engine.Print($"Gizmo wire cube {color}: center {matrix.MultiplyPoint(center)}, size {matrix.MultiplyVector(size)}");

        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) =>
            Engine.Print($"Gizmo frustum {color}: apex {matrix.MultiplyPoint(center)}, fov {fov:F1}, near {minRange:F2}, far {maxRange:F2}, aspect {aspect:F3}");
    }

    /// <summary>
    /// The placeholder of the animation assets: per trigger a clip of a length with events (method
    /// names sent to the animator's object) at given times; the entry clip has the empty trigger.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        public RuntimeAnimatorController AddClip(string trigger, float length, params (float time, string method)[] events)
        {
            clips[trigger] = new AnimationClip { length = length, events = events.OrderBy(e => e.time).ToArray() };
            return this;
        }

        internal class AnimationClip
        {
            internal float length;
            internal (float time, string method)[] events;
        }
    }

    public class Animator : Behaviour
    {
        private RuntimeAnimatorController controller;
        [NonSerialized] private RuntimeAnimatorController.AnimationClip playing;
        [NonSerialized] private float clipTime;
        [NonSerialized] private int nextEvent;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                if (isActiveAndEnabled)
                {
                    Play("");
                }
            }
        }

        public void SetTrigger(string trigger)
        {
            // The matching clip starts at once here, and a trigger with no clip is dropped; in
            // Unity a trigger is a parameter that stays set until a state machine transition
            // consumes it on a later update.
            Engine.Print($"Animator {name}: trigger {trigger}");
            Play(trigger);
        }

        // The placeholder clips play on triggers alone: no bool parameter drives one.
        public void SetBool(string parameter, bool value) { }

        private void OnEnable() => Play("");

        private void Play(string trigger)
        {
            if (controller != null && controller.clips.TryGetValue(trigger, out var clip))
            {
                playing = clip;
                clipTime = 0;
                nextEvent = 0;
            }
        }

        // Clip events reach the object as animation events do: through SendMessage.
        internal void Tick(float deltaTime)
        {
            if (playing == null)
            {
                return;
            }
            var clip = playing;
            clipTime += deltaTime;
            while (playing == clip && nextEvent < clip.events.Length && clip.events[nextEvent].time <= clipTime + 1e-5f)
            {
                gameObject.SendMessage(clip.events[nextEvent++].method);
            }
            // Each clip plays once and then stops until the next trigger, while Unity's animator
            // loops or holds its states and moves between them by transitions.
            if (playing == clip && clipTime >= clip.length)
            {
                playing = null;
            }
        }
    }
}
