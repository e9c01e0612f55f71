using System;
using System.Buffers;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

// The fields and constructor of the factory's solid-colour transform: a solid-colour source whose one
// colour is converted from the source's colour profile to the destination's (in the destination pixel
// type) once, when it is first asked for.
internal partial class PdnImagingFactory
{
    private sealed partial class SolidColorTransformedBitmap<TDstPixel>
    {
        private IImagingFactory imagingFactory;
        private IBitmapSource source;
        private IColorProfile? sourceColorProfile;
        private IColorProfile dstColorProfile;
        private IColorContext? dstColorContext;
        private SourceColorBytes sourceColor;
        private readonly Lazy<TDstPixel> lazyDstColor;

        /// <summary>
        /// The source must be a solid-colour source. A missing destination profile means the
        /// source's own (the colour is then only converted to the destination pixel type); with
        /// neither, the default profile of the destination pixel format.
        /// </summary>
        public SolidColorTransformedBitmap(
            IImagingFactory imagingFactory,
            IBitmapSource source,
            IColorProfile? sourceColorProfile,
            IColorProfile? dstColorProfile)
            : base(source.Size, source.Resolution)
        {
            Validate.IsNotNull(imagingFactory);
            if (source is not ISolidColorBitmapSource solidColorSource)
            {
                throw new ArgumentException("the source must be a solid color bitmap source", nameof(source));
            }

            this.imagingFactory = imagingFactory.CreateRef();
            this.source = source.CreateRef();
            this.sourceColorProfile = sourceColorProfile?.CreateRef();
            this.dstColorProfile = (dstColorProfile ?? sourceColorProfile)?.CreateRef()
                ?? default(TDstPixel).PixelFormat.CreateDefaultColorProfile();
            this.sourceColor = new SourceColorBytes(solidColorSource, source.PixelFormat);
            this.lazyDstColor = new Lazy<TDstPixel>(GetDstColor);
        }

        private TDstPixel GetDstColor()
        {
            TDstPixel dstColor = default;
            this.imagingFactory.ConvertColors(
                this.sourceColor.Bytes,
                this.sourceColorProfile,
                this.sourceColor.PixelFormat,
                MemoryMarshal.AsBytes(new Span<TDstPixel>(ref dstColor)),
                this.dstColorProfile,
                dstColor.PixelFormat);

            return dstColor;
        }

        /// <summary>
        /// The bytes of the source's one colour, in a rented array that disposing returns.
        /// </summary>
        private struct SourceColorBytes
        {
            private byte[]? bytes;
            private readonly int length;

            public SourceColorBytes(ISolidColorBitmapSource source, in PixelFormat pixelFormat)
            {
                this.PixelFormat = pixelFormat;
                this.length = (pixelFormat.GetBitsPerPixel() + 7) / 8;
                this.bytes = ArrayPool<byte>.Shared.Rent(this.length);
                source.GetColor(this.bytes.AsSpan(0, this.length));
            }

            public PixelFormat PixelFormat { get; }

            public readonly ReadOnlySpan<byte> Bytes => this.bytes.AsSpan(0, this.length);

            public void Dispose(bool disposing)
            {
                if (disposing && this.bytes != null)
                {
                    ArrayPool<byte>.Shared.Return(this.bytes);
                }

                this.bytes = null;
            }
        }
    }
}
