/*
 * Extension methods on IImagingFactory that build color contexts, linear variants of them and
 * color-transformed bitmaps, plus helpers to load and save bitmaps by file path. The
 * color-transform overloads turn a DxgiColorSpace or a SimpleColorProfile into a device color
 * context provider and forward to overloads that take one. Argument checks are left to those
 * overloads. The path-based load and save helpers open a FileStream, forward to the stream
 * overloads, and dispose the stream when those return. The overloads that take an IColorProfile
 * first get an IColorContext from it and dispose that context after the save.
 */
using PaintDotNet.Diagnostics;

using System.IO;

using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging
{
    public static partial class ImagingFactoryExtensions
    {
        /// <summary>
        /// Only two device color spaces are mapped. GammaSrgb comes from the EXIF sRGB space, and
        /// ScRgb comes from stored profile bytes. Any other value throws an invalid-enum exception.
        /// </summary>
        public static IColorContext CreateColorContext(this IImagingFactory factory, Direct2D1.DeviceColorSpace colorSpace)
        {
            Validate.IsNotNull(factory, nameof(factory));

            return colorSpace switch
            {
                Direct2D1.DeviceColorSpace.GammaSrgb => factory.CreateColorContext(ExifColorSpace.Srgb),
                Direct2D1.DeviceColorSpace.ScRgb => factory.CreateColorContext(Direct2D1.D2D1ColorProfileBytes.ScRgb),
                _ => throw ExceptionUtil.InvalidEnumArgumentException(colorSpace, nameof(colorSpace))
            };
        }

        /// <summary>
        /// Returns null when the profile cannot be linearized. The color context is taken from the
        /// linear profile before both profiles are disposed by their using declarations on return.
        /// </summary>
        public static IColorContext? TryCreateLinearizedColorContext(this IImagingFactory factory, IColorContext baseColorContext)
        {
            using IColorProfile baseColorProfile = ColorProfile.Create(baseColorContext);
            using IColorProfile? linearProfile = baseColorProfile.TryLinearize();
            return linearProfile?.GetColorContext();
        }

        /// <summary>
        /// Falls back to an scRGB context when linearizing fails. Since scRGB is itself linear,
        /// callers still get a linear context either way.
        /// </summary>
        public static IColorContext CreateLinearizedColorContextOrScRgb(this IImagingFactory factory, IColorContext baseColorContext)
        {
            return factory.TryCreateLinearizedColorContext(baseColorContext) ?? factory.CreateColorContext(Direct2D1.DeviceColorSpace.ScRgb);
        }

        /// <summary>
        /// The device color context provider built here is passed on to the helper, which receives
        /// it.
        /// </summary>
        public static IBitmapSource CreateColorTransformedBitmap(
            this IImagingFactory factory,
            IBitmapSource source,
            Dxgi.DxgiColorSpace sourceColorSpace,
            IColorContext dstColorContext,
            in PixelFormat dstFormat)
        {
            // Defer checking arguments to the helper.
            return factory.CreateColorTransformedBitmap(source, Direct2D1.DeviceColorContextProvider.Create(sourceColorSpace), dstColorContext, in dstFormat);
        }

        public static IBitmapSource<TPixelDst> CreateColorTransformedBitmap<TPixelDst>(
            this IImagingFactory factory,
            IBitmapSource source,
            Dxgi.DxgiColorSpace sourceColorSpace,
            IColorContext dstColorContext)
            where TPixelDst : unmanaged, INaturalPixelInfo
        {
            // Defer checking arguments to the helper.
            return factory.CreateColorTransformedBitmap<TPixelDst>(source, Direct2D1.DeviceColorContextProvider.Create(sourceColorSpace), dstColorContext);
        }

        public static IBitmapSource<TPixel> CreateColorTransformedBitmap<TPixel>(
            this IImagingFactory factory,
            IBitmapSource<TPixel> source,
            Dxgi.DxgiColorSpace sourceColorSpace,
            IColorContext dstColorContext)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Defer checking arguments to the helper.
            return factory.CreateColorTransformedBitmap(source, Direct2D1.DeviceColorContextProvider.Create(sourceColorSpace), dstColorContext);
        }

        /// <summary>
        /// Same as the DxgiColorSpace overload, except the provider is built from a
        /// SimpleColorProfile.
        /// </summary>
        public static IBitmapSource CreateColorTransformedBitmap(
            this IImagingFactory factory,
            IBitmapSource source,
            Direct2D1.SimpleColorProfile simpleColorProfile,
            IColorContext dstColorContext,
            in PixelFormat dstFormat)
        {
            // Defer checking arguments to the helper.
            return factory.CreateColorTransformedBitmap(source, Direct2D1.DeviceColorContextProvider.Create(simpleColorProfile), dstColorContext, in dstFormat);
        }

        public static IBitmapSource<TPixelDst> CreateColorTransformedBitmap<TPixelDst>(
            this IImagingFactory factory,
            IBitmapSource source,
            Direct2D1.SimpleColorProfile simpleColorProfile,
            IColorContext dstColorContext)
            where TPixelDst : unmanaged, INaturalPixelInfo
        {
            // Defer checking arguments to the helper.
            return factory.CreateColorTransformedBitmap<TPixelDst>(source, Direct2D1.DeviceColorContextProvider.Create(simpleColorProfile), dstColorContext);
        }

        public static IBitmapSource<TPixel> CreateColorTransformedBitmap<TPixel>(
            this IImagingFactory factory,
            IBitmapSource<TPixel> source,
            Direct2D1.SimpleColorProfile simpleColorProfile,
            IColorContext dstColorContext)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Defer checking arguments to the helper.
            return factory.CreateColorTransformedBitmap(source, Direct2D1.DeviceColorContextProvider.Create(simpleColorProfile), dstColorContext);
        }

        /// <summary>
        /// The file is opened for reading and others may still read it. The stream is disposed as
        /// soon as the stream-based LoadBitmap returns.
        /// </summary>
        internal static IIccBitmap LoadBitmap(this IImagingFactory factory, string filePath, BitmapAllocationOptions allocOptions = BitmapAllocationOptions.Cpu, bool autoConvertedIndexedToBgra32 = true)
        {
            using var fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            return factory.LoadBitmap(fileStream, allocOptions, autoConvertedIndexedToBgra32);
        }

        /// <summary>
        /// The color context exists only for this call and is disposed after the save finishes.
        /// </summary>
        internal static void SaveBitmap(
            this IImagingFactory factory,
            Stream stream,
            ContainerFormat containerFormat,
            IBitmapSource source,
            IColorProfile colorProfile)
        {
            using IColorContext colorContext = colorProfile.GetColorContext();
            factory.SaveBitmap(stream, containerFormat, source, colorContext);
        }

        /// <summary>
        /// FileMode.Create replaces any file already at the path. FileShare.Read still lets other
        /// readers open it while it is being written.
        /// </summary>
        internal static void SaveBitmap(this IImagingFactory factory, string filePath, ContainerFormat containerFormat, IBitmapSource source, IColorContext? colorContext = null)
        {
            using var fileStream = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            factory.SaveBitmap(fileStream, containerFormat, source, colorContext);
        }

        /// <summary>
        /// Converts the profile to a context, saves through the path overload, and then disposes
        /// the context.
        /// </summary>
        internal static void SaveBitmap(this IImagingFactory factory,
            string filePath,
            ContainerFormat containerFormat,
            IBitmapSource source,
            IColorProfile colorProfile)
        {
            using IColorContext colorContext = colorProfile.GetColorContext();
            factory.SaveBitmap(filePath, containerFormat, source, colorContext);
        }
    }
}
