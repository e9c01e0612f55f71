/*
 * Builds IColorProfile instances from several sources: raw ICC bytes, WIC-style color contexts,
 * device color contexts, EXIF and device color-space enums, and CICP values. Every byte-based path
 * funnels into the private Create overload, which settles the big hash and asks the shared cache
 * for an existing profile. Only on a miss does CreateImpl run, open a WCS profile handle, convert
 * it to ICC-only form if needed and build the object. The TryCreate wrappers turn non-critical
 * failures into null. The remaining static helpers probe whether WIC can convert to or from a
 * context, and parse ICC colorant and tone-curve tags to build a colorant matrix or detect a
 * linear curve.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;

using PhotoSauce.MagicScaler.Experimental;

using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Wcs;

namespace PaintDotNet.Imaging;

internal sealed partial class ColorProfile
    : RefTrackedObject,
      IColorProfile
{
    /// <summary>
    /// Returns null when the factory has no default context for the pixel format; the temporary
    /// context is disposed on return.
    /// </summary>
    public static IColorProfile? TryCreateDefault(in PixelFormat pixelFormat)
    {
        using IColorContext? colorContext = ImagingFactory.Instance.TryCreateDefaultColorContext(in pixelFormat);
        return colorContext is not null ? ColorProfile.Create(colorContext) : null;
    }

    /// <summary>
    /// Non-critical exceptions from parsing, validation or caching become null, and critical ones
    /// are rethrown. The other TryCreate overloads follow the same rule and also return null for a
    /// null argument.
    /// </summary>
    public static IColorProfile? TryCreate(ReadOnlySpan<byte> profileBytes)
    {
        try
        {
            return ColorProfile.Create(profileBytes);
        }
        catch (Exception ex)
        {
            if (ex.IsCriticalException())
            {
                throw;
            }
            else
            {
                return null;
            }
        }
    }

    public static IColorProfile? TryCreate(IColorContext colorContext)
    {
        if (colorContext is null)
        {
            return null;
        }

        try
        {
            return ColorProfile.Create(colorContext);
        }
        catch (Exception ex)
        {
            if (ex.IsCriticalException())
            {
                throw;
            }
            else
            {
                return null;
            }
        }
    }

    public static IColorProfile? TryCreate(IDeviceColorContext deviceColorContext)
    {
        if (deviceColorContext is null)
        {
            return default;
        }

        try
        {
            return ColorProfile.Create(deviceColorContext);
        }
        catch (Exception ex)
        {
            if (ex.IsCriticalException())
            {
                throw;
            }
            else
            {
                return null;
            }
        }
    }

    public static IColorProfile? TryCreate(CicpColorSpace cicpColorSpace)
    {
        try
        {
            return ColorProfile.Create(cicpColorSpace);
        }
        catch (Exception ex)
        {
            if (ex.IsCriticalException())
            {
                throw;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Only Srgb and AdobeRgb are mapped, each through its shared color context; any other value
    /// throws an invalid-enum exception.
    /// </summary>
    public static IColorProfile Create(
        ExifColorSpace exifColorSpace)
    {
        using BeginEventScope eventScope = Systrace.BeginEvent("ColorProfile::Create(ExifColorSpace)");
        IColorProfile result;
        switch (exifColorSpace)
        {
            case ExifColorSpace.Srgb:
                result = ColorProfile.Create(ColorContexts.Srgb);
                break;

            case ExifColorSpace.AdobeRgb:
                result = ColorProfile.Create(ColorContexts.AdobeRgb);
                break;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(exifColorSpace);
        }

        return result;
    }

    /// <summary>
    /// Only Srgb and ScRgb are mapped; any other value throws.
    /// </summary>
    public static IColorProfile Create(DeviceColorSpace colorSpace)
    {
        using BeginEventScope eventScope = Systrace.BeginEvent("ColorProfile::Create(DeviceColorSpace)");
        IColorProfile result;
        switch (colorSpace)
        {
            case DeviceColorSpace.Srgb:
                result = ColorProfile.Create(ColorContexts.Srgb);
                break;

            case DeviceColorSpace.ScRgb:
                result = ColorProfile.Create(ColorContexts.ScRgb);
                break;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(colorSpace);
        }

        return result;
    }

    /// <summary>
    /// Creates a <see cref="ColorProfile"/> from raw ICC profile bytes.
    /// </summary>
    /// <param name="profileBytes">The raw ICC profile bytes.</param>
    /// <returns>A new <see cref="ColorProfile"/> instance.</returns>
    public static IColorProfile Create(ReadOnlySpan<byte> profileBytes)
    {
        using BeginEventScope eventScope = Systrace.BeginEvent("ColorProfile::Create(ReadOnlySpan)");
        // A null hash makes the private overload compute it from the bytes.
        return ColorProfile.Create(profileBytes, profileBytesBigHash: null, colorContext: null);
    }

    public static IColorProfile Create(IColorContext colorContext)
    {
        using BeginEventScope eventScope = Systrace.BeginEvent("ColorProfile::Create(IColorContext)");
        // The context's own precomputed big hash becomes the cache key. The context itself is
        // passed along so that CreateImpl can read its EXIF kind or bytes on a miss.
        ReadOnlyMemory<byte> profileBytes = colorContext.GetProfileBytes();
        return ColorProfile.Create(
            profileBytes.Span,
            colorContext.ProfileBytesBigHash,
            colorContext);
    }

    public static IColorProfile Create(IDeviceColorContext deviceColorContext)
    {
        using BeginEventScope eventScope = Systrace.BeginEvent("ColorProfile::Create(IDeviceColorContext)");
        // Simple device contexts are rebuilt as an imaging color context from their simple
        // profile. Other kinds pass their raw bytes and hash, with no color context.
        if (deviceColorContext.Type == DeviceColorContextType.Simple)
        {
            IImagingFactory imagingFactory = ImagingFactory.Instance;
            using IColorContext colorContext = imagingFactory.CreateColorContext(deviceColorContext.SimpleColorProfile);
            return ColorProfile.Create(colorContext);
        }
        else
        {
            return ColorProfile.Create(
                deviceColorContext.GetProfileBytes().Span,
                profileBytesBigHash: deviceColorContext.ProfileBytesBigHash,
                colorContext: null);
        }
    }

    public static IColorProfile Create(
        CicpColorSpace cicpColorSpace)
    {
        using BeginEventScope eventScope = Systrace.BeginEvent("ColorProfile::Create(CicpColorSpace)");
        return CicpHelpers.CreateColorProfile(cicpColorSpace);
    }

    private static IColorProfile Create(
        ReadOnlySpan<byte> profileBytes,
        ColorProfileBigHash? profileBytesBigHash,
        IColorContext? colorContext)
    {
        using BeginEventScope eventScope = Systrace.BeginEvent("ColorProfile::Create(ReadOnlySpan, IColorContext?)");

        // After this line the hash always has a value, so GetOrAdd never falls back to hashing the
        // bytes itself.
        profileBytesBigHash ??= profileBytes.CreateLogicalBigHash();
        cache.GetOrAdd(profileBytes, profileBytesBigHash.GetValueOrDefault(), colorContext, CreateImpl, out IColorProfile colorProfile);
        return colorProfile;
    }

    private static ColorProfile CreateImpl(ReadOnlySpan<byte> profileBytes, IColorContext? colorContext)
    {
        using BeginEventScope eventScope = Systrace.BeginEvent("ColorProfile::CreateImpl");

        SafeWcsProfileHandle hwcsProfile;

        // Runs only on a cache miss. With no context the argument bytes are parsed directly;
        // otherwise the bytes come from the context.
        if (colorContext is null)
        {
            hwcsProfile = CreateIccWcsProfileHandle(profileBytes);
        }
        else if (colorContext.Type == ColorContextType.ExifColorSpace)
        {
            // This branch ignores the profileBytes argument and uses the embedded profile for the
            // EXIF space, while the cache key is still the hash of the argument bytes.
            ReadOnlySpan<byte> profileBytes2 =
                colorContext.ExifColorSpace switch
                {
                    ExifColorSpace.Srgb => D2D1ColorProfileBytes.Srgb.NotNull(),
                    ExifColorSpace.AdobeRgb => D2D1ColorProfileBytes.AdobeRgb.NotNull(),
                    _ => throw new InvalidProfileException($"Unrecognized EXIF color space: {colorContext.ExifColorSpace}"),
                };

            hwcsProfile = CreateIccWcsProfileHandle(profileBytes2);
        }
        else
        {
            // The context's own bytes are read here, not the profileBytes argument.
            hwcsProfile = CreateIccWcsProfileHandle(colorContext.GetProfileBytes().Span);
        }

        return ColorProfile.CreateImpl(hwcsProfile);
    }

    private static SafeWcsProfileHandle CreateIccWcsProfileHandle(ReadOnlySpan<byte> profileBytes)
    {
        using BeginEventScope eventScope = Systrace.BeginEvent("ColorProfile::CreateIccWcsProfileHandle");

        // Validation can throw on its own, and a false result also throws InvalidProfileException.
        // Both cases surface as null from the TryCreate wrappers.
        SafeWcsProfileHandle sourceWcsProfileHandle = SafeWcsProfileHandle.Open(profileBytes);

        if (!sourceWcsProfileHandle.IsColorProfileValid(throwException: true))
        {
            throw new InvalidProfileException();
        }

        // An ICC handle is returned as is. Otherwise an ICC-only copy is made and the source
        // handle disposed, so the caller owns exactly one handle.
        if (sourceWcsProfileHandle.IsIccProfile())
        {
            return sourceWcsProfileHandle;
        }

        SafeWcsProfileHandle iccProfileHandle = sourceWcsProfileHandle.CreateIccProfile(WcsProfileOptions.IccOnly);

        sourceWcsProfileHandle.Dispose();
        return iccProfileHandle;
    }

    /// <summary>
    /// Determines if this profile can be converted directly from via WIC
    /// </summary>
    private static bool CanWicColorConvertFrom(IColorContext colorContext, PixelFormat sourceFormat)
    {
        // Profiles already known to be WIC-convertible skip the probe. Otherwise a 1x1 bitmap in
        // the source format is pushed through a transform to sRGB Bgra32.
        if (colorContext.GetProfileBytes().Span.ContainsWicConvertibleProfile())
        {
            return true;
        }

        using IBitmap onePixelBitmap = ImagingFactory.Instance.CreateBitmap(1, 1, ref sourceFormat);

        using IColorContext dstColorContext = ImagingFactory.Instance.CreateColorContext(ExifColorSpace.Srgb);
        using IBitmapSource? dstBitmapSource = WIC.ImagingFactory.TryCreateColorTransformedBitmap(
            onePixelBitmap,
            colorContext,
            dstColorContext,
            PixelFormats.Bgra32);

        // A null transformed source means WIC refused this pairing of context and format.
        return dstBitmapSource is not null;
    }

    /// <summary>
    /// Mirror of the check above: a 1x1 sRGB Bgra32 bitmap is transformed into the given context
    /// and destination format.
    /// </summary>
    private static bool CanWicColorConvertTo(IColorContext colorContext, PixelFormat dstFormat)
    {
        if (colorContext.GetProfileBytes().Span.ContainsWicConvertibleProfile())
        {
            return true;
        }

        PixelFormat bgra32 = PixelFormats.Bgra32;
        using IBitmap onePixelBitmap = ImagingFactory.Instance.CreateBitmap(1, 1, ref bgra32);

        using IColorContext srcColorContext = ImagingFactory.Instance.CreateColorContext(ExifColorSpace.Srgb);
        using IBitmapSource? dstBitmapSource = WIC.ImagingFactory.TryCreateColorTransformedBitmap(
            onePixelBitmap,
            srcColorContext,
            colorContext,
            dstFormat);

        return dstBitmapSource is not null;
    }

    /// <summary>
    /// Each span is an ICC XYZ tag whose first 8 bytes are the type signature and a reserved field,
    /// followed by three big-endian s15Fixed16 values at offsets 8, 12 and 16. Spans must therefore
    /// be at least 20 bytes long, or the slicing and reads throw.
    /// </summary>
    private static bool TryGetMatrix(
        ReadOnlySpan<byte> bXYZ,
        ReadOnlySpan<byte> gXYZ,
        ReadOnlySpan<byte> rXYZ,
        out Matrix4x4Double matrix)
    {
        ReadOnlySpan<byte> typeSignature = bXYZ[..8];
        const uint xyzType = 0x58595A20;
        // All three tags must carry the XYZ signature and identical first 8 bytes.
        if (BinaryPrimitives.ReadUInt32BigEndian(typeSignature) != xyzType
            || !typeSignature.SequenceEqual(gXYZ[..8])
            || !typeSignature.SequenceEqual(rXYZ[..8]))
        {
            matrix = default;
            return false;
        }

        int b_x = BinaryPrimitives.ReadInt32BigEndian(bXYZ[8..]);
        int g_x = BinaryPrimitives.ReadInt32BigEndian(gXYZ[8..]);
        int r_x = BinaryPrimitives.ReadInt32BigEndian(rXYZ[8..]);
        int b_y = BinaryPrimitives.ReadInt32BigEndian(bXYZ[12..]);
        int g_y = BinaryPrimitives.ReadInt32BigEndian(gXYZ[12..]);
        int r_y = BinaryPrimitives.ReadInt32BigEndian(rXYZ[12..]);
        int b_z = BinaryPrimitives.ReadInt32BigEndian(bXYZ[16..]);
        int g_z = BinaryPrimitives.ReadInt32BigEndian(gXYZ[16..]);
        int r_z = BinaryPrimitives.ReadInt32BigEndian(rXYZ[16..]);

        // Rows are red, green, blue, and columns are X, Y, Z, each value divided by 65536. For
        // example, a raw 65536 becomes 1.0 and 32768 becomes 0.5.
        matrix = new Matrix4x4Double(
            m11: r_x / 65536.0, m12: r_y / 65536.0, m13: r_z / 65536.0, m14: 0,
            m21: g_x / 65536.0, m22: g_y / 65536.0, m23: g_z / 65536.0, m24: 0,
            m31: b_x / 65536.0, m32: b_y / 65536.0, m33: b_z / 65536.0, m34: 0,
            m41: 0, m42: 0, m43: 0, m44: 1);

        return true;
    }

    /// <summary>
    /// All three curves must exist and be byte-identical, so testing the blue one covers all of
    /// them.
    /// </summary>
    private static bool IsLinear(SafeWcsProfileHandle hwcsProfileIcc)
    {
        return hwcsProfileIcc.TryGetColorProfileElement(IccElementTag.BlueTrc, out byte[]? blueTrc)
            && hwcsProfileIcc.TryGetColorProfileElement(IccElementTag.GreenTrc, out byte[]? greenTrc)
            && hwcsProfileIcc.TryGetColorProfileElement(IccElementTag.RedTrc, out byte[]? redTrc)
            && blueTrc.AsSpan().SequenceEqual(greenTrc.AsSpan())
            && greenTrc.AsSpan().SequenceEqual(redTrc.AsSpan())
            && IsLinearTRC(blueTrc);
    }

    /// <summary>
    /// Recognises only curves that map input to output unchanged. The 12-byte minimum covers the
    /// signature, the reserved field and the count or function-type field.
    /// </summary>
    private static bool IsLinearTRC(ReadOnlySpan<byte> trc)
    {
        if (trc.Length < 12)
        {
            return false;
        }

        uint magic = BinaryPrimitives.ReadUInt32BigEndian(trc);

        switch (magic)
        {
            // curv
            case 0x63757276:
                {
                    // The points are 2 bytes each after a 12-byte header, so 256 entries need at
                    // least 524 bytes.
                    uint entryCount = BinaryPrimitives.ReadUInt32BigEndian(trc[8..]);
                    if (trc.Length < 12U + (entryCount * 2U))
                    {
                        return false;
                    }

                    switch (entryCount)
                    {
                        // identity curve (linear)
                        case 0:
                            return true;

                        // 1.0 value (linear)
                        case 1 when BinaryPrimitives.ReadUInt16BigEndian(trc[12..]) == 256:
                            return true;

                        // min/max (linear)
                        case 2 when BinaryPrimitives.ReadUInt16BigEndian(trc[12..]) == 0 && BinaryPrimitives.ReadUInt16BigEndian(trc[14..]) == 65535:
                            return true;
                    }
                    break;
                }

            // para
            case 0x70617261:
                {
                    // Required lengths count the s15Fixed16 parameters after offset 12: g alone
                    // for type 0, then g, a, b for type 1, and so on up to seven parameters for
                    // type 4. An unknown type maps to int.MaxValue so the length check rejects it.
                    ushort functionType = BinaryPrimitives.ReadUInt16BigEndian(trc[8..]);
                    int requiredLength = functionType switch
                    {
                        0 => 4,
                        1 => 12,
                        2 => 16,
                        3 => 20,
                        4 => 28,
                        _ => int.MaxValue,
                    };

                    ReadOnlySpan<byte> paraBytes = trc[12..];
                    if (paraBytes.Length < requiredLength)
                    {
                        return false;
                    }

                    int gRaw = 0;
                    int aRaw = 0;
                    int bRaw = 0;
                    int cRaw = 0;
                    int dRaw = 0;
                    int eRaw = 0;
                    int fRaw = 0;

                    // The goto chain reads the highest type's extra parameters first and falls
                    // down to the lower types, so type 4 fills all seven values.
                    switch (functionType)
                    {
                        case 0:
                            gRaw = BinaryPrimitives.ReadInt32BigEndian(paraBytes);
                            break;
                        case 1:
                            aRaw = BinaryPrimitives.ReadInt32BigEndian(paraBytes[4..]);
                            bRaw = BinaryPrimitives.ReadInt32BigEndian(paraBytes[8..]);
                            goto case 0;
                        case 2:
                            cRaw = BinaryPrimitives.ReadInt32BigEndian(paraBytes[12..]);
                            goto case 1;
                        case 3:
                            dRaw = BinaryPrimitives.ReadInt32BigEndian(paraBytes[16..]);
                            goto case 2;
                        case 4:
                            eRaw = BinaryPrimitives.ReadInt32BigEndian(paraBytes[20..]);
                            fRaw = BinaryPrimitives.ReadInt32BigEndian(paraBytes[24..]);
                            goto case 3;
                    }

                    // Casting to uint turns negative c, d or e into huge values, so only the range
                    // 0 to 65536 (0.0 to 1.0) passes.
                    if (gRaw == 0
                        || (aRaw == 0 && functionType > 0)
                        || ((uint)cRaw > 65536 && functionType >= 2)
                        || ((uint)dRaw > 65536 && functionType >= 3)
                        || ((uint)eRaw > 65536 && functionType == 4))
                    {
                        return false;
                    }

                    switch (functionType)
                    {
                        case 0: // Y = X^g throughout the whole domain
                            // 65536 is gamma 1.0. A gamma of 2.2 is stored as 144179 and is
                            // rejected.
                            return gRaw == 65536;

                        case 3: // Y = (aX + b)^g for X >= d ; Y = cX for X < d
                            // Accepted only when a = 1, b = 0, g = 1 and c = 1 (each 65536); d is not
                            // checked, so both segments are the identity.
                            return aRaw == 65536 && bRaw == 0 && cRaw == 65536 && gRaw == 65536;

                        // Types 1, 2 and 4 are never treated as linear, whatever their parameters.
                        default:
                            return false;
                    }
                }
        }

        // Any other tag type, or a curv table with more than two points or non-identity values, is
        // not linear.
        return false;
    }
}
