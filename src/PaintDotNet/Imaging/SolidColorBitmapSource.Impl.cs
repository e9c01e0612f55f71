/*
 * Represents a bitmap whose every pixel is one color, where clipping yields another solid-color
 * source of the clipped size. Each clip is a TransformImpl that holds a reference to the source it
 * was cut from and releases it on disposal. That chain of sources is reachable through Source. The
 * explicit CopyPixels implementations send non-generic interface calls to the inherited
 * CopyPixels.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal partial class SolidColorBitmapSource
    {
        private sealed partial class Impl<TPixel>
            : SolidColorBitmapSource<TPixel>
            where TPixel : unmanaged, INaturalPixelInfo
        {
            public Impl(SizeInt32 size, TPixel color)
                : base(size, color)
            {
            }

            /// <summary>
            /// Because every pixel has the same color, a clip depends only on the rectangle's size,
            /// not its offset. For example, clipping a 100x100 source to (10, 20, 30, 40) gives a
            /// 30x40 source of the same color.
            /// </summary>
            protected override IBitmapSource<TPixel> OnCreateClipper(RectInt32 rect)
            {
                return new TransformImpl<TPixel>(rect.Size, this.Color, this);
            }
        }

        private partial class TransformImpl<TPixel>
            : SolidColorBitmapSource<TPixel>,
              IBitmapSourceTransform
            where TPixel : unmanaged, INaturalPixelInfo
        {
            public TransformImpl(SizeInt32 size, TPixel color, IBitmapSource source)
                : base(size, color)
            {
                // Takes its own reference to the parent so the parent can be disposed
                // independently, and this instance releases its reference in Dispose.
                this.source = source.CreateRef();
            }

            protected override void Dispose(bool disposing)
            {
                // Frees the parent reference taken in the constructor, and clears the field,
                // before the base class disposes.
                DisposableUtil.Free<IBitmapSource>(ref this.source, disposing);
                base.Dispose(disposing);
            }

            public IBitmapSource Source => source;

            protected override IBitmapSource<TPixel> OnCreateClipper(RectInt32 rect)
            {
                return new TransformImpl<TPixel>(rect.Size, this.Color, this);
            }

            /// <summary>
            /// Sends the interface call to the inherited CopyPixels so the solid color fills the
            /// buffer.
            /// </summary>
            unsafe void IBitmapSource.CopyPixels(
                void* pBuffer, 
                int bufferStride, 
                uint bufferSize, 
                in RectInt32? srcRect)
            {
                this.CopyPixels(
                    pBuffer,
                    bufferStride,
                    bufferSize,
                    in srcRect);
            }
        }

        private sealed class TransformMetadataOnlyImpl<TPixel>
            : TransformImpl<TPixel>,
            IBitmapSourceMetadataOnlyTransform
            where TPixel : unmanaged, INaturalPixelInfo
        {
            public TransformMetadataOnlyImpl(SizeInt32 size, TPixel color, IBitmapSource source)
                : base(size, color, source)
            {
            }

            protected override IBitmapSource<TPixel> OnCreateClipper(RectInt32 rect)
            {
                // Clips of this metadata-only transform are plain TransformImpl instances, not
                // metadata-only ones.
                return new TransformImpl<TPixel>(rect.Size, this.Color, this);
            }

            unsafe void IBitmapSource.CopyPixels(
                void* pBuffer,
                int bufferStride,
                uint bufferSize,
                in RectInt32? srcRect)
            {
                this.CopyPixels(
                    pBuffer,
                    bufferStride,
                    bufferSize,
                    in srcRect);
            }
        }
    }
}
