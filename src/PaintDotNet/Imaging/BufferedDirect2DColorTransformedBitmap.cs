/*
 * Builds a color-transforming bitmap whose output pixel type is picked at runtime from a
 * PixelFormat value. Create packs its arguments into one tuple and gives it, with a stateless
 * dispatcher, to PixelFormats.Invoke. Invoke calls back into the dispatcher with the pixel type
 * that matches dstFormat. The dispatcher then builds the generic
 * BufferedDirect2DColorTransformedBitmap for that type. Ownership of both color context references
 * passes to the new bitmap.
 */
using System.Buffers;
using System.Numerics;

using TerraFX.Interop.Windows;

using CM2 = PaintDotNet.Direct2D1.ColorManagement2;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// This class transforms a bitmap that has a source <see cref="IColorSpaceHandle"/> to a bitmap with a destination <see cref="IColorSpaceHandle"/>.
    /// </summary>
    /// <remarks>
    /// The created bitmap owns both <paramref name="sourceColorContext"/> and <paramref name="dstColorContext"/>, and will dispose of them when it is disposed.
    /// </remarks>
    internal static class BufferedDirect2DColorTransformedBitmap
    {
        /// <summary>
        /// Precision defaults to Float32. dstFormat is used only to choose the generic pixel type
        /// and is not stored in the tuple.
        /// </summary>
        public static IBitmapSource Create(
            IBitmapSource source,
            ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> sourceColorContext,
            ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> dstColorContext,
            in PixelFormat dstFormat,
            Direct2D1.BufferPrecision precision = Direct2D1.BufferPrecision.Float32)
        {
            var dispatch = FactoryDispatch.Instance;
            // The tuple field names match those in the dispatcher's signature, so its members can
            // be read by name there.
            var context = (source, sourceColorContext, dstColorContext, precision);
            return PixelFormats.Invoke(dispatch, in dstFormat, in context);
        }

        /// <summary>
        /// Has no state, so one shared instance serves every call. The private constructor keeps
        /// Instance as the only one.
        /// </summary>
        private sealed class FactoryDispatch
            : IPixelFormatFunc<(IBitmapSource source, ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> sourceColorContext, ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> dstColorContext, Direct2D1.BufferPrecision bufferPrecision), IBitmapSource>
        {
            private FactoryDispatch() { }

            public static readonly FactoryDispatch Instance = new FactoryDispatch();

            public IBitmapSource Invoke<TPixelDestination>(
                in (IBitmapSource source, ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> sourceColorContext, ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> dstColorContext, Direct2D1.BufferPrecision bufferPrecision) context)
                where TPixelDestination : unmanaged, INaturalPixelInfo
            {
                return new BufferedDirect2DColorTransformedBitmap<TPixelDestination>(
                    context.source,
                    context.sourceColorContext,
                    context.dstColorContext,
                    context.bufferPrecision);
            }

            /// <summary>
            /// Explicit interface implementation that forwards to the public Invoke. Calls made
            /// through the interface and direct calls therefore build the bitmap the same way.
            /// </summary>
            IBitmapSource IPixelFormatFunc<(IBitmapSource source, ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> sourceColorContext, ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> dstColorContext, Direct2D1.BufferPrecision bufferPrecision), IBitmapSource>.Invoke<TPixel>(
                in (IBitmapSource source, ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> sourceColorContext, ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> dstColorContext, Direct2D1.BufferPrecision bufferPrecision) context)
            {
                return this.Invoke<TPixel>(in context);
            }
        }
    }
}
