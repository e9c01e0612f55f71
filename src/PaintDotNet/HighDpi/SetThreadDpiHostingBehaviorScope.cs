/*
 * Switches the current thread's DPI hosting behavior and restores the previous behavior on
 * Dispose. The constructor saves the value returned by the setter for that purpose.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.HighDpi
{
    internal struct SetThreadDpiHostingBehaviorScope
        : IDisposable
    {
        private DpiHostingBehavior? oldBehavior;

        public SetThreadDpiHostingBehaviorScope(DpiHostingBehavior newBehavior)
        {
            this.oldBehavior = TerraFX.Interop.Windows.Windows.SetThreadDpiHostingBehavior(newBehavior);
        }

        public void Dispose()
        {
            if (this.oldBehavior is { } oldBeh)
            {
                TerraFX.Interop.Windows.Windows.SetThreadDpiHostingBehavior(oldBeh);
                // Cleared after restoring, so repeating Dispose on the same copy does not restore
                // again.
                this.oldBehavior = null;
            }
        }
    }
}
