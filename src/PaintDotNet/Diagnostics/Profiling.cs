using System;
using System.Diagnostics;

namespace PaintDotNet.Diagnostics;

/// <summary>
/// Named profiling zones (<c>using (Profiling.UseEnter("name")) { ... }</c>): a zone times itself
/// and, when it ends, writes its name and duration to the trace listeners.
/// </summary>
internal static class Profiling
{
    public static Scope UseEnter(string name)
    {
        return new Scope(name, Stopwatch.GetTimestamp());
    }

    public struct Scope
        : IDisposable
    {
        private string? name;
        private readonly long startTimestamp;

        internal Scope(string name, long startTimestamp)
        {
            this.name = name;
            this.startTimestamp = startTimestamp;
        }

        public void Dispose()
        {
            if (this.name is not null)
            {
                TimeSpan elapsed = Stopwatch.GetElapsedTime(this.startTimestamp);
                Trace.WriteLine($"{this.name}: {elapsed.TotalMilliseconds:F3} ms", nameof(Profiling));
                this.name = null;
            }
        }
    }
}
