using System;
using System.Runtime.InteropServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal partial class SolidColorBitmapSource
    {
        /// <summary>
        /// A solid-colour source standing for <paramref name="transformSource"/> (a transform of
        /// it whose every pixel came out the same), marked as changing only metadata when
        /// <paramref name="metadataOnlyTransform"/> is true; without a transform source, a plain
        /// solid-colour source.
        /// </summary>
        public static IBitmapSource<TPixel> Create<TPixel>(
            SizeInt32 size,
            TPixel color,
            IBitmapSource? transformSource,
            bool metadataOnlyTransform)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            if (transformSource is null)
            {
                return new Impl<TPixel>(size, color);
            }
            else if (metadataOnlyTransform)
            {
                return new TransformMetadataOnlyImpl<TPixel>(size, color, transformSource);
            }
            else
            {
                return new TransformImpl<TPixel>(size, color, transformSource);
            }
        }

        /// <summary>
        /// The runtime-format form with a transform source: a resize or a crop of a solid-colour
        /// source changes its pixels' geometry, so it is not a metadata-only transform.
        /// </summary>
        public static IBitmapSource Create(
            SizeInt32 size,
            in PixelFormat format,
            ReadOnlySpan<byte> color,
            IBitmapSource transformSource)
        {
            return Create(size, in format, color, transformSource, false);
        }

        private sealed partial class Impl<TPixel>
        {
            /// <summary>
            /// The colour is the first pixel's worth of bytes, read as a <typeparamref name="TPixel"/>.
            /// </summary>
            public static IBitmapSource Create(
                SizeInt32 size,
                ReadOnlySpan<byte> color,
                IBitmapSource? transformSource,
                bool metadataOnlyTransform)
            {
                TPixel pixel = MemoryMarshal.Read<TPixel>(color);
                return SolidColorBitmapSource.Create<TPixel>(size, pixel, transformSource, metadataOnlyTransform);
            }
        }
    }
}
