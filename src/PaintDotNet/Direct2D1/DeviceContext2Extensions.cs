/*
 * Wraps a device context and a color context, which may be null, in a PushColorContextScope and
 * returns it.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1;

internal static class DeviceContext2Extensions
{
    public static PushColorContextScope UseColorContext(
        this IDeviceContext2 deviceContext,
        IDeviceColorContext? colorContext)
    {
        return new PushColorContextScope(deviceContext, colorContext);
    }
}
