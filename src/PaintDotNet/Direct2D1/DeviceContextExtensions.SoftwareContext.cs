using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;

namespace PaintDotNet.Direct2D1
{
    public static partial class DeviceContextExtensions
    {
        /// <summary>
        /// Whether the context draws on the CPU: its device has no DXGI device (a bitmap target) or
        /// sits on a software adapter (WARP, the basic render driver).
        /// </summary>
        public static bool IsSoftwareContext(this IDeviceContext deviceContext)
        {
            Validate.IsNotNull(deviceContext);

            // The device, its DXGI device and the adapter are cached by their owners, which
            // release them; they are not disposed here.
            if (deviceContext.Device.DxgiDevice is not IDxgiDevice dxgiDevice)
            {
                return true;
            }

            return dxgiDevice.Adapter.IsSoftwareAdapter();
        }
    }
}
