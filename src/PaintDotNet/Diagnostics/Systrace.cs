using System;
using System.Diagnostics.Tracing;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Diagnostics
{
    /// <summary>
    /// Timed trace events: BeginEvent writes a begin event and the returned scope writes the
    /// matching end event when disposed. Nothing is written unless a listener has enabled the
    /// event source, which callers can test with <see cref="IsTracing"/> before building a name.
    /// </summary>
    internal static class Systrace
    {
        private static readonly SystraceEventSource eventSource = new();

        public static bool IsTracing
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => eventSource.IsEnabled();
        }

        /// <summary>
        /// Without a name, the event is named after the calling member.
        /// </summary>
        public static BeginEventScope BeginEvent([CallerMemberName] string? name = null)
        {
            if (!IsTracing)
            {
                return default;
            }

            string eventName = string.IsNullOrEmpty(name) ? "(unnamed)" : name;
            eventSource.Begin(eventName);
            return new BeginEventScope(eventName);
        }

        /// <summary>
        /// Writes the end event of a scope that <see cref="BeginEvent"/> began.
        /// </summary>
        internal static void EndEvent(string name)
        {
            eventSource.End(name);
        }

        [EventSource(Name = "PaintDotNet-Systrace")]
        private sealed class SystraceEventSource
            : EventSource
        {
            [Event(1, Opcode = EventOpcode.Start, Level = EventLevel.Verbose)]
            public void Begin(string name) => WriteEvent(1, name);

            [Event(2, Opcode = EventOpcode.Stop, Level = EventLevel.Verbose)]
            public void End(string name) => WriteEvent(2, name);
        }
    }

    /// <summary>
    /// The scope of a trace event that <see cref="Systrace.BeginEvent"/> began: disposing it
    /// writes the matching end event. The default value (tracing was off) writes nothing.
    /// </summary>
    internal readonly struct BeginEventScope
        : IDisposable
    {
        private readonly string? name;

        internal BeginEventScope(string name)
        {
            this.name = name;
        }

        public void Dispose()
        {
            if (this.name is not null)
            {
                Systrace.EndEvent(this.name);
            }
        }
    }
}
