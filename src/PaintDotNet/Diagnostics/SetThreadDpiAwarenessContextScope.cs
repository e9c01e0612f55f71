/*
 * Switches the calling thread's DPI awareness for the lifetime of a using block and restores the
 * previous context on Dispose.
 */
using PaintDotNet;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Diagnostics
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal struct SetThreadDpiAwarenessContextScope
        : IDisposable
    {
        private DpiAwarenessContext oldContext;

        public SetThreadDpiAwarenessContextScope(DpiAwarenessContext newContext)
        {
            // SetThreadDpiAwarenessContext returns the prior context, or null when it fails; in
            // that case Dispose restores nothing.
            this.oldContext = (DpiAwarenessContext)Windows.SetThreadDpiAwarenessContext(newContext);
        }

        public void Dispose()
        {
            if (oldContext != DpiAwarenessContext.Null)
            {
                Windows.SetThreadDpiAwarenessContext(oldContext);
                // Resetting to Null makes a repeated Dispose on this instance a no-op.
                oldContext = DpiAwarenessContext.Null;
            }
        }
    }
}
