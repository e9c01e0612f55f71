/*
 * Extension methods that cast the public DxgiFormat to the native DXGI_FORMAT and delegate each
 * query to DXGI_FORMATExtensions. The queries cover bits per pixel, buffer precision, numeric
 * representation and default DXGI or device color space. Numeric representation and both
 * color-space lookups each come in three forms: a Try returning bool with an out value, a Try
 * returning a nullable, and a Get with no fallback value.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Dxgi;

public static class DxgiFormatExtensions
{
    /// <summary>
    /// Only this method is public. The cast keeps the numeric value unchanged, so each DxgiFormat
    /// member must equal its DXGI_FORMAT counterpart.
    /// </summary>
    public static int GetBitsPerPixel(this DxgiFormat dxgiFormat) =>
        DXGI_FORMATExtensions.GetBitsPerPixel((DXGI_FORMAT)dxgiFormat);

    internal static BufferPrecision GetBufferPrecision(this DxgiFormat dxgiFormat) =>
        DXGI_FORMATExtensions.GetBufferPrecision((DXGI_FORMAT)dxgiFormat);

    internal static bool TryGetNumericRepresentation(
        this DxgiFormat dxgiFormat,
        out PixelFormatNumericRepresentation value) =>
        DXGI_FORMATExtensions.TryGetNumericRepresentation((DXGI_FORMAT)dxgiFormat, out value);

    internal static PixelFormatNumericRepresentation? TryGetNumericRepresentation(this DxgiFormat dxgiFormat) =>
        DXGI_FORMATExtensions.TryGetNumericRepresentation((DXGI_FORMAT)dxgiFormat);

    internal static PixelFormatNumericRepresentation GetNumericRepresentation(this DxgiFormat dxgiFormat) =>
        DXGI_FORMATExtensions.GetNumericRepresentation((DXGI_FORMAT)dxgiFormat);

    internal static bool TryGetDefaultDxgiColorSpace(
        this DxgiFormat dxgiFormat,
        [NotNullWhen(true)] out DxgiColorSpace dxgiColorSpace) =>
        DXGI_FORMATExtensions.TryGetDefaultDxgiColorSpace((DXGI_FORMAT)dxgiFormat, out dxgiColorSpace);

    internal static DxgiColorSpace? TryGetDefaultDxgiColorSpace(this DxgiFormat dxgiFormat) =>
        DXGI_FORMATExtensions.TryGetDefaultDxgiColorSpace((DXGI_FORMAT)dxgiFormat);

    internal static DxgiColorSpace GetDefaultDxgiColorSpace(this DxgiFormat dxgiFormat) =>
        DXGI_FORMATExtensions.GetDefaultDxgiColorSpace((DXGI_FORMAT)dxgiFormat);

    /// <summary>
    /// The device color space is a separate lookup from the DXGI color space above, though both
    /// follow the same three-form pattern.
    /// </summary>
    internal static bool TryGetDefaultDeviceColorSpace(
        this DxgiFormat dxgiFormat,
        [NotNullWhen(true)] out DeviceColorSpace deviceColorSpace) =>
        DXGI_FORMATExtensions.TryGetDefaultDeviceColorSpace((DXGI_FORMAT)dxgiFormat, out deviceColorSpace);

    internal static DeviceColorSpace? TryGetDefaultDeviceColorSpace(this DxgiFormat dxgiFormat) =>
        DXGI_FORMATExtensions.TryGetDefaultDeviceColorSpace((DXGI_FORMAT)dxgiFormat);

    internal static DeviceColorSpace GetDefaultDeviceColorSpace(this DxgiFormat dxgiFormat) =>
        DXGI_FORMATExtensions.GetDefaultDeviceColorSpace((DXGI_FORMAT)dxgiFormat);
}
