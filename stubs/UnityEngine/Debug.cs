// Stand-in for Unity's UnityEngine.Debug (engine not available here).
using System;

namespace UnityEngine
{
    // Writes to the console: Log to standard output, warnings and errors to standard error.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}
