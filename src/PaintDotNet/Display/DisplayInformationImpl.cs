/*
 * Shared base for monitor display information that caches the monitor's advanced color info and
 * raises AdvancedColorInfoChanged when a recomputed value differs. Derived types supply the value
 * by overriding GetAdvancedColorInfo. Refresh and the deferred call queued by the constructor both
 * go through UpdateAdvancedColorInfo, which does nothing once the object is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;
using PaintDotNet.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

namespace PaintDotNet.Display
{
    internal abstract class DisplayInformationImpl
        : RefTrackedObject
        , IDisplayInformation
    {
        private readonly GdiMonitor monitor;

        private AdvancedColorInfo? advancedColorInfo = null;

        protected DisplayInformationImpl(GdiMonitor monitor)
        {
            this.monitor = monitor;

            // On the UI thread, the first update is queued to run later on that same thread
            // instead of inside the constructor.
            if (ThreadUtil.IsOnUIThread)
            {
                // WG.Display.DisplayInformation objects need us to be pumping the message queue
                ThreadApcQueue.QueueUserApc(ThreadApcQueue.CurrentThreadSafeHandle, UpdateAdvancedColorInfo);
            }
        }

        public GdiMonitor Monitor => monitor;

        public event ValueChangedEventHandler<AdvancedColorInfo>? AdvancedColorInfoChanged;

        public AdvancedColorInfo AdvancedColorInfo
        {
            get
            {
                // If no update has run yet, the value is computed on first read, and this read
                // does not raise the change event.
                advancedColorInfo ??= GetAdvancedColorInfo();
                return advancedColorInfo;
            }

            private set
            {
                if (value != this.advancedColorInfo)
                {
                    AdvancedColorInfo? oldValue = this.advancedColorInfo;
                    this.advancedColorInfo = value;
                    AdvancedColorInfoChanged.Raise(this, oldValue, value);
                }
            }
        }

        protected void UpdateAdvancedColorInfo()
        {
            if (IsDisposed)
            {
                return;
            }

            AdvancedColorInfo = GetAdvancedColorInfo();
        }

        protected virtual AdvancedColorInfo GetAdvancedColorInfo()
        {
            return null!;
        }

        public void Refresh()
        {
            VerifyNotDisposed();
            UpdateAdvancedColorInfo();
        }
    }
}
