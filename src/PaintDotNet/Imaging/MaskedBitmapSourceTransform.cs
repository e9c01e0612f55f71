/*
 * Presents a masked bitmap source with different content and mask pixel types. Each thread gets
 * its own pair of indirect bitmap sources, created by the supplied transformer factories with
 * bufferSize. The wrapper holds its own reference to the source, and Size and HasContentMask are
 * read straight from it. Dispose releases the source and every per-thread indirect source, runs
 * the optional callback, then frees the thread-local containers.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging
{
    internal sealed class MaskedBitmapSourceTransform<TSourceContent, TSourceMask, TDstContent, TDstMask>
        : RefTrackedObject,
          IMaskedBitmapSource<TDstContent, TDstMask>
        where TSourceContent: unmanaged, INaturalPixelInfo
        where TSourceMask: unmanaged, INaturalPixelInfo
        where TDstContent: unmanaged, INaturalPixelInfo
        where TDstMask: unmanaged, INaturalPixelInfo
    {
        private IMaskedBitmapSource<TSourceContent, TSourceMask>? source;
        /// <summary>
        /// This buffer size is passed to every per-thread IndirectBitmapSource.
        /// </summary>
        private readonly SizeInt32 bufferSize;

        private PdnThreadLocal<IIndirectBitmapSource<TSourceContent, TDstContent>>? perThreadIndirectContent;
        private PdnThreadLocal<IIndirectBitmapSource<TSourceMask, TDstMask>>? perThreadIndirectMask;

        /// <summary>
        /// The prefix includes the four closed type names, so each generic instantiation labels its
        /// thread-local slots distinctly. For example, with ColorRgba128Float content it begins
        /// "MaskedBitmapSourceTransform&lt;ColorRgba128Float, ".
        /// </summary>
        private static readonly string threadLocalNamePrefix = $"{nameof(MaskedBitmapSourceTransform<TSourceContent, TSourceMask, TDstContent, TDstMask>)}" +
            $"<{typeof(TSourceContent).Name}, {typeof(TSourceMask).Name}, {typeof(TDstContent).Name}, {typeof(TDstMask).Name}>";
        private static readonly string threadLocalPerThreadIndirectContentName = $"{threadLocalNamePrefix}.{nameof(perThreadIndirectContent)}";
        private static readonly string threadLocalPerThreadIndirectMaskName = $"{threadLocalNamePrefix}.{nameof(perThreadIndirectMask)}";

        /// <summary>
        /// An optional callback that runs once on the disposing path; it is cleared afterwards.
        /// </summary>
        private Action? onDisposeAction;

        public MaskedBitmapSourceTransform(
            IMaskedBitmapSource<TSourceContent, TSourceMask> source,
            SizeInt32 bufferSize,
            Func<IBitmapSource<TSourceContent>, IBitmapSource<TDstContent>> createContentTransformerFunc,
            Func<IBitmapSource<TSourceMask>, IBitmapSource<TDstMask>> createMaskTransformerFunc,
            Action? onDisposeAction)
        {
            this.source = source.CreateRefT<IMaskedBitmapSource<TSourceContent, TSourceMask>>();
            this.bufferSize = bufferSize;
            this.onDisposeAction = onDisposeAction;

            // The factory runs once per thread on first use. Each thread therefore gets its own
            // indirect source, built by capturing this object and the content transformer factory.
            this.perThreadIndirectContent = new(threadLocalPerThreadIndirectContentName, () =>
            {
                return new IndirectBitmapSource<TSourceContent, TDstContent>(this.bufferSize, createContentTransformerFunc);
            }, true);

            this.perThreadIndirectMask = new(threadLocalPerThreadIndirectMaskName, () =>
            {
                return new IndirectBitmapSource<TSourceMask, TDstMask>(this.bufferSize, createMaskTransformerFunc);
            }, true);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);

            if (disposing)
            {
                if (this.perThreadIndirectContent is not null)
                {
                    // Values covers the sources created on all threads, and null entries are
                    // skipped.
                    foreach (var perThreadIndirectContent in this.perThreadIndirectContent.Values)
                    {
                        perThreadIndirectContent?.Dispose();
                    }
                }

                if (this.perThreadIndirectMask is not null)
                {
                    foreach (var perThreadIndirectMask in this.perThreadIndirectMask.Values)
                    {
                        perThreadIndirectMask?.Dispose();
                    }
                }
                
                // The callback runs after the source is released and all per-thread sources are
                // disposed.
                this.onDisposeAction?.Invoke();
            }

            // The containers are freed only after the values they hold have been disposed.
            DisposableUtil.Free(ref this.perThreadIndirectContent, disposing);
            DisposableUtil.Free(ref this.perThreadIndirectMask, disposing);

            // Cleared on both dispose paths, so the delegate and anything it captured are no
            // longer referenced.
            this.onDisposeAction = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// After Dispose the source field is null, so reading these properties then throws.
        /// </summary>
        public SizeInt32 Size => source!.Size;

        public bool HasContentMask => source!.HasContentMask;
    }
}
