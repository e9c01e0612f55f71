/*
 * Reports whether a device is advanced enough by creating a temporary device context, asking it,
 * and disposing it.
 */
namespace PaintDotNet.Direct2D1
{
    internal static partial class DeviceExtensions
    {
        public static bool IsAdvancedEnough(this IDevice device)
        {
            using var tempDeviceContext = device.CreateDeviceContext(DeviceContextOptions.None);
            return tempDeviceContext.IsAdvancedEnough();
        }
    }
}
