using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    using Windows = TerraFX.Interop.Windows.Windows;

    internal sealed partial class WaitableTimer
    {
        /// <summary>
        /// Arms the timer: it is signaled DueTimeMs from now, then every PeriodMs (once only when
        /// PeriodMs is zero). Starting it again re-arms it with the current values.
        /// </summary>
        public unsafe void Start()
        {
            // A negative due time counts from now, in 100 ns units.
            LARGE_INTEGER dueTime = default;
            dueTime.QuadPart = -(long)this.dueTime * 10_000;

            bool ok = Windows.SetWaitableTimer(
                (HANDLE)this.SafeWaitHandle.DangerousGetHandle(),
                &dueTime,
                this.period,
                0,
                null,
                false);

            if (!ok)
            {
                int lastError = Marshal.GetLastWin32Error();
                WindowsUtil.ThrowWin32Error("SetWaitableTimer() returned FALSE", lastError);
            }
        }
    }
}
