using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// The device (ID2D1Device) that device contexts and their resources belong to. Its proxy
    /// forwards only the factory that made it; <see cref="IDevice1"/> adds the rendering priority.
    /// </summary>
    [NativeInterfaceID("47dd575d-ac05-4cdd-8049-9b02cd16f44c")]
    public interface IDevice
        : IDirect2DResource
    {
    }
}
