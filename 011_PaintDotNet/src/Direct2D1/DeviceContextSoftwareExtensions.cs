using PaintDotNet.Dxgi;

namespace PaintDotNet.Direct2D1
{
    internal static class DeviceContextSoftwareExtensions
    {
        /// <summary>
        /// True when the device context renders on the CPU: it has no DXGI device (a bitmap render
        /// target), or its adapter is a software one (WARP, the basic render driver).
        /// </summary>
        public static bool IsSoftwareContext(this IDeviceContext deviceContext)
        {
            IDevice device = deviceContext.Device;
            IDxgiDevice? dxgiDevice = device.DxgiDevice;
            return dxgiDevice is null || dxgiDevice.Adapter.IsSoftwareAdapter();
        }
    }
}
