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
        public static EventScope BeginEvent([CallerMemberName] string? name = null)
        {
            if (!IsTracing)
            {
                return default;
            }

            string eventName = string.IsNullOrEmpty(name) ? "(unnamed)" : name;
            eventSource.Begin(eventName);
            return new EventScope(eventName);
        }

        public readonly struct EventScope
            : IDisposable
        {
            private readonly string? name;

            internal EventScope(string name)
            {
                this.name = name;
            }

            public void Dispose()
            {
                if (this.name is not null)
                {
                    eventSource.End(this.name);
                }
            }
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
}
