/*
 * Formats trace entries as a timestamped line built from the trace type, message and optional
 * data, using the invariant culture; DebugLog calls are compiled away unless DEBUG is defined.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace PaintDotNet.SystemLayer
{
    public static class Tracing
    {
        [Conditional("DEBUG")]
        public static void DebugLog(TraceType traceType, string message, object data = null)
        {
            Log(traceType, message, data);
        }

        public static void Log(TraceType traceType, string message, object data = null)
        {
            // Any exception from formatting or writing is swallowed, so logging never throws into
            // its caller.
            try
            {
                LogImpl(traceType, message, data);
            }
            catch (Exception)
            {
            }
        }

        private static void LogImpl(TraceType traceType, string message, object data = null)
        {
            DateTime dt = DateTime.Now;
            // A null data value becomes the empty string, giving "data=" with nothing after it.
            string dataString = (data ?? string.Empty).ToString();
            WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}: {2}, data={3}", dt.ToLongTimeString(), traceType, message, dataString));
            var msg = new TraceMessage(traceType, dt, message, data);
        }

        private static void WriteLine(string msg)
        {
        }
    }
}
