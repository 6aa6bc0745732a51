// A plain stand-in for the Unity engine: no rendering, physics, assets or editor.
// Values, timing, input and the application, with only the members the game calls.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class SpriteRenderer : Component
    {
        /// <summary>
        /// A new SpriteRenderer's color here is all zero, which is transparent black; in Unity it
        /// starts white.
        /// </summary>
        public Color color;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool isMouseDown;

        /// <summary>
        /// True in the frame after a click of the left button (0).
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && isMouseDown;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// In this stub, Quit only raises quitting and returns, so the caller runs on; Unity's
        /// player also closes the application.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
