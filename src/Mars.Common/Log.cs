/*
 * Thin wrappers that pass warnings and formatted errors to System.Diagnostics.Trace and its
 * configured listeners.
 */
using System.Diagnostics;

namespace Mars.Common.Logging
{
    public static class Log
    {
        public static void Warn(string message)
        {
            Trace.TraceWarning(message);
        }

        public static void ErrorFormat(string format, params object[] args)
        {
            Trace.TraceError(format, args);
        }
    }
}
