/*
 * Maps DXGI pixel formats onto the facts the imaging code needs: storage size in bits per pixel,
 * the precision of a working buffer, the numeric kind of the channel data, and a default color
 * space. Each query is a switch over the enum, and formats outside a switch either fall to a
 * catch-all value or make the method fail. Three of the queries come as a Try method with a bool
 * result and an out value, a form returning null or Unspecified on a miss, and a Get form that
 * throws; the last two wrap the first. The device color space query runs the DXGI color space
 * lookup and then a second conversion on its result.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Keeps no fields; each method works only from its DXGI_FORMAT argument and the lookups it chains
/// to.
/// </summary>
internal static class DXGI_FORMATExtensions
{
    /// <summary>
    /// Returns the storage size of one pixel in bits, grouping formats of equal size into one arm
    /// each. For block-compressed and planar formats the figure is an average: BC1 gives 4, so a
    /// 4×4 block of 16 pixels spans 64 bits, and NV12 gives 12, so 16 pixels span 192 bits.
    /// R8G8B8A8_UNORM gives 32, so a 100-pixel row takes 3200 bits, or 400 bytes. The two
    /// sampler-feedback formats throw ArgumentException, and any other unlisted value, UNKNOWN
    /// included, throws through ExceptionUtil.
    /// </summary>
    public static int GetBitsPerPixel(this DXGI_FORMAT dxgiFormat) => dxgiFormat switch
    {
        DXGI_FORMAT.DXGI_FORMAT_R32G32B32A32_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_R32G32B32A32_FLOAT
            or DXGI_FORMAT.DXGI_FORMAT_R32G32B32A32_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R32G32B32A32_SINT => 128,
        DXGI_FORMAT.DXGI_FORMAT_R32G32B32_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_R32G32B32_FLOAT
            or DXGI_FORMAT.DXGI_FORMAT_R32G32B32_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R32G32B32_SINT => 96,
        DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_FLOAT
            or DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_SNORM
            or DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_SINT
            or DXGI_FORMAT.DXGI_FORMAT_R32G32_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_R32G32_FLOAT
            or DXGI_FORMAT.DXGI_FORMAT_R32G32_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R32G32_SINT
            or DXGI_FORMAT.DXGI_FORMAT_R32G8X24_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_D32_FLOAT_S8X24_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R32_FLOAT_X8X24_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_X32_TYPELESS_G8X24_UINT
            or DXGI_FORMAT.DXGI_FORMAT_Y416
            or DXGI_FORMAT.DXGI_FORMAT_Y210
            or DXGI_FORMAT.DXGI_FORMAT_Y216 => 64,
        DXGI_FORMAT.DXGI_FORMAT_R10G10B10A2_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_R10G10B10A2_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R10G10B10A2_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R11G11B10_FLOAT
            or DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UNORM_SRGB
            or DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_SNORM
            or DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_SINT
            or DXGI_FORMAT.DXGI_FORMAT_R16G16_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_R16G16_FLOAT
            or DXGI_FORMAT.DXGI_FORMAT_R16G16_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R16G16_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R16G16_SNORM
            or DXGI_FORMAT.DXGI_FORMAT_R16G16_SINT
            or DXGI_FORMAT.DXGI_FORMAT_R32_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_D32_FLOAT
            or DXGI_FORMAT.DXGI_FORMAT_R32_FLOAT
            or DXGI_FORMAT.DXGI_FORMAT_R32_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R32_SINT
            or DXGI_FORMAT.DXGI_FORMAT_R24G8_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_D24_UNORM_S8_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R24_UNORM_X8_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_X24_TYPELESS_G8_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R9G9B9E5_SHAREDEXP
            or DXGI_FORMAT.DXGI_FORMAT_R8G8_B8G8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_G8R8_G8B8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_B8G8R8A8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_B8G8R8X8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R10G10B10_XR_BIAS_A2_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_B8G8R8A8_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_B8G8R8A8_UNORM_SRGB
            or DXGI_FORMAT.DXGI_FORMAT_B8G8R8X8_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_B8G8R8X8_UNORM_SRGB
            or DXGI_FORMAT.DXGI_FORMAT_AYUV
            or DXGI_FORMAT.DXGI_FORMAT_Y410
            or DXGI_FORMAT.DXGI_FORMAT_YUY2 => 32,
        DXGI_FORMAT.DXGI_FORMAT_P010
            or DXGI_FORMAT.DXGI_FORMAT_P016
            or DXGI_FORMAT.DXGI_FORMAT_V408 => 24,
        DXGI_FORMAT.DXGI_FORMAT_R8G8_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_R8G8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R8G8_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R8G8_SNORM
            or DXGI_FORMAT.DXGI_FORMAT_R8G8_SINT
            or DXGI_FORMAT.DXGI_FORMAT_R16_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_R16_FLOAT
            or DXGI_FORMAT.DXGI_FORMAT_D16_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R16_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R16_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R16_SNORM
            or DXGI_FORMAT.DXGI_FORMAT_R16_SINT
            or DXGI_FORMAT.DXGI_FORMAT_B5G6R5_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_B5G5R5A1_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_A8P8
            or DXGI_FORMAT.DXGI_FORMAT_B4G4R4A4_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_P208
            or DXGI_FORMAT.DXGI_FORMAT_V208
            or DXGI_FORMAT.DXGI_FORMAT_A4B4G4R4_UNORM => 16,
        DXGI_FORMAT.DXGI_FORMAT_NV12
            or DXGI_FORMAT.DXGI_FORMAT_420_OPAQUE
            or DXGI_FORMAT.DXGI_FORMAT_NV11 => 12,
        DXGI_FORMAT.DXGI_FORMAT_R8_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_R8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R8_UINT
            or DXGI_FORMAT.DXGI_FORMAT_R8_SNORM
            or DXGI_FORMAT.DXGI_FORMAT_R8_SINT
            or DXGI_FORMAT.DXGI_FORMAT_A8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_BC2_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_BC2_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_BC2_UNORM_SRGB
            or DXGI_FORMAT.DXGI_FORMAT_BC3_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_BC3_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_BC3_UNORM_SRGB
            or DXGI_FORMAT.DXGI_FORMAT_BC5_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_BC5_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_BC5_SNORM
            or DXGI_FORMAT.DXGI_FORMAT_BC6H_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_BC6H_UF16
            or DXGI_FORMAT.DXGI_FORMAT_BC6H_SF16
            or DXGI_FORMAT.DXGI_FORMAT_BC7_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_BC7_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_BC7_UNORM_SRGB
            or DXGI_FORMAT.DXGI_FORMAT_AI44
            or DXGI_FORMAT.DXGI_FORMAT_IA44
            or DXGI_FORMAT.DXGI_FORMAT_P8 => 8,
        DXGI_FORMAT.DXGI_FORMAT_BC1_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_BC1_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_BC1_UNORM_SRGB
            or DXGI_FORMAT.DXGI_FORMAT_BC4_TYPELESS
            or DXGI_FORMAT.DXGI_FORMAT_BC4_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_BC4_SNORM => 4,
        DXGI_FORMAT.DXGI_FORMAT_R1_UNORM => 1,
        DXGI_FORMAT.DXGI_FORMAT_SAMPLER_FEEDBACK_MIN_MIP_OPAQUE
            or DXGI_FORMAT.DXGI_FORMAT_SAMPLER_FEEDBACK_MIP_REGION_USED_OPAQUE => throw new ArgumentException($"{dxgiFormat} is an opaque format with a driver-defined layout, so it has no bits-per-pixel"),
        _ => throw ExceptionUtil.InvalidEnumArgumentException(dxgiFormat, nameof(dxgiFormat))
    };

    /// <summary>
    /// Picks the working buffer precision for a format. Eight 8-bit UNORM formats map to
    /// UInt8Normalized, two 16-bit UNORM formats to UInt16Normalized and two half-float formats to
    /// Float16. Everything else, including unknown, integer and compressed values, falls to
    /// Float32, so this method does not throw. For example, R10G10B10A2_UNORM and R8G8B8A8_UINT
    /// both land on Float32 through the discard arm.
    /// </summary>
    internal static BufferPrecision GetBufferPrecision(this DXGI_FORMAT dxgiFormat) => dxgiFormat switch
    {
        DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UNORM_SRGB
            or DXGI_FORMAT.DXGI_FORMAT_R8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_A8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_B8G8R8A8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_B8G8R8X8_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_B8G8R8A8_UNORM_SRGB
            or DXGI_FORMAT.DXGI_FORMAT_B8G8R8X8_UNORM_SRGB => BufferPrecision.UInt8Normalized,
        DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_UNORM
            or DXGI_FORMAT.DXGI_FORMAT_R16_UNORM => BufferPrecision.UInt16Normalized,
        DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_FLOAT
            or DXGI_FORMAT.DXGI_FORMAT_R16_FLOAT => BufferPrecision.Float16,
        _ => BufferPrecision.Float32,
    };

    /// <summary>
    /// Sorts a format into Float, UnsignedInteger, SignedInteger or Indexed by how its channel
    /// values are encoded; UNORM counts as unsigned and SNORM as signed, alongside the plain
    /// integer formats. It returns false with Unspecified for the formats left out: no TYPELESS
    /// format is listed, nor are the depth-stencil pairs or YUV video formats such as NV12 and
    /// YUY2. So R8G8B8A8_TYPELESS yields false.
    /// </summary>
    internal static bool TryGetNumericRepresentation(
        this DXGI_FORMAT dxgiFormat,
        out PixelFormatNumericRepresentation value)
    {
        switch (dxgiFormat)
        {
            // Float covers formats whose channels decode from floating-point encodings, including
            // shared-exponent R9G9B9E5 and both BC6H variants. Sign plays no part here, so the
            // unsigned BC6H_UF16 also lands in this group.
            case DXGI_FORMAT.DXGI_FORMAT_R32G32B32A32_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R32G32B32_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R32G32_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R11G11B10_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_D32_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R32_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R16_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R9G9B9E5_SHAREDEXP:
            case DXGI_FORMAT.DXGI_FORMAT_BC6H_UF16:
            case DXGI_FORMAT.DXGI_FORMAT_BC6H_SF16:
                value = PixelFormatNumericRepresentation.Float;
                return true;

            // Normalized UNORM and raw UINT formats share this arm. The sRGB formats, the packed
            // 4-, 5- and 6-bit formats, R1_UNORM, R10G10B10_XR_BIAS_A2_UNORM and the
            // block-compressed UNORM formats are here too, so this answer says only that values
            // carry no sign.
            case DXGI_FORMAT.DXGI_FORMAT_R32G32B32A32_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_R32G32B32_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_R32G32_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_R10G10B10A2_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R10G10B10A2_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UNORM_SRGB:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_R32_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_D16_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R16_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R16_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_R8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R8_UINT:
            case DXGI_FORMAT.DXGI_FORMAT_A8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R1_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8_B8G8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_G8R8_G8B8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_BC1_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_BC1_UNORM_SRGB:
            case DXGI_FORMAT.DXGI_FORMAT_BC2_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_BC2_UNORM_SRGB:
            case DXGI_FORMAT.DXGI_FORMAT_BC3_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_BC3_UNORM_SRGB:
            case DXGI_FORMAT.DXGI_FORMAT_BC4_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_BC5_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_B5G6R5_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_B5G5R5A1_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_B8G8R8A8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_B8G8R8X8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R10G10B10_XR_BIAS_A2_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_B8G8R8A8_UNORM_SRGB:
            case DXGI_FORMAT.DXGI_FORMAT_B8G8R8X8_UNORM_SRGB:
            case DXGI_FORMAT.DXGI_FORMAT_BC7_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_BC7_UNORM_SRGB:
            case DXGI_FORMAT.DXGI_FORMAT_B4G4R4A4_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_A4B4G4R4_UNORM:
                value = PixelFormatNumericRepresentation.UnsignedInteger;
                return true;

            // SNORM and SINT formats share SignedInteger, including the block-compressed BC4_SNORM
            // and BC5_SNORM.
            case DXGI_FORMAT.DXGI_FORMAT_R32G32B32A32_SINT:
            case DXGI_FORMAT.DXGI_FORMAT_R32G32B32_SINT:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_SNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_SINT:
            case DXGI_FORMAT.DXGI_FORMAT_R32G32_SINT:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_SNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_SINT:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16_SNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16_SINT:
            case DXGI_FORMAT.DXGI_FORMAT_R32_SINT:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8_SNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8_SINT:
            case DXGI_FORMAT.DXGI_FORMAT_R16_SNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R16_SINT:
            case DXGI_FORMAT.DXGI_FORMAT_R8_SNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R8_SINT:
            case DXGI_FORMAT.DXGI_FORMAT_BC4_SNORM:
            case DXGI_FORMAT.DXGI_FORMAT_BC5_SNORM:
                value = PixelFormatNumericRepresentation.SignedInteger;
                return true;

            // Palette formats are kept apart from the integer kinds because their stored values
            // are palette indices rather than channel levels.
            case DXGI_FORMAT.DXGI_FORMAT_AI44:
            case DXGI_FORMAT.DXGI_FORMAT_IA44:
            case DXGI_FORMAT.DXGI_FORMAT_P8:
            case DXGI_FORMAT.DXGI_FORMAT_A8P8:
                value = PixelFormatNumericRepresentation.Indexed;
                return true;
            // The out value must still be assigned before returning, and setting it to Unspecified
            // lets the overload below return it without checking the bool.
            default:
                value = PixelFormatNumericRepresentation.Unspecified;
                return false;
        }
    }

    /// <summary>
    /// Despite the Try prefix, this overload returns the representation itself and uses Unspecified
    /// as the failure marker in place of a bool. R8G8B8A8_TYPELESS gives Unspecified here rather
    /// than an exception.
    /// </summary>
    internal static PixelFormatNumericRepresentation TryGetNumericRepresentation(
        this DXGI_FORMAT dxgiFormat)
    {
        return dxgiFormat.TryGetNumericRepresentation(out var value) ? value : PixelFormatNumericRepresentation.Unspecified;
    }

    /// <summary>
    /// Throws through ExceptionUtil for any format the Try method rejects. Callers that need a
    /// definite kind therefore fail at the call instead of carrying Unspecified forward.
    /// </summary>
    internal static PixelFormatNumericRepresentation GetNumericRepresentation(this DXGI_FORMAT dxgiFormat)
    {
        return dxgiFormat.TryGetNumericRepresentation(out var value)
            ? value
            : throw ExceptionUtil.InvalidEnumArgumentException(dxgiFormat, nameof(dxgiFormat));
    }

    /// <summary>
    /// Chooses the DXGI color space a format is assumed to hold by default. The listed non-sRGB
    /// UNORM formats map to RgbFullGamma22NoneP709. The listed float formats, the _SRGB formats and
    /// A8_UNORM map to RgbFullGamma10NoneP709, and R10G10B10A2_UNORM maps to
    /// RgbFullGamma2084NoneP2020.
    /// </summary>
    internal static bool TryGetDefaultDxgiColorSpace(
        this DXGI_FORMAT dxgiFormat,
        [NotNullWhen(true)] out DxgiColorSpace dxgiColorSpace)
    {
        switch (dxgiFormat)
        {
            case DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_B8G8R8A8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_B8G8R8X8_UNORM:
                dxgiColorSpace = DxgiColorSpace.RgbFullGamma22NoneP709;
                return true;
            case DXGI_FORMAT.DXGI_FORMAT_R32G32B32A32_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R32G32B32_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R16G16B16A16_FLOAT:
            case DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UNORM_SRGB:
            case DXGI_FORMAT.DXGI_FORMAT_A8_UNORM:
            case DXGI_FORMAT.DXGI_FORMAT_B8G8R8A8_UNORM_SRGB:
            case DXGI_FORMAT.DXGI_FORMAT_B8G8R8X8_UNORM_SRGB:
                dxgiColorSpace = DxgiColorSpace.RgbFullGamma10NoneP709;
                return true;
            // R10G10B10A2_UNORM is the only format given the P2020 space; R10G10B10A2_UINT and
            // R10G10B10A2_TYPELESS fall to the default branch.
            case DXGI_FORMAT.DXGI_FORMAT_R10G10B10A2_UNORM:
                dxgiColorSpace = DxgiColorSpace.RgbFullGamma2084NoneP2020;
                return true;
            // On a miss the out value is still set to RgbFullGamma22NoneP709, the same as the
            // first group, so callers must check the bool to tell a real match from a miss.
            // R8_UNORM, for instance, returns false here.
            default:
                dxgiColorSpace = DxgiColorSpace.RgbFullGamma22NoneP709;
                return false;
        }
    }

    /// <summary>
    /// Wraps the bool form and turns a miss into null, so callers can use ?? or pattern matching.
    /// </summary>
    internal static DxgiColorSpace? TryGetDefaultDxgiColorSpace(this DXGI_FORMAT dxgiFormat)
    {
        return dxgiFormat.TryGetDefaultDxgiColorSpace(out var result) ? result : null;
    }

    /// <summary>
    /// Throws ArgumentException when the format has no default. R32_FLOAT is one such format,
    /// because the lookup does not list it.
    /// </summary>
    internal static DxgiColorSpace GetDefaultDxgiColorSpace(this DXGI_FORMAT dxgiFormat)
    {
        return dxgiFormat.TryGetDefaultDxgiColorSpace() ?? throw new ArgumentException($"Could not determine default color space for {dxgiFormat}");
    }

    /// <summary>
    /// Derives a DeviceColorSpace in two steps: first the format's default DXGI color space, then
    /// that value's own TryGetDeviceColorSpace conversion. A miss in the first step sets Custom and
    /// returns false without reaching the second.
    /// </summary>
    internal static bool TryGetDefaultDeviceColorSpace(
        this DXGI_FORMAT dxgiFormat,
        [NotNullWhen(true)] out DeviceColorSpace deviceColorSpace)
    {
        if (!dxgiFormat.TryGetDefaultDxgiColorSpace(out DxgiColorSpace dxgiColorSpace))
        {
            deviceColorSpace = DeviceColorSpace.Custom;
            return false;
        }

        // The second step's bool and out value pass straight through. A format that has a default
        // DXGI space can therefore still return false if that space has no device equivalent.
        return dxgiColorSpace.TryGetDeviceColorSpace(out deviceColorSpace);
    }

    /// <summary>
    /// Turns a miss from either step into null.
    /// </summary>
    internal static DeviceColorSpace? TryGetDefaultDeviceColorSpace(this DXGI_FORMAT dxgiFormat)
    {
        return dxgiFormat.TryGetDefaultDeviceColorSpace(out var deviceColorSpace) ? deviceColorSpace : null;
    }

    /// <summary>
    /// Uses the same message as GetDefaultDxgiColorSpace, so the exception text does not say which
    /// of the two steps failed.
    /// </summary>
    internal static DeviceColorSpace GetDefaultDeviceColorSpace(this DXGI_FORMAT dxgiFormat)
    {
        return dxgiFormat.TryGetDefaultDeviceColorSpace() ?? throw new ArgumentException($"Could not determine default color space for {dxgiFormat}");
    }
}
