/*
 * Raises the system timer resolution to the given number of milliseconds for this object's
 * lifetime. It pairs timeBeginPeriod in the constructor with timeEndPeriod, using the same value,
 * in Dispose.
 */
using PaintDotNet.Diagnostics;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal sealed class TimerResolutionScope
        : Disposable
    {
        private int resolutionMs;

        public TimerResolutionScope(int resolutionMs)
        {
            Validate.IsNotNegative(resolutionMs, nameof(resolutionMs));
            this.resolutionMs = resolutionMs;
            Windows.timeBeginPeriod((uint)this.resolutionMs);
        }

        protected override void Dispose(bool disposing)
        {
            // Runs whether or not disposing is true, and passes the exact value that was given to
            // timeBeginPeriod.
            Windows.timeEndPeriod((uint)this.resolutionMs);
            base.Dispose(disposing);
        }
    }
}
