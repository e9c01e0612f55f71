using PaintDotNet.Input;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Input
{
    using Windows = TerraFX.Interop.Windows.Windows;

    /// <summary>
    /// Raises RawPointerDeviceChanged when the registered window receives WM_POINTERDEVICECHANGE
    /// (a pen, touch or touchpad device arrived, went away or changed its mapping). Windows has no
    /// call that undoes RegisterPointerDeviceNotifications; the registration ends with the window,
    /// so Unregister only stops this source from reacting to later messages.
    /// </summary>
    internal sealed class RawPointerDeviceChangeEventSource
        : IRawPointerDeviceChangeEventSource
    {
        private IntPtr hwnd;
        private bool isDisposed;

        public event EventHandler? RawPointerDeviceChanged;

        public void Register(IntPtr hwnd)
        {
            ObjectDisposedException.ThrowIf(this.isDisposed, this);
            if (hwnd == IntPtr.Zero)
            {
                throw new ArgumentNullException(nameof(hwnd));
            }

            if (this.hwnd != IntPtr.Zero)
            {
                throw new InvalidOperationException("already registered");
            }

            // Range notifications (WM_POINTERDEVICEINRANGE/OUTOFRANGE) are not asked for; only the
            // device list matters here.
            _ = Windows.RegisterPointerDeviceNotifications((HWND)hwnd, false);
            this.hwnd = hwnd;
        }

        public void Unregister()
        {
            this.hwnd = IntPtr.Zero;
        }

        public bool ProcessMessage(ref Win32Message msg)
        {
            if (this.hwnd == IntPtr.Zero
                || msg.HWnd != this.hwnd
                || msg.Msg != (int)Win32WM.WM_POINTERDEVICECHANGE)
            {
                return false;
            }

            RawPointerDeviceChanged?.Invoke(this, EventArgs.Empty);
            msg.Result = IntPtr.Zero;
            return true;
        }

        public void Dispose()
        {
            if (!this.isDisposed)
            {
                Unregister();
                RawPointerDeviceChanged = null;
                this.isDisposed = true;
            }
        }
    }
}
