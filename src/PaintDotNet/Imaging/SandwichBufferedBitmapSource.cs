/*
 * Builds a two-layer wrapper around a bitmap source. A SourceBuffer sits in front of the source as
 * the input for an output chain, and an OutputBuffer wraps that chain while keeping references to
 * the source, the buffer and the output. The caller creates a Builder from the source, uses its
 * SourceBuffer property as the input when composing the output chain, and then calls Build with
 * that chain. The buffer keeps a bitmap and its source rectangle separately for each thread, and
 * EndCopyPixels takes the calling thread's bitmap and disposes it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    internal static partial class SandwichBufferedBitmapSource
    {
        public static SandwichBufferedBitmapSource.Builder<TPixelSource> CreateBuilder<TPixelSource>(IBitmapSource<TPixelSource> source)
            where TPixelSource : unmanaged, INaturalPixelInfo
        {
            return SandwichBufferedBitmapSource.Builder<TPixelSource>.Create(source);
        }

        /// <summary>
        /// The builder stores the source without taking a new reference, and every copy of this
        /// struct shares the same SourceBuffer instance.
        /// </summary>
        public readonly struct Builder<TPixelSource>
            where TPixelSource : unmanaged, INaturalPixelInfo
        {
            private readonly IBitmapSource<TPixelSource> source;
            private readonly SourceBuffer<TPixelSource> sourceBuffer;

            public static Builder<TPixelSource> Create(IBitmapSource<TPixelSource> source)
            {
                return new Builder<TPixelSource>(source);
            }

            private Builder(IBitmapSource<TPixelSource> sourceNoAddRef)
            {
                this.source = sourceNoAddRef;
                this.sourceBuffer = new SourceBuffer<TPixelSource>(sourceNoAddRef);
            }

            /// <summary>
            /// Pass this to the output chain as its input instead of the original source.
            /// </summary>
            public IBitmapSource<TPixelSource> SourceBuffer => this.sourceBuffer;

            public IBitmapSource Build(IBitmapSource output)
            {
                return new OutputBuffer<TPixelSource>(this.source, this.sourceBuffer, output);
            }

            /// <summary>
            /// The returned object takes its own references to the source and the output, but keeps
            /// the builder's SourceBuffer as given, so disposing it frees the buffer.
            /// </summary>
            public IBitmapSource<TPixelOutput> Build<TPixelOutput>(IBitmapSource<TPixelOutput> output)
                where TPixelOutput : unmanaged, INaturalPixelInfo
            {
                return new OutputBuffer<TPixelSource, TPixelOutput>(this.source, this.sourceBuffer, output);
            }
        }

        private sealed class SourceBuffer<TPixelSource>
            : BitmapSourceBase<TPixelSource>,
              IBitmapSourceMetadataOnlyTransform<TPixelSource>,
              IBitmapSourceTransform<TPixelSource>
            where TPixelSource : unmanaged, INaturalPixelInfo
        {
            private IBitmapSource<TPixelSource>? source;

            /// <summary>
            /// Each thread sees its own buffered bitmap and rectangle, so renders on different
            /// threads do not overwrite each other's buffers.
            /// </summary>
            private PdnThreadLocal<BufferInfo>? perThreadBufferInfo;
            /// <summary>
            /// The name is built per closed generic type; for ColorAlpha8 it is
            /// "SourceBuffer&lt;ColorAlpha8&gt;.perThreadBufferInfo".
            /// </summary>
            private static readonly string threadLocalPerThreadBufferInfoName = $"{nameof(SourceBuffer<>)}<{typeof(TPixelSource).Name}>.{nameof(SourceBuffer<>.perThreadBufferInfo)}";

            /// <summary>
            /// The bitmap holds a copy of the source pixels, and SourceRect gives the area it
            /// covers in source coordinates.
            /// </summary>
            private readonly record struct BufferInfo(
                ILockedBitmap<TPixelSource> Bitmap,
                RectInt32 SourceRect
            );

            public SourceBuffer(IBitmapSource<TPixelSource> sourceNoAddRef)
                : base(sourceNoAddRef.Size)
            {
                this.source = sourceNoAddRef;
                this.perThreadBufferInfo = new PdnThreadLocal<BufferInfo>(threadLocalPerThreadBufferInfoName);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only the thread-local is freed here, because the constructor stored the source
            /// without taking a reference to it.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.perThreadBufferInfo, disposing);
                base.Dispose(disposing);
            }

            public IBitmapSource<TPixelSource> Source => this.source!;

            /// <summary>
            /// The slot is cleared before the dispose so the thread no longer points at a freed
            /// bitmap; on a thread with no stored entry the default value has a null bitmap and the
            /// Dispose call fails.
            /// </summary>
            public void EndCopyPixels()
            {
                var bufferInfo = this.perThreadBufferInfo!.Value;
                this.perThreadBufferInfo.Value = default;
                bufferInfo.Bitmap.Dispose();
            }
        }

        private sealed class OutputBuffer<TPixelSource, TPixelOutput>
            : BitmapSourceBase<TPixelOutput>,
              IBitmapSourceTransform<TPixelOutput>
            where TPixelSource : unmanaged, INaturalPixelInfo
            where TPixelOutput : unmanaged, INaturalPixelInfo
        {
            private IBitmapSource<TPixelSource>? source;
            private SourceBuffer<TPixelSource>? sourceBuffer;
            private IBitmapSource<TPixelOutput>? output;

            public OutputBuffer(IBitmapSource<TPixelSource> source, SourceBuffer<TPixelSource> sourceBufferNoAddRef, IBitmapSource<TPixelOutput> output)
                : base(output.Size)
            {
                // The source and output get new references here, while the buffer is adopted as
                // passed, and Dispose releases all three.
                this.source = source.CreateRefT<TPixelSource>();
                this.sourceBuffer = sourceBufferNoAddRef;
                this.output = output.CreateRefT<TPixelOutput>();
                GC.SuppressFinalize(this);
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.source, disposing);
                DisposableUtil.Free(ref this.sourceBuffer, disposing);
                DisposableUtil.Free(ref this.output, disposing);
                base.Dispose(disposing);
            }

            /// <summary>
            /// This exposes the output chain rather than the original source.
            /// </summary>
            public IBitmapSource<TPixelOutput> Source => this.output!;
        }
    }
}
