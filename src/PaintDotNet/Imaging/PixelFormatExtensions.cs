using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// Provides extension methods for <see cref="PixelFormat"/>.
/// </summary>
internal static partial class PixelFormatExtensions
{
    /// <summary>
    /// Creates a new <see cref="IPixelFormatInfo"/> for <paramref name="pixelFormat"/>.
    /// </summary>
    /// <param name="pixelFormat">The <see cref="PixelFormat"/>.</param>
    /// <returns>A new instance of <see cref="IPixelFormatInfo"/>.</returns>
    /// <exception cref="UnsupportedPixelFormatException">
    /// <paramref name="pixelFormat"/> is not supported by the underlying imaging platform.
    /// </exception>
    /// <remarks>
    /// The caller is responsible for disposing the resulting <see cref="IPixelFormatInfo"/>.
    /// </remarks>
    public static IPixelFormatInfo GetInfo(this in PixelFormat pixelFormat)
    {
        return PixelFormatInfo.CreateRef(in pixelFormat);
    }

    /// <summary>
    /// Attempts to create a new <see cref="IPixelFormatInfo"/> for <paramref name="pixelFormat"/>.
    /// </summary>
    /// <param name="pixelFormat">The <see cref="PixelFormat"/>.</param>
    /// <returns>
    /// A new instance of <see cref="IPixelFormatInfo"/>; or <see langword="null"/> if
    /// <paramref name="pixelFormat"/> is not supported by the underlying imaging platform.
    /// </returns>
    /// <remarks>
    /// The caller is responsible for disposing any non-<see langword="null"/> result.
    /// </remarks>
    public static IPixelFormatInfo? TryGetInfo(this in PixelFormat pixelFormat)
    {
        return PixelFormatInfo.TryCreateRef(in pixelFormat);
    }

    /// <inheritdoc cref="TryGetInfo"/>
    /// <param name="pixelFormat"><inheritdoc cref="TryGetInfo" path="/param[@name='pixelFormat']"/></param>
    /// <param name="pixelFormatInfo">
    /// The new instance of <see cref="IPixelFormatInfo"/>, if <paramref name="pixelFormat"/> is supported; otherwise,
    /// <see langword="null"/>.
    /// </param>
    public static bool TryGetInfo(
        this in PixelFormat pixelFormat,
        [NotNullWhen(true)] out IPixelFormatInfo? pixelFormatInfo)
    {
        pixelFormatInfo = TryGetInfo(in pixelFormat);
        return pixelFormatInfo is not null;
    }

    /// <summary>
    /// Similar to <see cref="GetInfo"/>, except it does not invoke <see cref="IObjectRef.AddRef"/> on
    /// the result.
    /// </summary>
    /// <param name="pixelFormat">
    /// The <see cref="PixelFormat"/>.
    /// </param>
    /// <returns>
    /// A new instance of <see cref="IPixelFormatInfo"/>.
    /// </returns>
    /// <exception cref="UnsupportedPixelFormatException">
    /// <paramref name="pixelFormat"/> is not supported by the imaging provider.
    /// </exception>
    /// <remarks>
    /// The caller must not dispose the result.
    /// </remarks>
    internal static IPixelFormatInfo GetInfoNoAddRef(this in PixelFormat pixelFormat)
    {
        // The result is the cached shared instance, which stays alive for the process. Disposing
        // it would harm every other user.
        return PixelFormatInfo.GetRef(in pixelFormat).Ref;
    }

    /// <summary>
    /// Similar to <see cref="TryGetInfo(in PixelFormat)"/>, except it does not invoke
    /// <see cref="IObjectRef.AddRef"/> on the result.
    /// </summary>
    /// <param name="pixelFormat">
    /// The <see cref="PixelFormat"/>.
    /// </param>
    /// <returns>
    /// A new instance of <see cref="IPixelFormatInfo"/> or <see langword="null"/>, if <paramref name="pixelFormat"/>
    /// is not supported by the imaging provider.
    /// </returns>
    /// <remarks>
    /// The caller must not dispose the result.
    /// </remarks>
    internal static IPixelFormatInfo? TryGetInfoNoAddRef(this in PixelFormat pixelFormat)
    {
        return PixelFormatInfo.TryGetRef(in pixelFormat).Ref;
    }

    /// <summary>
    /// Returns the nominal number of bits per color component for a given format.
    /// </summary>
    /// <param name="format">The pixel format to query.</param>
    /// <returns>
    /// The nominal number of bits per component for the specified format. For 32bppARGB, for example, the
    /// answer is 8 because there are four components and each takes 8 bits.
    /// For 64bppPRGBAHalf, the answer is 16.
    /// </returns>
    internal static int GetBitsPerComponent(this in PixelFormat format)
    {
        // Bits per component is the widest channel's total mask bit count. For 32bppARGB each of
        // the four masks has 8 set bits, giving 8.
        IReadOnlyList<IReadOnlyList<byte>> channelMasks = format.GetInfoNoAddRef().ChannelMasks;
        int result = 0;
        int channelIndex = 0;

        for (int channelCount = channelMasks.Count; channelIndex < channelCount; channelIndex++)
        {
            int bitCount = 0;
            IReadOnlyList<byte> masks = channelMasks[channelIndex];
            int maskIndex = 0;

            for (int maskCount = masks.Count; maskIndex < maskCount; maskIndex++)
            {
                bitCount += BitOperations.PopCount(masks[maskIndex]);
            }

            // Keeping the maximum means a format with uneven channels, such as 5-6-5, reports its
            // widest channel, 6.
            result = int.Max(result, bitCount);
        }

        return result;
    }

    /// <summary>
    /// Returns the recommended gamma mode for the given <paramref name="format"/>.
    /// </summary>
    /// <param name="format">The pixel format to query.</param>
    /// <returns>
    /// <see cref="GammaMode.Linear"/> for fixed-point and floating-point formats;
    /// <see cref="GammaMode.Srgb"/> for all other formats.
    /// </returns>
    internal static GammaMode GetDefaultGammaMode(this in PixelFormat format)
    {
        // The info is looked up from the shared cache, so repeated calls cost a dictionary lookup.
        return format.GetInfoNoAddRef().NumericRepresentation switch
        {
            PixelFormatNumericRepresentation.Fixed or PixelFormatNumericRepresentation.Float => GammaMode.Linear,
            _ => GammaMode.Srgb,
        };
    }

    /// <summary>
    /// Returns true if the specified format can support values outside the 0-1 range, which is required
    /// for HDR imaging.
    /// </summary>
    /// <param name="format">The pixel format to query.</param>
    /// <returns>
    /// True if HDR values are supported; false otherwise.
    /// </returns>
    internal static bool IsHdrSupported(this in PixelFormat format)
    {
        // HDR support is inferred from the gamma mode only, so it holds for exactly the Fixed and
        // Float numeric formats.
        return format.GetDefaultGammaMode() == GammaMode.Linear;
    }

    /// <summary>
    /// Create a default <see cref="IColorContext"/> for the given <paramref name="pixelFormat"/>.
    /// </summary>
    /// <param name="pixelFormat">The pixel format to query.</param>
    /// <returns>
    /// The produced color context, or <see langword="null"/> if a color context is not supported for that
    /// <paramref name="pixelFormat"/>.
    /// </returns>
    /// <remarks>
    /// The caller must dispose the result.
    /// </remarks>
    public static IColorContext CreateDefaultColorContext(this in PixelFormat pixelFormat)
    {
        return ImagingFactory.Instance.CreateDefaultColorContext(in pixelFormat);
    }

    /// <summary>
    /// Attempts to create a default <see cref="IColorContext"/> for the given <paramref name="pixelFormat"/>.
    /// </summary>
    /// <param name="pixelFormat">The pixel format to query.</param>
    /// <param name="colorContext">The produced color context.</param>
    /// <returns>True if <paramref name="colorContext"/> was set to a valid.</returns>
    public static bool TryCreateDefaultColorContext(
        this in PixelFormat pixelFormat,
        [NotNullWhen(true)] out IColorContext? colorContext)
    {
        return ImagingFactory.Instance.TryCreateDefaultColorContext(in pixelFormat, out colorContext);
    }

    /// <summary>
    /// Attempts to create a default <see cref="IColorContext"/> for the given <paramref name="pixelFormat"/>.
    /// </summary>
    /// <param name="pixelFormat">The pixel format to query.</param>
    /// <returns>The color context, or <see langword="null"/>.</returns>
    /// <remarks>
    /// The caller must dispose the result.
    /// </remarks>
    public static IColorContext? TryCreateDefaultColorContext(this in PixelFormat pixelFormat)
    {
        return ImagingFactory.Instance.TryCreateDefaultColorContext(in pixelFormat);
    }

    /// <summary>
    /// <inheritdoc cref="ImagingFactoryExtensionsInternal.GetDefaultColorContext" path="/summary"/>
    /// </summary>
    /// <param name="pixelFormat">The pixel format to query.</param>
    /// <returns>The color context. Do not dispose.</returns>
    internal static IColorContext GetDefaultColorContextNoAddRef(this in PixelFormat pixelFormat)
    {
        return ImagingFactory.Instance.GetDefaultColorContextNoAddRef(in pixelFormat);
    }

    /// <summary>
    /// <inheritdoc cref="ImagingFactoryExtensionsInternal.TryGetDefaultColorContext" path="/summary"/>
    /// </summary>
    /// <param name="pixelFormat">The pixel format to query.</param>
    /// <param name="colorContext">The produced color context.</param>
    /// <returns><inheritdoc cref="ImagingFactoryExtensionsInternal.TryGetDefaultColorContext" path="/returns"/></returns>
    internal static bool TryGetDefaultColorContextNoAddRef(
        this in PixelFormat pixelFormat,
        [NotNullWhen(true)] out IColorContext? colorContext)
    {
        return ImagingFactory.Instance.TryGetDefaultColorContextNoAddRef(in pixelFormat, out colorContext);
    }

    /// <summary>
    /// <inheritdoc cref="ImagingFactoryExtensionsInternal.TryGetDefaultColorContext" path="/summary"/>
    /// </summary>
    /// <param name="pixelFormat">The pixel format to query.</param>
    /// <returns><inheritdoc cref="ImagingFactoryExtensionsInternal.TryGetDefaultColorContext" path="/returns"/></returns>
    internal static IColorContext? TryGetDefaultColorContextNoAddRef(this in PixelFormat pixelFormat)
    {
        return ImagingFactory.Instance.TryGetDefaultColorContextNoAddRef(in pixelFormat);
    }

    /// <summary>
    /// Produces an <see cref="IColorProfile"/> based on the result of
    /// <see cref="CreateDefaultColorContext"/>.
    /// </summary>
    /// <param name="pixelFormat">The pixel format to query.</param>
    /// <returns>The color profile or <see langword="null"/>.</returns>
    internal static IColorProfile CreateDefaultColorProfile(this in PixelFormat pixelFormat)
    {
        return ImagingFactory.Instance.CreateDefaultColorProfile(in pixelFormat);
    }

    /// <summary>
    /// Attempts to produce an <see cref="IColorProfile"/> based on the result of
    /// <see cref="TryCreateDefaultColorContext"/>.
    /// </summary>
    /// <param name="pixelFormat">The pixel format to query.</param>
    /// <returns>The color profile.</returns>
    internal static IColorProfile? TryCreateDefaultColorProfile(this in PixelFormat pixelFormat)
    {
        return ImagingFactory.Instance.TryCreateDefaultColorProfile(in pixelFormat);
    }

    /// <inheritdoc cref="TryCreateDefaultColorProfile(in PixelFormat)" />
    /// <param name="pixelFormat"><inheritdoc cref="TryCreateDefaultColorProfile(in PixelFormat)" path="/param[@name='format']" /></param>
    /// <param name="colorProfile">
    /// The result of <c>ImagingFactory.Instance.TryCreateColorProfile(ImagingFactory.GetDefaultColorContext(<paramref name="pixelFormat"/>));</c>.
    /// </param>
    internal static bool TryCreateDefaultColorProfile(
        this in PixelFormat pixelFormat,
        [NotNullWhen(true)] out IColorProfile? colorProfile)
    {
        return ImagingFactory.Instance.TryCreateDefaultColorProfile(in pixelFormat, out colorProfile);
    }

    /// <inheritdoc cref="ImagingFactoryExtensionsInternal.GetDefaultColorProfile(IImagingFactory, in PixelFormat)" />
    /// <param name="pixelFormat"><inheritdoc cref="ImagingFactoryExtensionsInternal.GetDefaultColorProfile(IImagingFactory, in PixelFormat)" path="/param[@name='format']" /></param>
    /// <returns>The color profile.</returns>
    internal static IColorProfile GetDefaultColorProfileNoAddRef(this in PixelFormat pixelFormat)
    {
        return ImagingFactory.Instance.GetDefaultColorProfileNoAddRef(in pixelFormat);
    }

    /// <inheritdoc cref="ImagingFactoryExtensions.TryGetDefaultColorProfile(IImagingFactory, in PixelFormat, out IColorProfile?)" />
    /// <param name="pixelFormat"><inheritdoc cref="ImagingFactoryExtensions.TryGetDefaultColorProfile(IImagingFactory, in PixelFormat, out IColorProfile?)" path="/param[@name='format']" /></param>
    /// <param name="colorProfile"><inheritdoc cref="ImagingFactoryExtensions.TryGetDefaultColorProfile(IImagingFactory, in PixelFormat, out IColorProfile?)" path="/param[@name='colorProfile']" /></param>
    internal static bool TryGetDefaultColorProfileNoAddRef(
        this in PixelFormat pixelFormat,
        [NotNullWhen(true)] out IColorProfile? colorProfile)
    {
        return ImagingFactory.Instance.TryGetDefaultColorProfileNoAddRef(in pixelFormat, out colorProfile);
    }

    /// <inheritdoc cref="ImagingFactoryExtensions.TryGetDefaultColorProfile(IImagingFactory, in PixelFormat, out IColorProfile?)" />
    /// <param name="pixelFormat"><inheritdoc cref="ImagingFactoryExtensions.TryGetDefaultColorProfile(IImagingFactory, in PixelFormat, out IColorProfile?)" path="/param[@name='format']" /></param>
    internal static IColorProfile? TryGetDefaultColorProfileNoAddRef(this in PixelFormat pixelFormat)
    {
        return ImagingFactory.Instance.TryGetDefaultColorProfileNoAddRef(in pixelFormat);
    }

    /// <summary>
    /// If <paramref name="format"/> corresponds to an *Rgba* format, returns that format.
    /// </summary>
    /// <param name="format">The pixel format to query.</param>
    /// <exception cref="UnsupportedPixelFormatException"><paramref name="format"/> does not correspond to an *Rgba* format.</exception>
    /// <returns>The corresponding RGBA format.</returns>
    internal static RgbaFormat GetRgbaFormat(this in PixelFormat format)
    {
        // Succeeds only for formats that map to an RgbaFormat. Any other format throws with the
        // format's name.
        if (format.TryGetRgbaFormat(out RgbaFormat result))
        {
            return result;
        }
        else
        {
            throw new UnsupportedPixelFormatException(format.GetName());
        }
    }
}
