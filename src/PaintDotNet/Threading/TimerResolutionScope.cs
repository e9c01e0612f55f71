/*
 * Raises the system timer resolution to the given milliseconds with timeBeginPeriod for the
 * object's lifetime and undoes it with timeEndPeriod on dispose. Return codes from both calls are
 * ignored.
 */
using PaintDotNet.Diagnostics;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Threading
{
    internal sealed class TimerResolutionScope
        : Disposable
    {
        private int resolutionMs;

        public TimerResolutionScope(int resolutionMs)
        {
            Validate.IsNotNegative(resolutionMs, nameof(resolutionMs));

            this.resolutionMs = resolutionMs;

            _ = TerraFX.Interop.Windows.Windows.timeBeginPeriod((uint)this.resolutionMs);
        }

        protected override void Dispose(bool disposing)
        {
            _ = TerraFX.Interop.Windows.Windows.timeEndPeriod((uint)resolutionMs);
            base.Dispose(disposing);
        }
    }
}
