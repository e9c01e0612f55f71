using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using Imaging_Assert = PaintDotNet.Imaging.ImagingAssert;

namespace PaintDotNet.Direct2D1;

public static partial class DeviceColorContextFactoryExtensions
{
    /// <summary>
    /// Lets the profile choose how to build its device context from this factory.
    /// </summary>
    internal static IDeviceColorContext CreateColorContext(this IDeviceColorContextFactory factory, IColorProfile colorProfile)
    {
        return colorProfile.CreateDeviceColorContext(factory);
    }

    /// <summary>
    /// Creates a color context that is appropriate for use with imaging surfaces with the given pixel
    /// format.
    /// </summary>
    /// <param name="pixelFormat">The pixel format of the imaging surface to be used with the color
    /// context. If the pixel format is not supported, null will be returned.</param>
    /// <returns>A color context that is appropriate for use with the given pixel format, or null if the
    /// pixel format is not supported.</returns>
    /// <exception cref="UnsupportedPixelFormatException"><paramref name="pixelFormat"/> is not supported.</exception>
    public static IDeviceColorContext CreateDefaultColorContext(
        this IDeviceColorContextFactory factory,
        in PixelFormat pixelFormat)
    {
        // Turns a null from the Try variant into an exception naming the pixel format.
        return TryCreateDefaultColorContext(factory, in pixelFormat)
            ?? throw new UnsupportedPixelFormatException(pixelFormat.GetName());
    }

    /// <summary>
    /// Creates a color context that is appropriate for use with imaging surfaces with the given pixel
    /// format.
    /// </summary>
    /// <param name="pixelFormat">The pixel format of the imaging surface to be used with the color
    /// context. If the pixel format is not supported, null will be returned.</param>
    /// <returns>A color context that is appropriate for use with the given pixel format, or null if the
    /// pixel format is not supported.</returns>
    public static IDeviceColorContext? TryCreateDefaultColorContext(
        this IDeviceColorContextFactory factory,
        in PixelFormat pixelFormat)
    {
        return TryCreateDefaultColorContextImpl(factory, in pixelFormat);
    }

    /// <summary>
    /// Debug-only check that the device default matches the imaging default: both null, or both
    /// present with equal profile hashes.
    /// </summary>
    [Conditional("DEBUG")]
    private static void VerifyMatchesImagingDefaultColorContext(
        IDeviceColorContext? deviceColorContext,
        in PixelFormat pixelFormat)
    {
        // The imaging context exists only for comparison and is disposed here.
        using var imagingColorContext = ImagingFactory.Instance.TryCreateDefaultColorContext(pixelFormat);

        if (deviceColorContext is not null)
        {
            Debug.Assert(imagingColorContext is not null);
            Imaging_Assert.Equal(imagingColorContext!.ProfileBytesBigHash, deviceColorContext.ProfileBytesBigHash);
        }
        else
        {
            Debug.Assert(imagingColorContext is null);
        }
    }

    public static bool TryCreateDefaultColorContext(
        this IDeviceColorContextFactory factory,
        in PixelFormat pixelFormat,
        [NotNullWhen(true)] out IDeviceColorContext? colorContext)
    {
        // The caller owns the returned context when the result is true.
        colorContext = factory.TryCreateDefaultColorContext(pixelFormat);
        return colorContext is not null;
    }
}
