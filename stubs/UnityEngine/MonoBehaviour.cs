// Stands in for the Unity engine: scripts, their coroutines and the frame loop that resumes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the named IEnumerator method, private ones too, at once up to its first yield.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Coroutine coroutine = new Coroutine(this, methodName, (IEnumerator)method.Invoke(this, null));
            Coroutine.running.Add(coroutine);
            coroutine.Resume();
        }

        /// <summary>
        /// Stops every coroutine of that name on this script, the calling one too.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in Coroutine.running.FindAll(c => c.owner == this && c.name == methodName))
            {
                coroutine.stopped = true;
                Coroutine.running.Remove(coroutine);
            }
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Calls a method of the script by name, if it has one; an exception is logged, as the engine
        /// logs it and goes on.
        /// </summary>
        internal void Call(string methodName, params object[] args)
        {
            try
            {
                GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        internal static void Log(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }

    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal readonly MonoBehaviour owner;
        internal readonly string name;
        internal bool stopped;
        readonly IEnumerator routine;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, string name, IEnumerator routine)
        {
            this.owner = owner;
            this.name = name;
            this.routine = routine;
        }

        internal void Resume()
        {
            bool more = false;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                MonoBehaviour.Log(e);
            }
            if (!more)
            {
                running.Remove(this);
            }
            resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        /// <summary>
        /// Resumes the coroutines whose wait is over; a small margin absorbs rounding of the clock.
        /// </summary>
        internal static void ResumeDue()
        {
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (!coroutine.stopped && coroutine.resumeAt <= Time.time + 1e-6)
                {
                    coroutine.Resume();
                }
            }
        }
    }

    /// <summary>
    /// Resumes when that many seconds of scaled time have passed.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        internal static double time;
    }

    /// <summary>
    /// The frame loop, for the host to call: scaled time advances, due coroutines resume, and at the
    /// end of the frame a pending scene load is carried out.
    /// </summary>
    public static class PlayerLoop
    {
        public static void RunFrame(float deltaTime)
        {
            Time.time += deltaTime * Time.timeScale;
            Coroutine.ResumeDue();
            SceneManagement.SceneManager.EndFrame();
        }
    }
}
