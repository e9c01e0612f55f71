/*
 * Wraps a Win32 DPI awareness context handle in a value type. It converts implicitly both ways, so
 * it can be passed straight to Windows calls and built from what they return. It also exposes the
 * predefined system contexts as named instances and compares by raw handle value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Diagnostics
{
    using Windows = TerraFX.Interop.Windows.Windows;
    // Wrapper for a DPI_AWARENESS_CONTEXT
    internal readonly struct DpiAwarenessContext : IEquatable<DpiAwarenessContext>
    {
        /// <summary>
        /// The only state: the raw handle, compared and converted as is.
        /// </summary>
        private readonly DPI_AWARENESS_CONTEXT value;

        private DpiAwarenessContext(DPI_AWARENESS_CONTEXT value)
        {
            this.value = value;
        }

        public static implicit operator DpiAwarenessContext(DPI_AWARENESS_CONTEXT context) => new(context);
        /// <summary>
        /// This conversion lets SetThreadDpiAwarenessContextScope pass a wrapper directly to
        /// SetThreadDpiAwarenessContext without unwrapping it.
        /// </summary>
        public static implicit operator DPI_AWARENESS_CONTEXT(DpiAwarenessContext context) => context.value;

        /// <summary>
        /// SetThreadDpiAwarenessContextScope uses this as its sentinel for "nothing to restore".
        /// </summary>
        public static readonly DpiAwarenessContext Null = new(DPI_AWARENESS_CONTEXT.NULL);
        public static readonly DpiAwarenessContext Unaware = new(Windows.DPI_AWARENESS_CONTEXT_UNAWARE);
        public static readonly DpiAwarenessContext SystemAware = new(Windows.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE);
        public static readonly DpiAwarenessContext PerMonitorAware = new(Windows.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE);
        public static readonly DpiAwarenessContext PerMonitorAwareV2 = new(Windows.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2);
        public static readonly DpiAwarenessContext UnawareGdiScaled = new(Windows.DPI_AWARENESS_CONTEXT_UNAWARE_GDISCALED);

        /// <summary>
        /// Equality is by handle value alone, so a context matches a predefined instance only when
        /// its handle is identical.
        /// </summary>
        public static bool operator ==(DpiAwarenessContext a, DpiAwarenessContext b) => a.value == b.value;
        public static bool operator !=(DpiAwarenessContext a, DpiAwarenessContext b) => !(a == b);
        public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);
        public bool Equals(DpiAwarenessContext other) => value == other.value;
    }
}
