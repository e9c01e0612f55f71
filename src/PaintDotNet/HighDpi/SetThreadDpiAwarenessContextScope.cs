/*
 * Switches the current thread's DPI awareness context and restores the previous one when disposed.
 * It is meant for a using block on one thread. A default-constructed scope holds no old context,
 * so disposing it does nothing.
 */
using System;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.HighDpi
{
    internal struct SetThreadDpiAwarenessContextScope
        : IDisposable
    {
        private DpiAwarenessContext? oldContext;

        public SetThreadDpiAwarenessContextScope(DpiAwarenessContext newContext)
        {
            this.oldContext = (DpiAwarenessContext)TerraFX.Interop.Windows.Windows.SetThreadDpiAwarenessContext((DPI_AWARENESS_CONTEXT)newContext);
        }

        public void Dispose()
        {
            if (this.oldContext is { } oldCtx)
            {
                TerraFX.Interop.Windows.Windows.SetThreadDpiAwarenessContext((DPI_AWARENESS_CONTEXT)oldCtx);
                // Clearing the saved context makes a second Dispose on this copy do nothing.
                this.oldContext = null;
            }
        }
    }
}
