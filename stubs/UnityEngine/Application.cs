// Stands in for the Unity engine: the application, sound and maths members that the scripts call.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Prints the address; nothing is opened here.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        /// <summary>
        /// Ends the program: the host, listening to quitting, stops.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public static class Mathf
    {
        public static float Floor(float f)
        {
            return MathF.Floor(f);
        }
    }
}
