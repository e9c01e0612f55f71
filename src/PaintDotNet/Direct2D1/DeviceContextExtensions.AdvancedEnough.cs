using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1
{
    public static partial class DeviceContextExtensions
    {
        /// <summary>
        /// Whether a device context can run the app's rendering: its working buffers and effects
        /// use 32-bit float precision (the precision color management needs), so a device that
        /// cannot hold it is not used.
        /// </summary>
        public static bool IsAdvancedEnough(this IDeviceContext deviceContext)
        {
            Validate.IsNotNull(deviceContext);
            return deviceContext.IsBufferPrecisionSupported(BufferPrecision.Float32);
        }
    }
}
