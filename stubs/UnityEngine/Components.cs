// Stand-in for the Unity engine: time, input, the camera, 2D physics (triggers only), and the
// renderers and audio as plain state (nothing is drawn or heard).
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        // Set by the host each frame.
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, while in Unity these report the actual screen.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = 2 * orthographicSize, width = height * Screen.width / Screen.height;
            var centre = transform.position;
            return new Vector3(centre.x + (position.x / Screen.width - 0.5f) * width, centre.y + (position.y / Screen.height - 0.5f) * height, centre.z + position.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;

        /// <summary>
        /// Play here only sets isPlaying, which stays true until Stop; in Unity a clip plays, and
        /// isPlaying turns false when it finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal Vector2 Centre => transform.position;
        internal float WorldRadius => radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        // The distance from a point to the nearest of the edges, offset by the object's position.
        internal float Distance(Vector2 point)
        {
            float nearest = float.MaxValue;
            Vector2 offset = transform.position;
            for (int i = 0; i + 1 < points.Length; i++)
            {
                Vector2 a = points[i] + offset, b = points[i + 1] + offset, ab = b - a;
                float square = ab.x * ab.x + ab.y * ab.y;
                float t = square == 0 ? 0 : Mathf.Clamp(((point.x - a.x) * ab.x + (point.y - a.y) * ab.y) / square, 0, 1);
                nearest = Math.Min(nearest, (point - (a + ab * t)).magnitude);
            }
            return nearest;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // A point query: the first circle that holds the point, skipping layer 2 (Ignore Raycast). Edges hold no area.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = Engine.Colliders().OfType<CircleCollider2D>()
                .FirstOrDefault(c => c.gameObject.layer != 2 && (origin - c.Centre).magnitude <= c.WorldRadius)
        };
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }
}
