/*
 * Wraps the native IDCompositionDevice; its sole member checks the device state and reports it as
 * a bool.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionDevice>]
    internal interface ICompositionDevice
        : IObjectRef
    {
        bool CheckDeviceState();
    }
}
