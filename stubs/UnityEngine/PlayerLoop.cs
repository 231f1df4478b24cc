// Stand-in for the Unity engine: the host's side of its player loop, not Unity's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(int frame, MonoBehaviour target, string method)> invokes = new List<(int, MonoBehaviour, string)>();
        private static int frame;

        internal static void Schedule(MonoBehaviour target, string method, float delay)
        {
            invokes.Add((frame + (int)Math.Round(delay / Time.deltaTime), target, method));
        }

        public static void RunFrame()
        { // A scene to load is built, woken and started; then FixedUpdate, Update and the due Invoke calls.
            if (SceneManager.loading is int index)
            {
                SceneManager.loading = null;
                objects.Clear();
                invokes.Clear();
                SceneManager.scenesInBuild[index]();
                Call("Awake");
                Call("Start");
            }
            Call("FixedUpdate");
            Call("Update");
            foreach (var due in invokes.Where(i => i.frame <= frame).ToList())
            {
                invokes.Remove(due);
                Call(due.target, due.method);
            }
            Input.EndFrame();
            frame++;
        }

        private static void Call(string method)
        {
            foreach (MonoBehaviour behaviour in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, method);
            }
        }

        private static void Call(MonoBehaviour target, string method)
        { // As Unity's console does, an exception is printed and the frame goes on.
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}
