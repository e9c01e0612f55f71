/*
 * Adapts a renderer into a MagicScaler pixel source and single-frame image container, so the
 * library pulls pixels by rendering requested rectangles straight into its own buffers. An
 * optional color profile is held as a separate reference, released on disposal, and offered as ICC
 * profile metadata only when present.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using PaintDotNet.Imaging;
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Rendering
{
    // IMetadataSource is used to provide PhotoSauce with IIccProfileSource (color profile)
    internal sealed class RendererAsPixelSource<TPixel>
        : IPixelSource,
        IImageContainer,
        IImageFrame,
        IMetadataSource,
        IIccProfileSource
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private readonly IRenderer<TPixel> source;
        private readonly IColorProfile? colorProfile;

        public RendererAsPixelSource(IRenderer<TPixel> source, IColorProfile? colorProfile)
        {
            this.source = source;
            this.colorProfile = colorProfile?.CreateRef();
        }

        /// <summary>
        /// Releases the color profile reference. The source renderer is not disposed because this object does not own it.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.colorProfile?.Dispose();
        }

        public Guid Format => default(TPixel).PixelFormat;
        public int Width => source.Width;
        public int Height => source.Height;

        public unsafe void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer)
        {
            fixed (byte* pBuffer = &buffer.GetPinnableReference())
            {
                // The caller's buffer is wrapped as a region of the requested size with the
                // caller's byte stride, and the rectangle's location becomes the render offset;
                // e.g. area (8,16) 32x4 renders source pixels starting at (8,16) into the buffer's
                // first four rows.
                var regionPtr = new RegionPtr<TPixel>((TPixel*)pBuffer, (SizeInt32)sourceArea.Size, cbStride);
                source.Render(regionPtr, (Point2Int32)sourceArea.Location);
            }
        }

        string IImageContainer.MimeType => null!;
        /// <summary>
        /// Reports a single frame, which GetFrame(0) returns as this object.
        /// </summary>
        int IImageContainer.FrameCount => 1;
        IImageFrame IImageContainer.GetFrame(int index) => index == 0 ? this : throw new IndexOutOfRangeException();

        IPixelSource IImageFrame.PixelSource => this;

        bool IMetadataSource.TryGetMetadata<T>([NotNullWhen(true)] out T metadata)
        {
            // Only a request for IIccProfileSource gets an answer, and only when a profile exists,
            // so without a profile the library sees no color metadata.
            if (typeof(T) == typeof(IIccProfileSource) && this.colorProfile != null)
            {
                metadata = (T)(object)this;
                return true;
            }

            metadata = default!;
            return false;
        }

        /// <summary>
        /// Reports zero when there is no profile, matching CopyProfile, which then copies nothing.
        /// </summary>
        int IIccProfileSource.ProfileLength => this.colorProfile is { } nonNullColorProfile ? nonNullColorProfile.ProfileBytes.Length : 0;

        void IIccProfileSource.CopyProfile(Span<byte> dest)
        {
            if (this.colorProfile is { } nonNullColorProfile)
            {
                nonNullColorProfile.ProfileBytes.Span.CopyTo(dest);
            }
        }
    }
}
