// Stand-in for TDM's logger: writes to standard error.
using System;
using System.Diagnostics;

namespace TDM.External.Logger
{
    /// <summary>
    /// TDM's log
    /// </summary>
    public static class Logger
    {
        public static void WriteLine(TraceEventType type, string message)
        {
            Console.Error.WriteLine(type + ": " + message);
        }
    }
}
