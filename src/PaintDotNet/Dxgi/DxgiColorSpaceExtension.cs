/*
 * Maps a DXGI color space to a device color space. Only two DXGI values are recognized, and
 * callers choose how to handle any other value: a bool result, a nullable result or an exception.
 */
using PaintDotNet.Direct2D1;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Dxgi
{
    internal static class DxgiColorSpaceExtension
    {
        public static bool TryGetDeviceColorSpace(this DxgiColorSpace dxgiColorSpace, [NotNullWhen(true)] out DeviceColorSpace deviceColorSpace)
        {
            switch (dxgiColorSpace)
            {
                case DxgiColorSpace.RgbFullGamma10NoneP709:
                    deviceColorSpace = DeviceColorSpace.ScRgb;
                    return true;
                case DxgiColorSpace.RgbFullGamma22NoneP709:
                    deviceColorSpace = DeviceColorSpace.Srgb;
                    return true;
                default:
                    // Unrecognized values still write Custom because an out parameter must be
                    // assigned; callers should trust the false return, not this value.
                    deviceColorSpace = DeviceColorSpace.Custom;
                    return false;
            }
        }

        public static DeviceColorSpace? TryGetDeviceColorSpace(this DxgiColorSpace dxgiColorSpace)
        {
            // Delegates to the bool overload so all three methods share one mapping. For example,
            // RgbFullGamma22NoneP709 yields Srgb, and any unmapped value yields null.
            if (!dxgiColorSpace.TryGetDeviceColorSpace(out var deviceColorSpace))
            {
                return null;
            }
            else
            {
                return deviceColorSpace;
            }
        }

        public static DeviceColorSpace GetDeviceColorSpace(this DxgiColorSpace dxgiColorSpace)
        {
            if (!dxgiColorSpace.TryGetDeviceColorSpace(out var deviceColorSpace))
            {
                // Any value the bool overload rejects throws here instead of returning Custom,
                // including defined enum members other than the two mapped ones.
                throw ExceptionUtil.InvalidEnumArgumentException(dxgiColorSpace, nameof(dxgiColorSpace));
            }
            else
            {
                return deviceColorSpace;
            }
        }
    }
}
