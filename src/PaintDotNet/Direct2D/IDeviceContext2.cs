using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// The version-2 device context (ID2D1DeviceContext2). As DeviceContext2Proxy forwards it, it
    /// has the members of IDeviceContext1; like IDeviceContext with IDrawingContext1 and
    /// IDeviceContext1 with IDrawingContext2, it is a drawing context one version higher.
    /// </summary>
    [NativeInterfaceID("394ea6a3-0c34-4321-950b-6ca20f0be6c7")]
    public interface IDeviceContext2
        : IDeviceContext1,
          IDrawingContext3
    {
    }
}
