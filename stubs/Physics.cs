// Stand-in for Unity's 2D physics (colliders, point queries, trigger and mouse messages) and the
// input devices, which the input script drives.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal virtual bool Contains(Vector2 point) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                // Bounds here ignore the collider's offset and the transform's rotation, unlike
                // Unity, whose bounds enclose the offset, rotated box.
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0));
            }
        }

        internal override bool Contains(Vector2 point) => bounds.Contains2D(point);
    }

    // An edge has no area, so it never contains a point.
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        public override Bounds bounds
        {
            get
            {
                Vector3 p = transform.position;
                float minX = points.Min(v => v.x), maxX = points.Max(v => v.x), minY = points.Min(v => v.y), maxY = points.Max(v => v.y);
                // The points are moved by the position only, not scaled or rotated, unlike Unity,
                // which applies the whole transform.
                return new Bounds(p + new Vector3((minX + maxX) / 2, (minY + maxY) / 2, 0), new Vector3(maxX - minX, maxY - minY, 0));
            }
        }
    }

    public class Rigidbody2D : Component { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static Collider2D hovered;

        private static List<Collider2D> Colliders() => Engine.SceneObjects()
            .Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<Collider2D>())
            .Where(c => c.enabled).ToList();

        // Of several colliders at the point, the one with the lowest z is returned, as Unity does.
        public static Collider2D OverlapPoint(Vector2 point) => Colliders()
            .Where(c => c.Contains(point))
            .OrderBy(c => c.transform.position.z).FirstOrDefault();

        // Only the zero-length ray the game casts: a point query.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D { collider = OverlapPoint(origin) };

        internal static void CheckTriggers()
        {
            List<Collider2D> colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    bool hasBody = a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null;
                    // Overlap is judged on bounding boxes only and no OnTriggerStay2D is ever
                    // sent, unlike Unity, which tests the real shapes and sends stay messages
                    // while they touch.
                    if ((a.isTrigger || b.isTrigger) && hasBody && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                Engine.SendToObject(a.gameObject, "OnTriggerExit2D", b);
                Engine.SendToObject(b.gameObject, "OnTriggerExit2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        internal static void MouseMessages()
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return;
            }
            // Only OnMouseEnter and OnMouseDown are sent, unlike Unity, which also sends
            // OnMouseOver, OnMouseExit, OnMouseUp and OnMouseDrag.
            Collider2D hit = OverlapPoint(cam.ScreenToWorldPoint(Input.mousePosition));
            if (hit != null && !ReferenceEquals(hit, hovered))
            {
                Engine.SendToObject(hit.gameObject, "OnMouseEnter");
            }
            hovered = hit;
            if (hit != null && Input.GetMouseButtonDown(0))
            {
                Engine.SendToObject(hit.gameObject, "OnMouseDown");
            }
        }

        internal static void Reset()
        {
            touching.Clear();
            hovered = null;
        }
    }

    /// <summary>
    /// Unity's KeyCode has many more keys with other values, including Mouse1 and up, which
    /// GetMouseButton(1) reads there.
    /// </summary>
    public enum KeyCode { Space, A, D, LeftShift, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0 }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> released = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> device = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => released.Contains(KeyCode.Mouse0 + button);

        public static float GetAxisRaw(string axisName)
        {
            if (axisName != "Horizontal")
            {
                throw new System.ArgumentException($"Input Axis {axisName} is not setup.");
            }
            return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
        }

        /// <summary>The device's state; the game sees it from the next frame on.</summary>
        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                device.Add(key);
            }
            else
            {
                device.Remove(key);
            }
        }

        internal static void BeginFrame()
        {
            pressed = new HashSet<KeyCode>(device.Except(held));
            released = new HashSet<KeyCode>(held.Except(device));
            held = new HashSet<KeyCode>(device);
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            released.Clear();
            device.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
