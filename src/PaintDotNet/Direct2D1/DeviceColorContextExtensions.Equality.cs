using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1;

partial class DeviceColorContextExtensions
{
    /// <summary>
    /// True only when the two contexts surely describe the same colour space (then converting
    /// between them can be skipped); false when they differ or when that cannot be told cheaply.
    /// Two nulls are equal, a null and a context are not. The checks run cheapest first: the same
    /// object, both sRGB or both scRGB, the same kind with the same DXGI colour space, simple
    /// profile or known colour space, and for two raw ICC profiles equal hashes or bytes.
    /// </summary>
    public static bool IsDefinitelyEqualTo(this IDeviceColorContext? colorContext, IDeviceColorContext? otherColorContext)
    {
        if (ReferenceEquals(colorContext, otherColorContext))
        {
            return true;
        }

        if (colorContext is null || otherColorContext is null)
        {
            return false;
        }

        if ((colorContext.IsDefinitelySrgb() && otherColorContext.IsDefinitelySrgb())
            || (colorContext.IsDefinitelyScRgb() && otherColorContext.IsDefinitelyScRgb()))
        {
            return true;
        }

        if (colorContext.Type != otherColorContext.Type)
        {
            return false;
        }

        switch (colorContext.Type)
        {
            case DeviceColorContextType.Dxgi:
                return colorContext.DxgiColorSpace == otherColorContext.DxgiColorSpace;

            case DeviceColorContextType.Simple:
                return colorContext.SimpleColorProfile == otherColorContext.SimpleColorProfile;

            case DeviceColorContextType.Profile:
                if (colorContext.ColorSpace != DeviceColorSpace.Invalid
                    || otherColorContext.ColorSpace != DeviceColorSpace.Invalid)
                {
                    return colorContext.ColorSpace == otherColorContext.ColorSpace;
                }

                if (colorContext.ProfileBytesBigHash is { } bigHash
                    && otherColorContext.ProfileBytesBigHash is { } otherBigHash)
                {
                    return bigHash == otherBigHash;
                }

                return colorContext.GetProfileBytes().Span.SequenceEqual(otherColorContext.GetProfileBytes().Span);

            default:
                throw new InternalErrorException(
                    ExceptionUtil.InvalidEnumArgumentException(colorContext.Type, "colorContext.Type"));
        }
    }
}
