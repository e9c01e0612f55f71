/*
 * Device-context lifecycle built on the creation parameters: EnsureCreated and EnsureDestroyed
 * drive what IsCreated reports, and DeviceContext and TargetBitmap are nullable, so callers must
 * handle null.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    internal interface IDeviceContextHandler
        : IDeviceContextParameters,
          IObjectRef,
          IFactoryProperty,
          IInternalImpl
    {
        bool IsCreated { get; }
        bool AllowHardwareDevice { get; set; }
        bool IsUsingHardwareDevice { get; }
        SizeInt32 TargetSize { get; set; }

        IDeviceContext? DeviceContext { get; }
        IDeviceBitmap? TargetBitmap { get; }

        void EnsureCreated();
        void EnsureDestroyed();
    }
}
