// Stand-in for the Unity engine (not Unity's code): camera, 2D physics, rendering, GUI, UI,
// scene loading and the input system, with only the members that src/ and example/ call.
// Animator.values and GUI.drawn are the stand-in's own, so that a host can show them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Settable fields here, where Unity's Screen.width and height are read-only.
        /// </summary>
        public static int width, height;
    }

    // An orthographic camera over Screen.width x Screen.height.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Picks the first Camera on an active GameObject, where Unity picks by the MainCamera tag.
        /// </summary>
        public static Camera main => Object.FindFirstObjectByType<Camera>();
        float unitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0) * unitsPerPixel + new Vector3(0, 0, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = (p - transform.position) / unitsPerPixel;
            return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, p.z - transform.position.z);
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only circle colliders are seen by both queries, where Unity checks every Collider2D
        /// shape.
        /// </summary>
        static IEnumerable<CircleCollider2D> Colliders(int layerMask) =>
            GameObject.all.Where(g => g.activeSelf && (layerMask & 1 << g.layer) != 0)
                .SelectMany(g => g.components).OfType<CircleCollider2D>().Where(c => c.enabled);

        // Casts over the origin only: the scripts cast with a zero direction, to find what overlaps the circle.
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            new RaycastHit2D
            {
                collider = Colliders(layerMask).Select(c => (c, d: Vector2.Distance(origin, c.transform.position) - c.radius))
                    .Where(h => h.d <= radius).OrderBy(h => h.d).Select(h => h.c).FirstOrDefault()
            };

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask) =>
            Colliders(layerMask).Where(c =>
            {
                var p = c.transform.position;
                var nearest = new Vector2(Math.Clamp(p.x, Math.Min(pointA.x, pointB.x), Math.Max(pointA.x, pointB.x)),
                    Math.Clamp(p.y, Math.Min(pointA.y, pointB.y), Math.Max(pointA.y, pointB.y)));
                return Vector2.Distance(p, nearest) <= c.radius;
            }).ToArray<Collider2D>();
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> values = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is accepted and a trigger stays true, with no controller to consume it as
        /// Unity's does.
        /// </summary>
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.GetValueOrDefault(name);
        public void SetTrigger(string name) => values[name] = true;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public static Texture2D whiteTexture { get; } = new Texture2D { name = "white" };
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static List<Rect> drawn = new List<Rect>();
        public static void DrawTexture(Rect position, Texture image) => drawn.Add(position);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static Scene active;
        public static Scene GetActiveScene() => active;

        // Loads at once; Single unloads the current scene's GameObjects.
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var g in GameObject.all.ToList()) Object.Destroy(g);
            active.buildIndex = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.InputSystem
{
    // Set by the host before a frame; null when there is no mouse.
    public class Mouse
    {
        public static Mouse current;
        public Controls.ButtonControl leftButton = new Controls.ButtonControl();
        public Controls.ButtonControl rightButton = new Controls.ButtonControl();
        public Controls.Vector2Control position = new Controls.Vector2Control();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        public bool isPressed;
        internal bool wasPressed;
        public bool wasPressedThisFrame => isPressed && !wasPressed;
        public bool wasReleasedThisFrame => !isPressed && wasPressed;
    }

    public class Vector2Control
    {
        public Vector2 value;
        public Vector2 ReadValue() => value;
    }
}
