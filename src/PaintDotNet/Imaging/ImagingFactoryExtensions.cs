using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging.Quantization;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines some extension methods for <see cref="IImagingFactory"/>.
/// </summary>
public static partial class ImagingFactoryExtensions
{
    /// <summary>
    /// Creates an <see cref="IBitmapSource"/> that is a format-converted version of another <see cref="IBitmapSource"/>.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="source">
    /// The source bitmap. This parameter is passed to the
    /// <see cref="IBitmapSource"/> constructor directly.
    /// </param>
    /// <param name="dstFormat">The destination <see cref="PixelFormat"/>.</param>
    /// <exception cref="UnsupportedPixelFormatException">
    /// <para>
    /// <paramref name="source"/> had a <see cref="BitmapSource.PixelFormat"/> that
    /// was not one of the formats mentioned in <see cref="IImagingFactory.CreateFormatConverter"/>.
    /// </para>
    /// <para>- or -</para>
    /// <para>
    /// The conversion from source <see cref="PixelFormat"/> to destination <see cref="PixelFormat"/> was not valid.
    /// These conversions are defined in <see cref="IImagingFactory.CreateFormatConverter"/>.
    /// </para>
    /// </exception>
    /// <inheritdoc cref="IImagingFactory.CreateFormatConverter"/>
    public static IBitmapSource CreateFormatConvertedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        in PixelFormat dstFormat)
    {
        // Passes no dither, no palette, a zero alpha threshold and a custom palette type, so the
        // result is a plain format conversion with no palette step.
        return factory.CreateFormatConvertedBitmap(
            source,
            dstFormat,
            BitmapDitherType.None,
            null,
            0,
            BitmapPaletteType.Custom);
    }

    /// <typeparam name="TPixelDst">The destination <see cref="INaturalPixelInfo"/> type.</typeparam>
    /// <inheritdoc cref="CreateFormatConvertedBitmap(IImagingFactory, IBitmapSource, in PixelFormat)"/>
    public static IBitmapSource<TPixelDst> CreateFormatConvertedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        // Uses the same neutral defaults as the non-generic overload: no dither, no palette, zero
        // alpha threshold and a custom palette type.
        return factory.CreateFormatConvertedBitmap<TPixelDst>(
            source,
            BitmapDitherType.None,
            null,
            0,
            BitmapPaletteType.Custom);
    }

    #region CreateBitmap(PixelFormat)

    /// <summary>
    /// Creates a new <see cref="IBitmap"/>.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="size">
    /// The width and height, in pixels, of the new <see cref="IBitmap"/>. Both dimensions must be larger than zero.
    /// </param>
    /// <param name="pixelFormat">
    /// <para>The <see cref="PixelFormat"/> of the new <see cref="IBitmap"/>.</para>
    /// <para>
    /// This dictates the <see cref="BitmapSource.NativePixelFormat"/> of the new <see cref="IBitmap"/>,
    /// as well as pixel format of any memory buffers created by
    /// calling <see cref="IBitmap.TryLock(out ILockedBitmap?)"/>.
    /// </para>
    /// </param>
    /// <returns>
    /// The new <see cref="IBitmap"/>.
    /// </returns>
    public static IBitmap CreateBitmap(
        this IImagingFactory factory,
        SizeInt32 size,
        in PixelFormat pixelFormat)
    {
        // The factory is checked here so that a null receiver throws ArgumentNullException from
        // this method before anything is forwarded.
        ArgumentNullException.ThrowIfNull(factory);

        // Only splits the size into width and height; size validation is left to the factory
        // method.
        return factory.CreateBitmap(
            size.Width,
            size.Height,
            pixelFormat);
    }

    /// <summary>
    /// Creates a new <see cref="IBitmap"/>.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="size">
    /// The width and height, in pixels, of the new <see cref="IBitmap"/>. Both dimensions must be larger than zero.
    /// </param>
    /// <param name="pixelFormat">
    /// <para>The <see cref="PixelFormat"/> of the new <see cref="IBitmap"/>.</para>
    /// <para>
    /// This dictates the <see cref="BitmapSource.NativePixelFormat"/> of the new <see cref="IBitmap"/>,
    /// as well as pixel format of any memory buffers created by
    /// calling <see cref="IBitmap.TryLock(out ILockedBitmap?)"/>.
    /// </para>
    /// </param>
    /// <param name="options">The <see cref="BitmapAllocationOptions"/> to use when creating the new <see cref="IBitmap"/>.</param>
    /// <exception cref="ArgumentException">
    /// A bit was set in <paramref name="options"/> that did not correspond to a valid <see cref="BitmapAllocationOptions"/> member.
    /// </exception>
    /// <returns>
    /// The new <see cref="IBitmap"/>.
    /// </returns>
    public static IBitmap CreateBitmap(
        this IImagingFactory factory,
        SizeInt32 size,
        in PixelFormat pixelFormat,
        BitmapAllocationOptions options)
    {
        // Checked before forwarding so a null receiver does not reach the options validation.
        ArgumentNullException.ThrowIfNull(factory);

        return factory.CreateBitmap(
            size.Width,
            size.Height,
            pixelFormat,
            options);
    }

    #endregion CreateBitmap(PixelFormat)

    #region CreateBitmap<TPixel>
    /// <typeparam name="TPixel">
    /// The <see cref="INaturalPixelInfo"/> type representing the pixel format of the <see cref="IBitmap"/>.
    /// </typeparam>
    /// <inheritdoc cref="CreateBitmap(IImagingFactory, SizeInt32, in PixelFormat)"/>
    public static IBitmap<TPixel> CreateBitmap<TPixel>(
        this IImagingFactory factory,
        SizeInt32 size)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        ArgumentNullException.ThrowIfNull(factory);

        // The pixel format comes from TPixel, so no format argument is needed.
        return factory.CreateBitmap<TPixel>(size.width, size.height);
    }

    /// <typeparam name="TPixel">
    /// The <see cref="INaturalPixelInfo"/> type representing the pixel format of the <see cref="IBitmap"/>.
    /// </typeparam>
    /// <inheritdoc cref="CreateBitmap(IImagingFactory, SizeInt32, in PixelFormat, BitmapAllocationOptions)"/>
    public static IBitmap<TPixel> CreateBitmap<TPixel>(
        this IImagingFactory factory,
        SizeInt32 size,
        BitmapAllocationOptions options)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        ArgumentNullException.ThrowIfNull(factory);

        // The options are forwarded unchanged; the factory rejects flags that do not match a
        // BitmapAllocationOptions member.
        return factory.CreateBitmap<TPixel>(size.width, size.height, options);
    }
    #endregion CreateBitmap<TPixel>

    #region CreateBitmap(IntPtr)

    /// <summary>
    /// Creates a new <see cref="IBitmap"/> that uses a memory buffer.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="size">
    /// The width and height, in pixels, of the new <see cref="IBitmap"/>.
    /// Both dimensions must be greater than zero.
    /// </param>
    /// <param name="pixelFormat">
    /// <para>The <see cref="PixelFormat"/> of the new <see cref="IBitmap"/>.</para>
    /// <para>
    /// This dictates the <see cref="BitmapSource.NativePixelFormat"/> of the new <see cref="IBitmap"/>,
    /// as well as pixel format of any memory buffers created by
    /// calling <see cref="IBitmap.TryLock(out ILockedBitmap?)"/>.
    /// </para>
    /// </param>
    /// <param name="pBuffer">
    /// A <see cref="nint"/> pointer to the buffer that is to back this <see cref="IBitmap"/>.
    /// </param>
    /// <param name="bufferStride">The stride, in bytes, of <paramref name="pBuffer"/>.</param>
    /// <param name="bufferSize">
    /// The size, in bytes, of the buffer at <paramref name="pBuffer"/>.
    /// </param>
    /// <returns>
    /// The new <see cref="IBitmap"/>.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="pBuffer"/> was <see langword="null"/>
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <para><paramref name="size"/> did not have a positive <see cref="Size.Width"/> and <see cref="Size.Height"/>.</para>
    /// <para>- or -</para>
    /// <para><paramref name="bufferStride"/> was negative.</para>
    /// </exception>
    /// <exception cref="ArgumentException">
    /// <see cref="IImagingFactory.CreateBitmap(int, int, PixelFormat)"/> was not able to determine a valid
    /// buffer size from <paramref name="size"/> and <paramref name="pixelFormat"/>.
    /// </exception>
    /// <exception cref="InsufficientBufferException">
    /// <paramref name="bufferSize"/> was less than <paramref name="bufferStride"/> times <c><paramref name="size"/>.Height</c>.
    /// </exception>
    /// <exception cref="DataMisalignedException"><paramref name="pBuffer"/> was not correctly aligned for <paramref name="pixelFormat"/>.</exception>
    /// <remarks>
    /// <inheritdoc cref="IImagingFactory.CreateBitmap(int, int, PixelFormat, nint, int, nuint)" path="/remarks/node()"/>
    /// </remarks>
    public static unsafe IBitmap CreateBitmap(
        this IImagingFactory factory,
        SizeInt32 size,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        nuint bufferSize)
    {
        // The factory is checked first; pointer, stride and buffer-size checks happen in the
        // callee.
        ArgumentNullException.ThrowIfNull(factory);

        // The bitmap wraps the caller's buffer, so that memory must stay valid for as long as the
        // bitmap or any lock on it is used.
        return factory.CreateBitmap(
            size.Width,
            size.height,
            pixelFormat,
            pBuffer,
            bufferStride,
            bufferSize);
    }

    /// <summary>
    /// Creates a new <see cref="IBitmap"/> that uses a memory buffer.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="size">
    /// The width and height, in pixels, of the new <see cref="IBitmap"/>.
    /// Both dimensions must be greater than zero.
    /// </param>
    /// <param name="pixelFormat">
    /// <para>The <see cref="PixelFormat"/> of the new <see cref="IBitmap"/>.</para>
    /// <para>
    /// This dictates the <see cref="BitmapSource.NativePixelFormat"/> of the new <see cref="IBitmap"/>,
    /// as well as pixel format of any memory buffers created by
    /// calling <see cref="IBitmap.TryLock(out ILockedBitmap?)"/>.
    /// </para>
    /// </param>
    /// <param name="pBuffer">
    /// A <see cref="nint"/> pointer to the buffer that is to back this <see cref="IBitmap"/>.
    /// </param>
    /// <param name="bufferStride">The stride, in bytes, of <paramref name="pBuffer"/>.</param>
    /// <param name="bufferSize">
    /// The size, in bytes, of the buffer at <paramref name="pBuffer"/>.
    /// </param>
    /// <param name="options">The <see cref="BitmapAllocationOptions"/> to use when creating the new <see cref="IBitmap"/>.</param>
    /// <returns>
    /// The new <see cref="IBitmap"/>.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="pBuffer"/> was <see langword="null"/>
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <para><paramref name="size"/> did not have a positive <see cref="Size.Width"/> and <see cref="Size.Height"/>.</para>
    /// <para>- or -</para>
    /// <para><paramref name="bufferStride"/> was negative.</para>
    /// </exception>
    /// <exception cref="ArgumentException">
    /// <para><paramref name="options"/> had a set flag that corresponds to a non-existent <see cref="BitmapAllocationOptions"/> member.</para>
    /// <para>- or -</para>
    /// <para><see cref="IImagingFactory.CreateBitmap(int, int, PixelFormat)"/> was not able to determine a valid buffer size from <paramref name="size"/> and <paramref name="pixelFormat"/>.</para>
    /// </exception>
    /// <exception cref="InsufficientBufferException">
    /// <paramref name="bufferSize"/> was less than <paramref name="bufferStride"/> times <c><paramref name="size"/>.Height</c>.
    /// </exception>
    /// <exception cref="DataMisalignedException"><paramref name="pBuffer"/> was not correctly aligned for <paramref name="pixelFormat"/>.</exception>
    /// <remarks>
    /// <inheritdoc cref="IImagingFactory.CreateBitmap(int, int, PixelFormat, nint, int, nuint)" path="/remarks/node()"/>
    /// </remarks>
    public static unsafe IBitmap CreateBitmap(
        this IImagingFactory factory,
        SizeInt32 size,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        nuint bufferSize,
        BitmapAllocationOptions options)
    {
        // Same order as the overload without options: the receiver is checked first, then every
        // argument is forwarded unchanged.
        ArgumentNullException.ThrowIfNull(factory);

        return factory.CreateBitmap(
            size.Width,
            size.height,
            pixelFormat,
            pBuffer,
            bufferStride,
            bufferSize,
            options);
    }

    #endregion CreateBitmap(IntPtr)

    #region CreateBitmap<TPixel>(IntPtr)

    /// <typeparam name="TPixel">
    /// The <see cref="INaturalPixelInfo"/> type representing the pixel format of the <see cref="IBitmap"/>.
    /// </typeparam>
    /// <inheritdoc cref="CreateBitmap(IImagingFactory, SizeInt32, in PixelFormat, nint, int, nuint)"/>
    public static unsafe IBitmap<TPixel> CreateBitmap<TPixel>(
        this IImagingFactory factory,
        int width,
        int height,
        TPixel* pBuffer,
        int bufferStride,
        nuint bufferSize)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Calls the overload that takes options, with no allocation options set.
        return factory.CreateBitmap(
            width,
            height,
            pBuffer,
            bufferStride,
            bufferSize,
            default(BitmapAllocationOptions));
    }

    /// <typeparam name="TPixel">
    /// The <see cref="INaturalPixelInfo"/> type representing the pixel format of the <see cref="IBitmap"/>.
    /// </typeparam>
    /// <inheritdoc cref="CreateBitmap(IImagingFactory, SizeInt32, in PixelFormat, nint, int, nuint)"/>
    public static unsafe IBitmap<TPixel> CreateBitmap<TPixel>(
        this IImagingFactory factory,
        SizeInt32 size,
        TPixel* pBuffer,
        int bufferStride,
        nuint bufferSize)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Checked here because the overload it calls takes the size as a SizeInt32 and does not
        // reach the options check until later.
        ArgumentNullException.ThrowIfNull(factory);

        return factory.CreateBitmap(
            size,
            pBuffer,
            bufferStride,
            bufferSize,
            default(BitmapAllocationOptions));
    }

    /// <mergekey name="o"/>
    /// <typeparam name="TPixel">
    /// The <see cref="INaturalPixelInfo"/> type representing the pixel format of the <see cref="IBitmap"/>.
    /// </typeparam>
    /// <inheritdoc cref="CreateBitmap(IImagingFactory, RegionPtr{TPixel}, BitmapAllocationOptions)"/>
    public static IBitmap<TPixel> CreateBitmap<TPixel>(
        this IImagingFactory factory,
        RegionPtr<TPixel> sourceRegion)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Calls the overload that takes options, with no allocation options set.
        return factory.CreateBitmap(sourceRegion, default(BitmapAllocationOptions));
    }

    /// <typeparam name="TPixel">
    /// The <see cref="INaturalPixelInfo"/> type representing the pixel format of the <see cref="IBitmap"/>.
    /// </typeparam>
    /// <inheritdoc cref="CreateBitmap(IImagingFactory, SizeInt32, in PixelFormat, nint, int, nuint, BitmapAllocationOptions)"/>
    /// <mergekey name="o"/>
    public static unsafe IBitmap<TPixel> CreateBitmap<TPixel>(
        this IImagingFactory factory,
        RegionPtr<TPixel> sourceRegion,
        BitmapAllocationOptions options)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The region's pointer, stride and size are forwarded as they are, so the region's memory
        // must outlive the returned bitmap.
        ArgumentNullException.ThrowIfNull(factory);

        // The checked cast makes a negative BufferSize throw OverflowException instead of wrapping
        // to a very large nuint that would pass the buffer-size check.
        return factory.CreateBitmap(
            sourceRegion.Size,
            sourceRegion.Ptr,
            sourceRegion.Stride,
            checked((nuint)sourceRegion.BufferSize),
            options);
    }

    #endregion CreateBitmap<TPixel>(IntPtr)

    /// <summary>
    /// Determines if <see cref="CreateColorContext"/> as able to succeed when given the given profile bytes.
    /// </summary>
    internal static bool TryCreateColorContext(
        this IImagingFactory factory,
        ReadOnlySpan<byte> profileBytes,
        [NotNullWhen(true)] out IColorContext? colorContext)
    {
        // Any non-critical failure to parse the profile is turned into a false result, so callers
        // can probe untrusted profile bytes without try/catch.
        try
        {
            colorContext = factory.CreateColorContext(profileBytes);
            return true;
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            // The out value is set to null on failure to satisfy the NotNullWhen(true) contract.
            colorContext = null;
            return false;
        }
    }

    internal static IColorContext? TryCreateColorContext(
        this IImagingFactory factory,
        ReadOnlySpan<byte> profileBytes)
    {
        // This is a nullable wrapper over the out-parameter form. Any non-critical exception
        // becomes null.
        return factory.TryCreateColorContext(profileBytes, out var colorContext)
            ? colorContext
            : null;
    }

    /// <summary>
    /// Creates a new <see cref="IColorContext"/> from ICC profile bytes.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="profileBytes">The buffer of ICC profile data that forms the basis of the <see cref="IColorContext"/>.</param>
    /// <returns>The new <see cref="IColorContext"/>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="profileBytes"/> was <see langword="null"/>.</exception>
    /// <exception cref="System.Runtime.InteropServices.COMException">
    /// <para>An error occurred while creating the color context. See <see cref="Exception.InnerException"/> for more details.</para>
    /// <para>- or -</para>
    /// <para>
    /// <paramref name="profileBytes"/> was not in a format that is supported by this <see cref="IImagingFactory"/>.
    /// </para>
    /// </exception>
    /// <exception cref="ArgumentException"><paramref name="profileBytes"/> was an empty array.</exception>
    public static IColorContext CreateColorContext(
        this IImagingFactory factory,
        IReadOnlyList<byte> profileBytes)
    {
        // Null is checked before Count is read; otherwise Count would throw NullReferenceException
        // instead of ArgumentNullException.
        Validate.IsNotNull(profileBytes);
        // Covers the whole list from index 0 to Count.
        return factory.CreateColorContext(profileBytes, 0, profileBytes.Count);
    }

    /// <inheritdoc cref="CreateColorContext(IImagingFactory, IReadOnlyList{byte})"/>
    /// <param name="startIndex">The index into <paramref name="profileBytes"/> to start at.</param>
    /// <param name="length">The number of bytes to read.</param>
    /// <exception cref="ArgumentOutOfRangeException">Invalid <paramref name="startIndex"/> or <paramref name="length"/>.</exception>
    public static IColorContext CreateColorContext(
        this IImagingFactory factory,
        IReadOnlyList<byte> profileBytes,
        int startIndex,
        int length)
    {
        Validate.IsNotNull(factory);

        // The adapter is disposed when this method returns, so the span it gives is only valid
        // during the CreateColorContext call.
        using var spanAdapter = profileBytes.GetSpanAdapter(startIndex, length);
        return factory.CreateColorContext(spanAdapter);
    }

    #region Better Color Contexts

    /// <summary>
    /// Creates a new <see cref="IColorContext"/> using a known <see cref="KnownColorSpace"/>.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="colorSpace">The color space definition.</param>
    /// <returns>The new <see cref="IColorContext"/>.</returns>
    /// <exception cref="ArgumentException"><paramref name="colorSpace"/> was not a valid <see cref="KnownColorSpace"/> member.</exception>
    public static IColorContext CreateColorContext(
        this IImagingFactory factory,
        KnownColorSpace colorSpace)
    {
        // Srgb and AdobeRgb use the factory's EXIF color spaces. The other color spaces come from
        // shared ColorProfiles instances, and GetColorContext is called on those.
        return colorSpace switch
        {
            KnownColorSpace.Srgb => factory.CreateColorContext(ExifColorSpace.Srgb),
            KnownColorSpace.ScRgb => ColorProfiles.ScRgb.GetColorContext(),
            KnownColorSpace.AdobeRgb => factory.CreateColorContext(ExifColorSpace.AdobeRgb),
            KnownColorSpace.DisplayP3 => ColorProfiles.DisplayP3.GetColorContext(),
            KnownColorSpace.ProPhotoRgb => ColorProfiles.ProPhotoRgb.GetColorContext(),
            KnownColorSpace.Rec2020 => ColorProfiles.Rec2020.GetColorContext(),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(colorSpace, nameof(colorSpace))
        };
    }

    /// <summary>
    /// Creates a new <see cref="IColorContext"/> from an existing <see cref="IDeviceColorContext"/>.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> used to perform image operations.</param>
    /// <param name="deviceColorContext">The <see cref="IDeviceColorContext"/> from which properties are retrieved.</param>
    /// <returns>A new <see cref="IColorContext"/>.</returns>
    public static IColorContext CreateColorContext(
        this IImagingFactory factory,
        IDeviceColorContext deviceColorContext)
    {
        // Both arguments are checked together so one exception can report every null argument.
        Validate.Begin()
            .IsNotNull(factory)
            .IsNotNull(deviceColorContext)
            .Check();

        // Simple profiles are rebuilt as an ICC matrix/TRC profile. Every other type must carry
        // raw profile bytes.
        if (deviceColorContext.Type == DeviceColorContextType.SimpleColorProfile)
        {
            return factory.CreateColorContext(deviceColorContext.SimpleColorProfile);
        }
        else
        {
            var profileBytes = deviceColorContext.GetProfileBytes().Span;

            // An empty profile has nothing to parse. The exception includes the type and DXGI
            // color space so the failing context can be identified.
            if (profileBytes.Length == 0)
            {
                throw new ArgumentException($"The color context has no profile bytes ({nameof(deviceColorContext.Type)}={deviceColorContext.Type}, {nameof(deviceColorContext.DxgiColorSpace)}={deviceColorContext.DxgiColorSpace})", nameof(deviceColorContext));
            }

            return factory.CreateColorContext(profileBytes);
        }
    }

    /// <summary>
    /// Creates a new <see cref="IColorContext"/> using a <see cref="SimpleColorProfile"/>.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="simpleColorProfile">The color profile information.</param>
    /// <returns>The new <see cref="IColorContext"/>.</returns>
    public static IColorContext CreateColorContext(
        this IImagingFactory factory,
        in SimpleColorProfile simpleColorProfile)
    {
        Validate.IsNotNull(factory);

        // The profile is validated before any field is read, so the gamma switch and the white
        // point math only see values that passed validation.
        simpleColorProfile.Validate();

        IccParametricCurve gammaCurve;

        switch (simpleColorProfile.Gamma)
        {
            case SimpleColorProfileGamma.Srgb:
                // The sRGB transfer function must have a parametric form; if it does not, that is
                // an internal invariant failure, not a caller error.
                if (!CicpTransferCharacteristics.Srgb.TryGetCurve(out gammaCurve))
                {
                    throw new InternalErrorException("CicpTransferCharacteristics.Srgb must have a parametric curve");
                }

                break;

            case SimpleColorProfileGamma.Linear:
                // Linear light is written as a pure power curve with exponent 1.0.
                gammaCurve = IccParametricCurve.Gamma(1.0);
                break;

            // PQ is not a power or parametric curve, so it cannot be written into a matrix/TRC ICC
            // profile and is rejected.
            case SimpleColorProfileGamma.G2084:
                throw new ArgumentException($"{nameof(SimpleColorProfileGamma.G2084)} (SMPTE ST.2084 PQ) cannot be expressed as an ICC parametric curve", nameof(simpleColorProfile));

            default:
                // Gamma values outside the enum are reported as an invalid enum argument naming
                // the nested member.
                throw ExceptionUtil.InvalidEnumArgumentException(simpleColorProfile.Gamma, $"{nameof(simpleColorProfile)}.{nameof(simpleColorProfile.Gamma)}");
        }

        // WhitePointXZ stores the white point's X and Z with Y taken as 1, so its .X and .Y
        // members hold X and Z.
        double whitePointX = simpleColorProfile.WhitePointXZ.X;
        double whitePointY = simpleColorProfile.WhitePointXZ.Y;
        // Turns XYZ into xy chromaticity. Here x = X / (X + Y + Z) and y = Y / (X + Y + Z), with Y
        // = 1. For example, X 0.9505 and Z 1.089 give a sum of 3.0395, so x is about 0.3127 and y
        // about 0.3290.
        double scaleFactor = whitePointX + 1 + whitePointY;

        var chromaticity = new RgbPrimariesXY(
            simpleColorProfile.RedPrimary,
            simpleColorProfile.GreenPrimary,
            simpleColorProfile.BluePrimary,
            new((whitePointX / scaleFactor), (1.0 / scaleFactor)));

        // The invariant culture keeps the decimal separator fixed, so the same profile gets the
        // same description on every locale.
        var colorProfileDescription = FormattableString.Invariant(
            $"Simple color profile {simpleColorProfile.Gamma} R ({simpleColorProfile.RedPrimary.X}, {simpleColorProfile.RedPrimary.Y}) G ({simpleColorProfile.GreenPrimary.X}, {simpleColorProfile.GreenPrimary.Y}) B ({simpleColorProfile.BluePrimary.X}, {simpleColorProfile.BluePrimary.Y}) WPXZ ({simpleColorProfile.WhitePointXZ.X}, {simpleColorProfile.WhitePointXZ.Y})");

        // Builds a matrix/TRC profile from the primaries, the derived white point and the single
        // curve chosen above.
        var profileBytes = IccProfileBuilder.BuildMatrixTrcProfile(colorProfileDescription, chromaticity, gammaCurve);

        return factory.CreateColorContext(profileBytes);
    }

    #endregion Better Color Contexts

    #region DefaultColorContext

    /// <summary>
    /// Gets the default color context for a given <see cref="PixelFormat"/>.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> to create the color context.</param>
    /// <param name="pixelFormat">The pixel format.</param>
    /// <returns>
    /// The default color context of <paramref name="pixelFormat"/>.
    /// </returns>
    /// <exception cref="UnsupportedPixelFormatException">There is no default color context for <paramref name="pixelFormat"/>.</exception>
    /// <remarks>
    /// The caller should dispose the returned object.
    /// Also, <see cref="GetDefaultColorContextNoAddRef(IImagingFactory, in PixelFormat)"/> does the same thing without
    /// adding a reference.
    /// </remarks>
    public static IColorContext CreateDefaultColorContext(
        this IImagingFactory factory,
        in PixelFormat pixelFormat)
    {
        // Null from the Try form means the format has no default context, and this is turned into
        // UnsupportedPixelFormatException.
        return factory.TryCreateDefaultColorContext(pixelFormat)
            ?? throw new UnsupportedPixelFormatException(pixelFormat.GetName());
    }

    /// <summary>
    /// Gets the default color context for a given <see cref="PixelFormat"/>.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> to create the color context.</param>
    /// <param name="pixelFormat">The pixel format.</param>
    /// <param name="colorContext">
    /// If <paramref name="pixelFormat"/> has a color context, that is what is referenced by this parameter.
    /// Otherwise, <see langword="null"/>, is referenced
    /// </param>
    /// <returns>
    /// <see langword="true"/> if <paramref name="pixelFormat"/> has a color context, otherwise <see langword="false"/>.
    /// </returns>
    /// <exception cref="UnsupportedPixelFormatException"><paramref name="pixelFormat"/> did not reference a supported <see cref="IPixelFormatInfo"/>.</exception>
    /// <remarks>
    /// The caller should dispose the returned object.
    /// Also, <see cref="GetDefaultColorContextNoAddRef(IImagingFactory, in PixelFormat)"/> does the same thing without
    /// adding a reference.
    /// </remarks>
    public static bool TryCreateDefaultColorContext(
        this IImagingFactory factory,
        in PixelFormat pixelFormat,
        [NotNullWhen(true)] out IColorContext? colorContext)
    {
        // The caller owns a new reference to the out value when it is not null.
        colorContext = factory.TryCreateDefaultColorContext(pixelFormat);
        return colorContext is not null;
    }

    /// <inheritdoc cref="TryCreateDefaultColorContext(IImagingFactory, in PixelFormat, out IColorContext?)"/>
    public static IColorContext? TryCreateDefaultColorContext(
        this IImagingFactory factory,
        in PixelFormat pixelFormat)
    {
        // The pixel-format info reference is released when this method returns. CreateRef adds a
        // reference, so the returned context stays valid after that.
        using var pixelFormatInfoRef = PixelFormatInfo.GetRef(pixelFormat);
        return pixelFormatInfoRef.Ref.ColorContext?.CreateRef();
    }

    /// <summary>
    /// Borrowed reference: the caller must not dispose the result.
    /// </summary>
    internal static IColorContext GetDefaultColorContextNoAddRef(
        this IImagingFactory factory,
        in PixelFormat pixelFormat)
    {
        // Throws UnsupportedPixelFormatException when the format has no default context.
        return factory.TryGetDefaultColorContextNoAddRef(pixelFormat)
            ?? throw new UnsupportedPixelFormatException(pixelFormat.GetName());
    }

    internal static bool TryGetDefaultColorContextNoAddRef(
        this IImagingFactory factory,
        in PixelFormat pixelFormat,
        [NotNullWhen(true)] out IColorContext? colorContext)
    {
        // The out value is borrowed and must not be disposed.
        colorContext = factory.TryGetDefaultColorContextNoAddRef(pixelFormat);
        return colorContext is not null;
    }

    /// <summary>
    /// No reference is added. The context stays valid only because the shared pixel-format info
    /// keeps its own reference.
    /// </summary>
    internal static IColorContext? TryGetDefaultColorContextNoAddRef(
        this IImagingFactory factory,
        in PixelFormat pixelFormat)
    {
        // The info reference is disposed here, but the returned context is still owned by the
        // shared pixel-format info.
        using var pixelFormatInfoRef = PixelFormatInfo.GetRef(pixelFormat);
        return pixelFormatInfoRef.Ref.ColorContext;
    }

    #endregion DefaultColorContext

    #region Default Color Profile

    /// <summary>
    /// Returns a new reference that the caller must dispose.
    /// </summary>
    internal static IColorProfile CreateDefaultColorProfile(
        this IImagingFactory factory,
        in PixelFormat pixelFormat)
    {
        return PixelFormatInfo.CreateDefaultColorProfileRef(pixelFormat);
    }

    /// <summary>
    /// The caller owns the out value when true is returned.
    /// </summary>
    internal static bool TryCreateDefaultColorProfile(
        this IImagingFactory factory,
        in PixelFormat pixelFormat,
        [NotNullWhen(true)] out IColorProfile? colorProfile)
    {
        colorProfile = factory.TryCreateDefaultColorProfile(pixelFormat);
        return colorProfile is not null;
    }

    internal static IColorProfile? TryCreateDefaultColorProfile(
        this IImagingFactory factory,
        in PixelFormat pixelFormat)
    {
        // Returns null rather than throwing when the format has no default profile.
        return PixelFormatInfo.TryCreateDefaultColorProfileRef(pixelFormat);
    }

    /// <summary>
    /// The returned profile is borrowed: the reference wrapper is not disposed and the caller must
    /// not dispose the result.
    /// </summary>
    internal static IColorProfile GetDefaultColorProfileNoAddRef(
        this IImagingFactory factory,
        in PixelFormat pixelFormat)
    {
        // The wrapper is not disposed, so no reference is released, which keeps the returned
        // profile valid.
        var pdnColorProfileRef = PixelFormatInfo.GetDefaultColorProfileRef(pixelFormat);
        return pdnColorProfileRef.Ref;
    }

    internal static bool TryGetDefaultColorProfileNoAddRef(
        this IImagingFactory factory,
        in PixelFormat pixelFormat,
        [NotNullWhen(true)] out IColorProfile? colorProfile)
    {
        // Like the non-Try form, the reference is read without being released.
        var pdnColorProfileRef = PixelFormatInfo.TryGetDefaultColorProfileRef(pixelFormat);
        colorProfile = pdnColorProfileRef.Ref;
        return colorProfile is not null;
    }

    /// <summary>
    /// This is a nullable wrapper over the out-parameter form. The result is a borrowed profile.
    /// </summary>
    internal static IColorProfile? TryGetDefaultColorProfileNoAddRef(
        this IImagingFactory factory,
        in PixelFormat pixelFormat)
    {
        return factory.TryGetDefaultColorProfileNoAddRef(pixelFormat, out var colorProfile)
            ? colorProfile
            : null;
    }

    #endregion

    /// <summary>
    /// Creates an <see cref="IBitmapSource"/> that presents a rectangular area of a source
    /// <see cref="IBitmapSource"/>. IBitmapClipper supports arbitrary rectangles, however no sampling
    /// is performed during the clipping. Samples may be duplicated or skipped when
    /// using a non 1:1 mapping.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="source">
    /// The source bitmap. This parameter is passed to the
    /// <see cref="IBitmapSource"/> constructor directly.
    /// The source bitmap must be unlocked while using the clipper: both TryLock and Lock may fail.
    /// </param>
    /// <param name="rect">
    /// The clip rectangle in the original bitmap space.
    /// </param>
    /// <exception cref="ArgumentException"><paramref name="rect"/> extended beyond the bounds of <paramref name="source"/>.</exception>
    /// <exception cref="BitmapLockedException"><paramref name="source"/> was locked with a <see cref="BitmapLockFlags.Write">BitmapLockFlags.Write</see>.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="factory"/> was null.</exception>
    /// <remarks>The clip rectangle must lie within the bounds of the source rectangle</remarks>
    public static IBitmapSource<TPixel> CreateBitmapClipper<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        RectInt32 rect)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Only the factory is checked; the source is used directly.
        Validate.IsNotNull(factory);

        // Sources that can clip themselves are asked first, which avoids the factory's generic
        // clipper. The reference from the cast is released when this method returns.
        using var sourceClipper = source.TryCastOrCreateRefUnsafe<IBitmapSourceCreateClipper<TPixel>>();

        // The factory fallback returns an untyped source, and the cast moves its reference into
        // the typed result.
        return sourceClipper.Ref?.CreateClipper(rect)
            ?? factory.CreateBitmapClipper(source, rect).CastOrTransferRef<IBitmapSource<TPixel>>();
    }

    /// <summary>
    /// Creates an <see cref="IBitmapSource"/> that presents a rectangular area of a source
    /// <see cref="IBitmapSource"/>. This instance ensures that the requested rectangle will be pixel
    /// filled according to the requested extend mode.
    /// <para>
    /// If the <paramref name="sourceRect"/> extends outside of <paramref name="source"/>,
    /// the new <see cref="IBitmapSource"/> will internally create a new source
    /// bitmap of the desired dimensions. The necessary data will be copied from the "real"
    /// source bitmap and padded as defined by extendMode.
    /// </para>
    /// <para>
    /// Like <see cref="IImagingFactory.CreateBitmapClipper{TPixel}(IBitmapSource{TPixel},RectInt32)"/>, no sampling
    /// is performed during the clipping. Samples may be duplicated or skipped when
    /// using a non 1:1 mapping. The actual source bitmap must be stable during the clipping: it
    /// cannot be locked with writable access.
    /// </para>
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="source">
    /// The source bitmap. This parameter is passed to the
    /// <see cref="IBitmapSource"/> constructor directly.
    /// </param>
    /// <param name="sourceRect">The clip rectangle in the original bitmap space.</param>
    /// <param name="extendMode">Defines the behavior of the returned bitmap when reading beyond its bounds.</param>
    /// <returns>A clipped view of the source bitmap.</returns>
    public static IBitmapSource<TPixel> CreateBitmapClipper<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        RectInt32 sourceRect,
        BitmapExtendMode extendMode)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Rectangles inside the source need no padding. Anything outside goes through a padded
        // source, which is then clipped.
        var sourceBounds = source.Bounds();

        if (sourceBounds.Contains(sourceRect))
        {
            // No padding needed, just clip the source for the requested rect.
            return source.CreateClipper(sourceRect);
        }
        else
        {
            // Compute how much padding in each dimension.
            var padLeft = Math.Max(0, -sourceRect.Left);
            // Each side's padding is how far the rect goes past that edge, and zero if it does
            // not. For a 100x80 source and a rect at (-10,-5) sized 120x90, the left pad is 10,
            // top 5, right 10 and bottom 5.
            var padTop = Math.Max(0, -sourceRect.Top);
            var padRight = Math.Max(0, sourceRect.Right - sourceBounds.Right);
            var padBotton = Math.Max(0, sourceRect.Bottom - sourceBounds.Bottom);

            // Create a pad bitmap with the computed size.
            var paddedBitmap = PaddedBitmapSource<TPixel>.Create(
                source,
                extendMode,
                padLeft,
                padTop,
                padRight,
                padBotton);

            // If the requested rect covers the whole padded bitmap then just use the pad bitmap as the source.
            var shiftedRect = RectInt32.Offset(sourceRect, padLeft, padTop);
            // The rect is shifted by the left and top pad into the padded source's space. In the
            // example above it becomes (0,0,120,90), which matches the padded bounds, so the
            // padded source is returned as it is.
            if (shiftedRect == paddedBitmap.Bounds())
            {
                return paddedBitmap;
            }
            else
            {
                // The clipper is created before the padded source is disposed. The clipper keeps
                // what it needs, and this method drops only its own reference.
                var clipped = paddedBitmap.CreateClipper(shiftedRect);
                paddedBitmap.Dispose();
                return clipped;
            }
        }
    }

    /// <summary>
    /// Creates a new <see cref="IBitmapSource"/> that is a rotated and reflected version
    /// of another <see cref="IBitmapSource"/>. This allows you to mirror (flip) about the X or Y axis,
    /// and/or rotate 90 degrees clockwise or counterclockwise.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="source">The source bitmap frame.</param>
    /// <param name="options">The orientation operation.</param>
    /// <returns>The rotated version of the source bitmap.</returns>
    public static IBitmapSource<TPixel> CreateBitmapFlipRotator<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        BitmapTransformOptions options)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Only the factory is checked here; the untyped call validates the source and options.
        Validate.IsNotNull(factory);

        // The untyped result is cast back to the typed interface, and its reference is moved into
        // the result.
        return factory.CreateBitmapFlipRotator(source, options).CastOrTransferRef<IBitmapSource<TPixel>>();
    }

    internal static IBitmapSource<TPixel> CreateBufferedBitmap<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        IBitmap<TPixel>? buffer,
        int? maxBufferHeightLog2 = null,
        bool threadSafe = true)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The factory is not used; buffering is done entirely by BufferedBitmap. A null buffer
        // lets it allocate its own.
        return BufferedBitmap<TPixel>.Create(source, buffer, maxBufferHeightLog2, threadSafe);
    }

    internal static IBitmapSource<TPixel> CreateBufferedBitmap<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        int? maxBufferHeightLog2 = null,
        bool threadSafe = true)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Same as the overload with a buffer, but with no caller-supplied buffer.
        return BufferedBitmap<TPixel>.Create(source, null, maxBufferHeightLog2, threadSafe);
    }

    internal static IBitmapSource CreateBufferedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        IBitmap? buffer,
        int? maxBufferHeightLog2 = null,
        bool threadSafe = true)
    {
        // The source's runtime pixel format picks the generic TPixel used for the typed
        // BufferedBitmap.
        var dispatch = CreateBufferedBitmapDispatch.Instance;

        // All arguments travel as one tuple so the single shared dispatch instance can stay
        // stateless.
        var args = (factory, source, buffer, maxBufferHeightLog2, threadSafe);
        return PixelFormats.Invoke(dispatch, source.PixelFormat, args);
    }

    internal static IBitmapSource CreateBufferedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        int? maxBufferHeightLog2 = null,
        bool threadSafe = true)
    {
        return CreateBufferedBitmap(factory, source, null, maxBufferHeightLog2, threadSafe);
    }

    /// <summary>
    /// Creates a new <see cref="IPalette" />.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="colors">The colors to use to construct the palette.</param>
    /// <returns>The new <see cref="IPalette" />.</returns>
    public static IPalette CreatePalette(
        this IImagingFactory factory,
        IReadOnlyList<ColorBgra32> colors)
    {
        // Null is checked before Count is read so a null list gives ArgumentNullException.
        Validate.IsNotNull(colors);
        return factory.CreatePalette(colors, 0, colors.Count);
    }

    /// <summary>
    /// Creates a new <see cref="IPalette" />.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="colors">The list of colors to slice to create the palette.</param>
    /// <param name="startIndex">The index into <paramref name="colors"/> to begin creating the palette.</param>
    /// <param name="length">The number of #RGB colors to copy from <paramref name="colors"/>.</param>
    /// <returns>The new <see cref="IPalette" />.</returns>
    public static IPalette CreatePalette(
        this IImagingFactory factory,
        IReadOnlyList<ColorBgra32> colors,
        int startIndex,
        int length)
    {
        Validate.IsNotNull(factory);

        // The adapter, and the span it gives, is only valid until this method returns.
        using var spanAdapter = colors.GetSpanAdapter(startIndex, length);
        return factory.CreatePalette(spanAdapter);
    }

    /// <summary>
    /// Creates a fixed-size <see cref="IPalette" /> from the source image by using a quantization algorithm.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="source">The source bitmap to analyze. The pixel format can be <see cref="PixelFormats.Bgr32"/>
    /// or <see cref="PixelFormats.Bgra32"/> but not <see cref="PixelFormats.Pbgra32"/>.</param>
    /// <param name="algorithm">The quantization algorithm to use.</param>
    /// <param name="colorCount">The number of colors that the palette can contain, including the alpha color if <paramref name="addTransparentColor"/> was <see langword="true"/>. The <paramref name="colorCount"/> must be in the range of 2-256.</param>
    /// <param name="addTransparentColor">If <see langword="true"/>, the created palette reserves a palette slot for transparency.</param>
    public static IPalette CreatePaletteFromBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        ColorQuantizationAlgorithm algorithm,
        int colorCount,
        bool addTransparentColor)
    {
        // Converts to Bgra32 first so both algorithms see one known format. The converter is
        // disposed once the palette is built.
        using var sourceConverted = source.CreateFormatConverter<ColorBgra32>();
        return factory.CreatePaletteFromBitmap(sourceConverted, algorithm, colorCount, addTransparentColor);
    }

    private static IPalette CreatePaletteFromBitmap(
        this IImagingFactory factory,
        IBitmapSource<ColorBgra32> source,
        ColorQuantizationAlgorithm algorithm,
        int colorCount,
        bool addTransparentColor)
    {
        // Colour counts from 2 to 256 are accepted; anything else throws before any analysis.
        ArgumentOutOfRangeException.ThrowIfLessThan(colorCount, 2, nameof(colorCount));
        ArgumentOutOfRangeException.ThrowIfGreaterThan(colorCount, 256, nameof(colorCount));

        switch (algorithm)
        {
            case ColorQuantizationAlgorithm.WicAdaptive:
                return factory.CreatePaletteFromBitmap(source, colorCount, addTransparentColor);

            case ColorQuantizationAlgorithm.Octree:
            {
                // The image is analysed once to find out whether its distinct colours already fit
                // in a lossless palette.
                var analysis = ImageColorsAnalysis.Create(source, null);
                PaletteTable paletteTable;

                // If the image's exact colours fit within colorCount they are used directly, so no
                // quantization error is added.
                if (analysis.HasLosslessPalette && analysis.LosslessPalette.Colors.Count <= colorCount)
                {
                    paletteTable = analysis.LosslessPalette;
                }
                else
                {
                    // A transparent slot is reserved only when it was asked for and the image
                    // actually has non-default alpha. Fully opaque images keep every slot for
                    // colours.
                    bool reserveTransparentColor = addTransparentColor && analysis.AlphaMixture != default;
                    IPaletteBuilder paletteBuilder = new OctreePaletteBuilder();
                    // The uncancellable token means quantization always runs to completion.
                    paletteTable = paletteBuilder.GeneratePalette(
                        source,
                        colorCount,
                        reserveTransparentColor,
                        CancellationTokenUtil.False);
                }

                return CreatePalette(factory, paletteTable.Colors);
            }

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(algorithm, nameof(algorithm));
        }
    }

    /// <summary>
    /// PixelFormat converts implicitly to a component ID, so the factory's general component lookup
    /// can be used.
    /// </summary>
    public static IPixelFormatInfo CreatePixelFormatInfo(
        this IImagingFactory factory,
        in PixelFormat pixelFormat)
    {
        Validate.IsNotNull(factory);

        ImagingComponentID componentId = pixelFormat;
        // The component info is cast to IPixelFormatInfo, and the reference is moved into the
        // result.
        return factory.CreateComponentInfo(componentId).CastOrTransferRef<IPixelFormatInfo>();
    }

    /// <summary>
    /// Converts colors from one <see cref="IColorProfile"/> to another.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> to use to convert the colors.</param>
    /// <param name="sourceColors">The colors to convert.</param>
    /// <param name="sourceColorProfile">The color profile to convert from. If <see langword="null"/>, the colors are copied unchanged.</param>
    /// <param name="destinationColors">The converted colors.</param>
    /// <param name="destinationColorProfile">The color profile to convert to. If <see langword="null"/>, the colors are copied unchanged.</param>
    /// <exception cref="ArgumentException">The lengths of <paramref name="sourceColors" /> and <paramref name="destinationColors"/> did not match.</exception>
    /// <typeparam name="TPixel">The pixel type to use. This defines the pixel format and number of bytes per pixel.</typeparam>
    internal static void ConvertColors<TPixel>(
        this IImagingFactory factory,
        ReadOnlySpan<TPixel> sourceColors,
        IColorProfile? sourceColorProfile,
        Span<TPixel> destinationColors,
        IColorProfile? destinationColorProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The transform maps one pixel to one pixel, so the spans must have the same length.
        if (sourceColors.Length != destinationColors.Length)
        {
            throw new ArgumentException("lengths of spans don't match");
        }

        // A missing profile on either side, or equal profiles, means nothing needs converting, so
        // the pixels are copied as they are.
        if (sourceColorProfile is null || destinationColorProfile is null || sourceColorProfile.Equals(destinationColorProfile))
        {
            sourceColors.CopyTo(destinationColors);
        }
        else
        {
            unsafe
            {
                // Both spans are pinned so raw pointers can back one-row bitmaps during the
                // transform.
                fixed (TPixel* pSourceColors = sourceColors)
                fixed (TPixel* pDestinationColors = destinationColors)
                {
                    // The colors are treated as one row, Length by 1, so the stride is the whole
                    // span. For example, 4 pixels of 16 bytes give a stride of 64.
                    var stride = checked(sourceColors.Length * sizeof(TPixel));
                    using ILockedBitmap<TPixel> pbgra128FSourceBitmap = new SharedBitmap<TPixel>(
                        new RegionPtr<TPixel>(pSourceColors, new(sourceColors.Length, 1), stride),
                        96.0,
                        96.0);

                    // The transformer reads from the pinned source bitmap, so it must be disposed
                    // before the fixed block ends.
                    using var colorTransform = pbgra128FSourceBitmap.CreateColorTransformer(
                        sourceColorProfile,
                        destinationColorProfile);

                    var destinationRegionPtr = new RegionPtr<TPixel>(
                        pDestinationColors,
                        new(destinationColors.Length, 1),
                        checked(destinationColors.Length * sizeof(TPixel)));

                    // CopyPixels runs the transform and writes straight into the pinned
                    // destination memory.
                    colorTransform.CopyPixels(destinationRegionPtr);
                }
            }
        }
    }

    /// <summary>
    /// Converts colors from one <see cref="IColorProfile"/> to another.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> to use to convert the colors.</param>
    /// <param name="sourceColors">The colors to convert.</param>
    /// <param name="sourceColorProfile">The color profile to convert from. If <see langword="null"/>, the colors are copied unchanged.</param>
    /// <param name="destinationColorProfile">The color profile to convert to. If <see langword="null"/>, the colors are copied unchanged.</param>
    /// <returns>The converted colors.</returns>
    /// <typeparam name="TPixel">The pixel type to use. This defines the pixel format and number of bytes per pixel.</typeparam>
    internal static IReadOnlyList<TPixel> ConvertColors<TPixel>(
        this IImagingFactory factory,
        IReadOnlyList<TPixel> sourceColors,
        IColorProfile? sourceColorProfile,
        IColorProfile? destinationColorProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The adapter may wrap the list without copying, so it is disposed only after the
        // conversion has finished reading it.
        using var spanAdapter = SpanAdapter.Create(sourceColors);
        var colorSpan = spanAdapter.Span;
        // A new array is always returned, even when no conversion happens, so the caller's list is
        // never aliased.
        var destinationColors = new TPixel[colorSpan.Length];
        factory.ConvertColors(colorSpan, sourceColorProfile, destinationColors, destinationColorProfile);
        return destinationColors;
    }

    /// <summary>
    /// Converts a color from one <see cref="IColorProfile"/> to another.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> to use to convert the colors.</param>
    /// <param name="sourceColor">The color to convert.</param>
    /// <param name="sourceColorProfile">The color profile to convert from. If <see langword="null"/>, the color is copied unchanged.</param>
    /// <param name="destinationColorProfile">The color profile to convert to. If <see langword="null"/>, the color is copied unchanged.</param>
    /// <returns>The converted colors.</returns>
    /// <typeparam name="TPixel">The pixel type to use. This defines the pixel format and number of bytes per pixel.</typeparam>
    internal static TPixel ConvertColor<TPixel>(
        this IImagingFactory factory,
        in TPixel sourceColor,
        IColorProfile? sourceColorProfile,
        IColorProfile? destinationColorProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The single color is wrapped as one-element spans so the span overload's copy or
        // transform path can be reused.
        TPixel destination = default;
        factory.ConvertColors(
            new ReadOnlySpan<TPixel>(in sourceColor),
            sourceColorProfile,
            new Span<TPixel>(ref destination),
            destinationColorProfile);

        return destination;
    }

    internal static void ConvertColors<TPixel>(
        this IImagingFactory factory,
        ReadOnlySpan<TPixel> sourceColors,
        IColorContext? sourceColorContext,
        Span<TPixel> destinationColors,
        IColorContext? destinationColorContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Checked before the contexts are turned into profiles, so a length mismatch costs nothing
        // to detect.
        if (sourceColors.Length != destinationColors.Length)
        {
            throw new ArgumentException("lengths of spans don't match");
        }

        // Context equality is tested first so equal contexts avoid creating two profiles.
        if (sourceColorContext is null || destinationColorContext is null || sourceColorContext.Equals(destinationColorContext))
        {
            sourceColors.CopyTo(destinationColors);
        }
        else
        {
            // Both profiles are temporary and are disposed after the conversion has finished with
            // them.
            using var sourceColorProfile = ColorProfile.Create(sourceColorContext);
            using var destinationColorProfile = ColorProfile.Create(destinationColorContext);
            factory.ConvertColors(sourceColors, sourceColorProfile, destinationColors, destinationColorProfile);
        }
    }

    internal static IReadOnlyList<TPixel> ConvertColors<TPixel>(
        this IImagingFactory factory,
        IReadOnlyList<TPixel> sourceColors,
        IColorContext? sourceColorContext,
        IColorContext? destinationColorContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Same as the profile overload: a new array, filled while the adapter is still alive.
        using var spanAdapter = SpanAdapter.Create(sourceColors);
        var colorSpan = spanAdapter.Span;
        var destinationColors = new TPixel[colorSpan.Length];
        factory.ConvertColors(colorSpan, sourceColorContext, destinationColors, destinationColorContext);
        return destinationColors;
    }

    internal static TPixel ConvertColor<TPixel>(
        this IImagingFactory factory,
        in TPixel sourceColor,
        IColorContext? sourceColorContext,
        IColorContext? destinationColorContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Wraps the single color as one-element spans for the context-based span overload.
        TPixel destination = default;
        factory.ConvertColors(
            new ReadOnlySpan<TPixel>(in sourceColor),
            sourceColorContext,
            new Span<TPixel>(ref destination),
            destinationColorContext);

        return destination;
    }

    internal static void ConvertColors(
        this IImagingFactory factory,
        ReadOnlySpan<byte> sourceColors,
        IColorProfile? sourceColorProfile,
        in PixelFormat sourcePixelFormat,
        Span<byte> destinationColors,
        IColorProfile? destinationColorProfile,
        in PixelFormat dstPixelFormat)
    {
        // Only byte-aligned formats are accepted because pixel counts are found by dividing byte
        // lengths.
        int sourceBpp = sourcePixelFormat.GetBitsPerPixel();

        if (sourceBpp % 8 != 0)
        {
            throw new UnsupportedPixelFormatException(sourcePixelFormat);
        }

        int dstBpp = dstPixelFormat.GetBitsPerPixel();

        if (dstBpp % 8 != 0)
        {
            throw new UnsupportedPixelFormatException(dstPixelFormat);
        }

        int sourcePixelSize = sourceBpp / 8;
        // Any trailing bytes that do not fill a whole pixel are ignored. For example, 10 bytes of
        // a 3-byte format give a width of 3.
        var width = sourceColors.Length / sourcePixelSize;

        int dstPixelSize = dstBpp / 8;

        // The destination must hold at least as many whole pixels as the source row. Extra space
        // is allowed.
        if (destinationColors.Length / dstPixelSize < width)
        {
            throw new InsufficientBufferException();
        }

        unsafe
        {
            fixed (byte* pSourceColors = sourceColors)
            fixed (byte* pDestinationColors = destinationColors)
            {
                // The source bitmap wraps the pinned memory with a default handle, so it does not
                // own the buffer.
                ILockedBitmap sourceLocked = SharedBitmap.Create(
                    default(RefHandle<object>),
                    pSourceColors,
                    new(width, 1),
                    sourceColors.Length,
                    sourcePixelFormat,
                    96.0,
                    96.0);

                // The nested try blocks release the source bitmap even if the destination bitmap
                // cannot be created.
                try
                {
                    ILockedBitmap destinationLocked = SharedBitmap.Create(
                        default(RefHandle<object>),
                        pDestinationColors,
                        new(width, 1),
                        destinationColors.Length,
                        dstPixelFormat,
                        96.0,
                        96.0);

                    try
                    {
                        // Null profiles fall back to each format's default profile, which is a
                        // borrowed reference and is not disposed here.
                        using var colorTransformer = sourceLocked.CreateColorTransformer(
                            sourceColorProfile ?? sourcePixelFormat.GetDefaultColorProfileNoAddRef(),
                            destinationColorProfile ?? dstPixelFormat.GetDefaultColorProfileNoAddRef(),
                            dstPixelFormat);

                        // The whole transformed row is pulled into the destination before the
                        // bitmaps are disposed.
                        destinationLocked.WriteSource(colorTransformer);
                    }
                    finally
                    {
                        destinationLocked?.Dispose();
                    }
                }
                finally
                {
                    sourceLocked?.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Turns a runtime PixelFormat into a call of the generic CreateBufferedBitmap with the
    /// matching TPixel.
    /// </summary>
    private sealed class CreateBufferedBitmapDispatch
        : IPixelFormatFunc<(IImagingFactory, IBitmapSource, IBitmap?, int?, bool), IBitmapSource>
    {
        public static readonly CreateBufferedBitmapDispatch Instance = new CreateBufferedBitmapDispatch();

        public IBitmapSource Invoke<TPixel>(in (IImagingFactory, IBitmapSource, IBitmap?, int?, bool) context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Both typed references are released on return. The buffered bitmap is expected to
            // hold its own references to the source and buffer.
            using var sourceRef = context.Item2.CastOrCreateRef<IBitmapSource<TPixel>>();
            // A null buffer gives a default reference, whose Ref is null, so BufferedBitmap
            // allocates its own buffer.
            using var bufferRef = context.Item3 is not null
                ? context.Item3.CastOrCreateRef<IBitmap<TPixel>>()
                : default;

            return CreateBufferedBitmap<TPixel>(
                context.Item1,
                sourceRef.Ref,
                bufferRef.Ref,
                context.Item4,
                context.Item5);
        }

        /// <summary>
        /// The explicit interface member forwards to the public generic method, so both entry
        /// points behave the same.
        /// </summary>
        IBitmapSource IPixelFormatFunc<(IImagingFactory, IBitmapSource, IBitmap?, int?, bool), IBitmapSource>.Invoke<TPixel>(
            in (IImagingFactory, IBitmapSource, IBitmap?, int?, bool) context)
        {
            return Invoke<TPixel>(in context);
        }
    }
}
