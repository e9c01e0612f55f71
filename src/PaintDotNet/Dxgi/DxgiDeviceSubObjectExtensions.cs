/*
 * Typed forms of GetDevice: GetDevice<T> converts with CastOrTransferRef, while TryGetDevice<T>
 * may give null when the device lacks T.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi;

internal static class DxgiDeviceSubObjectExtensions
{
    public static T GetDevice<T>(this IDxgiDeviceSubObject dxgiSubObject)
        where T : class, IObjectRef
    {
        return dxgiSubObject.GetDevice().CastOrTransferRef<T>();
    }

    public static T? TryGetDevice<T>(this IDxgiDeviceSubObject dxgiSubObject)
        where T : class, IObjectRef
    {
        var device = dxgiSubObject.GetDevice();
        if (device is T result)
        {
            return result;
        }
        else
        {
            result = device.TryCreateRef<T>();
            // The untyped reference is disposed after the T reference is attempted, so the caller
            // owns only the result, if any.
            device.Dispose();
            return result;
        }
    }
}
