/*
 * Converts a DeviceColorSpace to its DxgiColorSpace counterpart: Invalid, ScRgb and Srgb map to
 * invalid, scrgb and srgb, and any other value throws an invalid-enum exception.
 */
using PaintDotNet.Dxgi;

namespace PaintDotNet.Direct2D1;

internal static class DeviceColorSpaceExtensions
{
    public static DxgiColorSpace ToDxgiColorSpace(this DeviceColorSpace deviceColorSpace)
    {
        switch (deviceColorSpace)
        {
            case DeviceColorSpace.Invalid:
                return DxgiColorSpace.invalid;

            case DeviceColorSpace.ScRgb:
                return DxgiColorSpace.scrgb;

            case DeviceColorSpace.Srgb:
                return DxgiColorSpace.srgb;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(deviceColorSpace, nameof(deviceColorSpace));
        }
    }
}
