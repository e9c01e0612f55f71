using System;
using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Imaging
{
    partial class ImagingFactoryExtensions
    {
        /// <summary>
        /// The source's colour space is given as a device colour context provider (a DXGI colour
        /// space, a simple profile, ...). It is realized once on a Direct2D bitmap device context,
        /// read back as an imaging colour context, and the transform is then done by the factory.
        /// </summary>
        internal static IBitmapSource CreateColorTransformedBitmap(
            this IImagingFactory factory,
            IBitmapSource source,
            IResourceProviderRef<IDeviceColorContext> sourceColorContextProvider,
            IColorContext dstColorContext,
            in PixelFormat dstFormat)
        {
            Validate.IsNotNull(factory, nameof(factory));
            Validate.IsNotNull(source, nameof(source));
            Validate.IsNotNull(sourceColorContextProvider, nameof(sourceColorContextProvider));
            Validate.IsNotNull(dstColorContext, nameof(dstColorContext));

            using IColorContext sourceColorContext = CreateColorContext(factory, sourceColorContextProvider);
            return factory.CreateColorTransformedBitmap(source, sourceColorContext, dstColorContext, in dstFormat);
        }

        internal static IBitmapSource<TPixelDst> CreateColorTransformedBitmap<TPixelDst>(
            this IImagingFactory factory,
            IBitmapSource source,
            IResourceProviderRef<IDeviceColorContext> sourceColorContextProvider,
            IColorContext dstColorContext)
            where TPixelDst : unmanaged, INaturalPixelInfo
        {
            PixelFormat dstFormat = default(TPixelDst).PixelFormat;
            return ToTypedSource<TPixelDst>(factory.CreateColorTransformedBitmap(
                source,
                sourceColorContextProvider,
                dstColorContext,
                in dstFormat));
        }

        internal static IBitmapSource<TPixel> CreateColorTransformedBitmap<TPixel>(
            this IImagingFactory factory,
            IBitmapSource<TPixel> source,
            IResourceProviderRef<IDeviceColorContext> sourceColorContextProvider,
            IColorContext dstColorContext)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The pixel format is kept; only the colours are transformed.
            return factory.CreateColorTransformedBitmap<TPixel>((IBitmapSource)source, sourceColorContextProvider, dstColorContext);
        }

        private static IColorContext CreateColorContext(IImagingFactory factory, IResourceProviderRef<IDeviceColorContext> provider)
        {
            // The device context draws into a 1x1 WIC bitmap; only its colour context factory is used.
            using IBitmap bitmap = WIC.ImagingFactory.CreateBitmap(1, 1, PixelFormats.Pbgra32);
            using var d2dFactory = D2D1.CreateFactory7(FactoryType.SingleThreaded, new FactoryOptions(DebugLevel.None));
            using var deviceContext = d2dFactory.CreateBitmapDeviceContext(bitmap);
            using IObjectRef resource = provider.CreateResource(new DeviceColorContextFactoryServices(deviceContext));
            using IDeviceColorContext deviceColorContext = resource.CreateRef<IDeviceColorContext>();
            return factory.CreateColorContext(deviceColorContext);
        }

        /// <summary>
        /// Serves only the colour context factory, which is all a device colour context provider asks for.
        /// </summary>
        private sealed class DeviceColorContextFactoryServices : IServiceProvider
        {
            private readonly IDeviceColorContextFactory factory;

            public DeviceColorContextFactoryServices(IDeviceColorContextFactory factory)
            {
                this.factory = factory;
            }

            public object? GetService(Type serviceType)
            {
                return (serviceType == typeof(IDeviceColorContextFactory)) ? this.factory : null;
            }
        }

        /// <summary>
        /// Decodes the first frame of the stream into a new bitmap that carries the frame's colour
        /// context (if any). Indexed formats are converted to BGRA32 unless asked otherwise. The
        /// stream may be closed once this returns.
        /// </summary>
        internal static IIccBitmap LoadBitmap(
            this IImagingFactory factory,
            Stream stream,
            BitmapAllocationOptions allocOptions = BitmapAllocationOptions.Cpu,
            bool autoConvertedIndexedToBgra32 = true)
        {
            Validate.IsNotNull(factory, nameof(factory));
            Validate.IsNotNull(stream, nameof(stream));

            using IBitmapDecoder decoder = factory.CreateDecoder(stream, BitmapDecodeOptions.MetadataCacheOnLoad);
            // The decoder keeps its frames, so the frame is not released here.
            IBitmapFrameDecode frame = decoder.Frames[0];

            IBitmapSource source = frame;
            IBitmapSource? converted = null;
            try
            {
                if (autoConvertedIndexedToBgra32
                    && frame.PixelFormat.GetInfoNoAddRef().NumericRepresentation == PixelFormatNumericRepresentation.Indexed)
                {
                    converted = factory.CreateFormatConvertedBitmap(frame, PixelFormats.Bgra32);
                    source = converted;
                }

                // Without an embedded colour context the bitmap carries none.
                IColorContext? colorContext = (frame.ColorContexts.Count > 0) ? frame.ColorContexts[0] : null;
                return IccBitmap.Copy(source, colorContext!, allocOptions);
            }
            finally
            {
                converted?.Dispose();
            }
        }

        /// <summary>
        /// Encodes the source as one frame into the stream, embedding the colour context when one is
        /// given.
        /// </summary>
        internal static void SaveBitmap(
            this IImagingFactory factory,
            Stream stream,
            ContainerFormat containerFormat,
            IBitmapSource source,
            IColorContext? colorContext = null)
        {
            Validate.IsNotNull(factory, nameof(factory));
            Validate.IsNotNull(stream, nameof(stream));
            Validate.IsNotNull(source, nameof(source));

            using IBitmapEncoder encoder = factory.CreateEncoder(stream, containerFormat, null);
            using IBitmapFrameEncode frame = encoder.CreateNewFrame();
            frame.SetSize(source.Size);
            if (colorContext is not null)
            {
                frame.SetColorContexts(new[] { colorContext });
            }

            frame.WriteSource(source);
            frame.Commit();
            encoder.Commit();
        }
    }
}
