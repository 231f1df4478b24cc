// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// This stub is false only for null; Unity's operator also gives false for an object that
        /// has been destroyed.
        /// </summary>
        public static implicit operator bool(Object exists) { return exists is not null; }
    }

    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public class CreateAssetMenuAttribute : Attribute { }

    public class SerializeField : Attribute { }

    public class Transform
    {
        public Vector3 position;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        { // Calls the method once, time seconds of game time later.
            PlayerLoop.Schedule(this, methodName, time);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform = new Transform();

        public GameObject(string name)
        { // Belongs to the scene being built.
            this.name = name;
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only the flag changes in this stub, and its loop still calls Update on the object's
        /// components; in Unity an inactive object's components stop getting Update.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>
        /// Unity runs Awake at once when a component is added to an active object; this stub waits
        /// for the scene load in RunFrame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main
        { // The scene's camera.
            // Unity returns the first enabled camera tagged MainCamera; this stub takes any
            // camera, with no tag or enabled check.
            get { return PlayerLoop.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        { // Orthographic, on a 1920x1080 screen whose height spans 2 x orthographicSize units.
            float unitsPerPixel = 2f * orthographicSize / 1080f;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 960f) * unitsPerPixel, centre.y + (position.y - 540f) * unitsPerPixel, centre.z + position.z);
        }
    }

    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    }

    public record struct Vector3Int(int x, int y, int z);

    public record struct Color32(byte r, byte g, byte b, byte a);

    public enum KeyCode { W, A, S, D, Mouse0 }

    public static class Input
    { // What the host fed for this frame only.
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static float wheel;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? wheel : 0f; }

        // The host's side.
        public static void Press(KeyCode key) { down.Add(key); }

        public static void Release(KeyCode key) { up.Add(key); }

        public static void Scroll(float delta) { wheel = delta; }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            wheel = 0f;
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } } // Every frame is 0.02 s of game time.
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static bool isPlaying = true; // The host's loop runs while it is set.

        public static void Quit() { isPlaying = false; }
    }
}
