// Stand-in for UnityEngine.Debug: messages go to stderr, prefixed "[log] ", "[warning] ",
// "[error] " or "[exception] ".
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine("[log] " + message);

        public static void LogWarning(object message) => Console.Error.WriteLine("[warning] " + message);

        public static void LogError(object message) => Console.Error.WriteLine("[error] " + message);

        public static void LogException(Exception exception) => Console.Error.WriteLine("[exception] " + exception);
    }
}
