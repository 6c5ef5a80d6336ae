// Stand-in for the Unity engine: plays the frame loop that the Unity player runs. The host
// (example/, tests/) builds the scene, then steps the game time with Frame or Play.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();

        /// <summary>Every line logged since the scene was made.</summary>
        public static readonly List<string> Log = new List<string>();

        class Routine { public IEnumerator body; public float resumeAt; }

        /// <summary>Destroys the whole scene and sets the game time back to 0.</summary>
        public static void NewScene()
        {
            foreach (GameObject o in objects.ToList()) Object.Destroy(o);
            routines.Clear();
            Log.Clear();
            Time.time = 0;
        }

        /// <summary>Plays frames of dt seconds until the given game time has passed.</summary>
        public static void Play(float seconds, float dt = 0.1f)
        {
            for (float t = 0; t < seconds - dt / 2; t += dt) Frame(dt);
        }

        /// <summary>One frame: Start where not yet called, then Update, then due coroutines.</summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            List<Routine> due = routines.Where(r => r.resumeAt <= Time.time).ToList();
            List<MonoBehaviour> scripts = objects.Where(o => o.activeSelf)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in scripts.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in scripts.Where(b => b)) Call(b, "Update");
            foreach (Routine r in due) Resume(r);
        }

        /// <summary>Calls a message method by name, private ones too; what it throws is logged.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Start(IEnumerator body)
        {
            Routine r = new Routine { body = body };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine r)
        {
            try
            {
                if (r.body.MoveNext())
                {
                    r.resumeAt = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0.0001f);
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            routines.Remove(r);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log.Add(message.ToString());
            Console.WriteLine(message);
        }

        public static void LogException(Exception e) => Log(e.GetType().Name + ": " + e.Message);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
