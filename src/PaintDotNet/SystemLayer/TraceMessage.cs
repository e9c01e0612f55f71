/*
 * Holds one trace event's severity, timestamp, message text and attached data object, all set by
 * the constructor; TraceType names three severity levels.
 */
using System;
using System.Runtime.CompilerServices;
namespace PaintDotNet.SystemLayer
{
    public sealed class TraceMessage
    {
        public TraceType TraceType { get; private set; }
        public string Message { get; private set; }
        public object Data { get; private set; }
        public DateTime DateTime { get; private set; }
        /// <summary>
        /// Internal, so only code in this assembly can create messages; the private setters keep
        /// the values fixed afterwards.
        /// </summary>
        internal TraceMessage(TraceType traceType, DateTime dateTime, string message, object data)
        {
            TraceType = traceType;
            DateTime = dateTime;
            Message = message;
            Data = data;
        }
    }
    public enum TraceType
    {
        Info,
        Warning,
        Error
    }
}
