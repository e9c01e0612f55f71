/*
 * Lets an output chain of MagicScaler pixel sources read from a buffered copy of its source
 * instead of the source itself. For each request OutputBuffer first has SourceBuffer fetch that
 * same rectangle from the real source into a zero-filled bitmap. It then runs the output chain,
 * whose reads are served from that bitmap, and finally disposes the bitmap. The buffer and its
 * rectangle live in a per-thread slot, so threads working at the same time each have their own
 * copy. A Builder ties the pieces together: the caller gives the chain the builder's SourceBuffer
 * as its input and passes the chain to Build.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PhotoSauce.MagicScaler;
using System;
using System.Drawing;

namespace PaintDotNet.Imaging
{
    internal static class SandwichBufferedPixelSource
    {
        public static SandwichBufferedPixelSource.Builder CreateBuilder(IPixelSource source)
        {
            return SandwichBufferedPixelSource.Builder.Create(source);
        }

        /// <summary>
        /// Every copy of the builder shares one SourceBuffer, and that SourceBuffer is the object
        /// the built OutputBuffer fills before each output read.
        /// </summary>
        public readonly struct Builder
        {
            private readonly IPixelSource source;
            private readonly SourceBuffer sourceBuffer;

            public static Builder Create(IPixelSource source)
            {
                return new Builder(source);
            }

            private Builder(IPixelSource source)
            {
                this.source = source;
                this.sourceBuffer = new SourceBuffer(source);
            }

            public IPixelSource SourceBuffer => this.sourceBuffer;

            public IPixelSource Build(IPixelSource output)
            {
                return new OutputBuffer(this.source, this.sourceBuffer, output);
            }
        }

        private sealed class SourceBuffer
            : IPixelSource
        {
            private readonly IPixelSource source;

            /// <summary>
            /// The slot is set by BeginCopyPixels, read by CopyPixels and cleared by EndCopyPixels,
            /// each on the calling thread.
            /// </summary>
            private readonly PdnThreadLocal<SourceBufferInfo> perThreadSourceBufferInfo;

            private readonly record struct SourceBufferInfo(
                ILockedBitmap Bitmap,
                RectInt32 SourceRect
            );

            public SourceBuffer(IPixelSource source)
            {
                this.source = source;
                this.perThreadSourceBufferInfo = new PdnThreadLocal<SourceBufferInfo>($"{nameof(SourceBuffer)}.{nameof(this.perThreadSourceBufferInfo)}");
            }

            public Guid Format => this.source.Format;

            public int Width => this.source.Width;

            public int Height => this.source.Height;

            /// <summary>
            /// The bitmap matches the rectangle's size and the source's pixel format, and the
            /// pixel-format GUID converts implicitly to that format; the checked cast throws if the
            /// buffer exceeds int.MaxValue bytes.
            /// </summary>
            public unsafe void BeginCopyPixels(RectInt32 sourceRect)
            {
                var sourceRectSize = sourceRect.Size;

                Guid pixelIdFormat = this.source.Format;
                PixelFormat pixelFormat = pixelIdFormat;
                ILockedBitmap bitmap = BitmapAllocator.Allocate(sourceRectSize, pixelFormat, BitmapAllocationOptions.FillWithZeroes);

                var regionPtr = bitmap.AsRegionPtr();
                Span<byte> buffer = new Span<byte>(regionPtr.Ptr, checked((int)regionPtr.BufferSize));
                this.source.CopyPixels((Rectangle)sourceRect, regionPtr.Stride, buffer);

                this.perThreadSourceBufferInfo.Value = new SourceBufferInfo(bitmap, sourceRect);
            }

            /// <summary>
            /// Requested coordinates are shifted into the buffer's own space: with the buffered
            /// rectangle at (100,50) and a request at (110,60,8,8), the bitmap area read is
            /// (10,10,8,8). Reads must therefore lie inside the buffered rectangle, and a
            /// BeginCopyPixels call must come first on the same thread.
            /// </summary>
            public unsafe void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer)
            {
                var sourceBufferInfo = this.perThreadSourceBufferInfo.Value;
                fixed (byte* p = &buffer.GetPinnableReference())
                {
                    sourceBufferInfo.Bitmap.CopyPixels(
                        p,
                        cbStride,
                        checked((uint)buffer.Length),
                        new RectInt32(
                            sourceArea.X - sourceBufferInfo.SourceRect.X,
                            sourceArea.Y - sourceBufferInfo.SourceRect.Y,
                            sourceArea.Width,
                            sourceArea.Height));
                }
            }

            /// <summary>
            /// The slot is cleared before disposing so later reads on this thread do not reach a
            /// freed bitmap.
            /// </summary>
            public void EndCopyPixels()
            {
                var sourceBufferInfo = this.perThreadSourceBufferInfo.Value;
                this.perThreadSourceBufferInfo.Value = default;
                sourceBufferInfo.Bitmap.Dispose();
            }
        }

        /// <summary>
        /// Dimensions and format come from the output chain, and the stored references are not
        /// disposed by this class.
        /// </summary>
        private sealed class OutputBuffer
            : IPixelSource
        {
            private IPixelSource? source;
            private SourceBuffer? sourceBuffer;
            private IPixelSource? output;

            public OutputBuffer(IPixelSource source, SourceBuffer sourceBuffer, IPixelSource output)
            {
                this.source = source;
                this.sourceBuffer = sourceBuffer;
                this.output = output;
            }

            public Guid Format => this.output!.Format;

            public int Width => this.output!.Width;

            public int Height => this.output!.Height;

            public void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer)
            {
                // The area requested from the output is the same area buffered from the source, so
                // the output chain must read within the coordinates it was asked for.
                var rect = (RectInt32)sourceArea;
                this.sourceBuffer!.BeginCopyPixels(rect);
                // The finally block makes sure the bitmap is disposed and the thread's slot
                // cleared even when the output chain throws.
                try
                {
                    this.output!.CopyPixels(sourceArea, cbStride, buffer);
                }
                finally
                {
                    this.sourceBuffer.EndCopyPixels();
                }
            }
        }
    }
}
