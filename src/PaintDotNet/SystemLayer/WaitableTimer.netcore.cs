/*
 * A WaitHandle backed by an unnamed Win32 waitable timer that the constructor creates. The
 * manualReset flag chooses between a timer that stays signaled until it is reset and one that
 * resets after releasing a waiter. PeriodMs and DueTimeMs hold non-negative millisecond settings.
 */
using Microsoft.Win32.SafeHandles;
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal sealed partial class WaitableTimer
        : WaitHandle
    {
        private readonly bool manualReset;
        private int dueTime;
        private int period;

        public unsafe WaitableTimer(bool manualReset)
        {
            this.manualReset = manualReset;
            
            var handle = Windows.CreateWaitableTimerW(null, this.manualReset, null);
            if (handle == HANDLE.NULL)
            {
                // The error code is read right after the failing call, before any other call can
                // replace it.
                int lastError = Marshal.GetLastWin32Error();
                WindowsUtil.ThrowWin32Error("CreateWaitableTimerW() returned NULL", lastError);
            }

            // Because ownsHandle is true, the timer handle is closed when this WaitHandle is
            // disposed.
            this.SafeWaitHandle = new SafeWaitHandle((nint)handle, true);
        }

        public int PeriodMs
        {
            get => period;
            set
            {
                Validate.IsNotNegative(value, nameof(value));
                period = value;
            }
        }

        public int DueTimeMs
        {
            get => dueTime;
            set
            {
                Validate.IsNotNegative(value, nameof(value));
                this.dueTime = value;
            }
        }
    }
}
