/*
 * Produces RGBA float pixels by layering one or more masked content sources over a destination of
 * the same size, optionally clipped by a lazily resolved clip mask. Composition blend modes use a
 * color blend operator, and other modes take a non-composited path. The object holds references to
 * the destination and every content source. It also lists the sources that can be prepared in
 * stages and those whose innermost object is a cancellation token. Each OnCopyPixels call checks
 * cancellation, advances the clip mask or one preparation stage, copies, then checks again.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging
{
    internal sealed partial class LayeredContentBitmapSourceRgba128Float
        : BitmapSourceBase<ColorRgba128Float>,
          ICancellable
    {
        /// <summary>
        /// The flag is 0 or 1, written with Interlocked and read with Volatile so Cancel is seen
        /// across threads.
        /// </summary>
        private int isCancellationRequested;

        private IBitmapSource<ColorRgba128Float>? destination;
        private readonly ContentBlendMode blendMode;
        /// <summary>
        /// The length matches the number of content sources, and each slot holds a reference owned
        /// by this object.
        /// </summary>
        private RentedArray<IMaskedBitmapSource<ColorRgba128Float, ColorAlpha32Float>> maskedContentSources;
        /// <summary>
        /// This array stays empty until the first preparable source is found. It is filled from
        /// index 0, and the first null slot marks the end of the list.
        /// </summary>
        private RentedArray<IPreparableBitmapSource?> preparableSources;
        /// <summary>
        /// This array is filled the same way as preparableSources: from index 0, ending at the
        /// first null slot.
        /// </summary>
        private RentedArray<ICancellationToken?> cancellableSources;

        /// <summary>
        /// Evaluated at most once, through EnsureLazyClipMaskSourceIsInitialized.
        /// </summary>
        private readonly Result<IBitmapSource<ColorAlpha32Float>?> lazyClipMaskSource;
        private bool isLazyClipMaskSourceInitialized = false;

        /// <summary>
        /// Null when the blend mode is not a composition op; OnCopyPixels then takes the
        /// non-composited path.
        /// </summary>
        private readonly ColorBlendOperator? blendOp;

        /// <summary>
        /// This overload wraps a single content bitmap and its mask into one multiplexed masked
        /// source and forwards to the span overload.
        /// </summary>
        public LayeredContentBitmapSourceRgba128Float(
            IBitmapSource<ColorRgba128Float> destination,
            ContentBlendMode blendMode,
            IBitmapSource<ColorRgba128Float> contentSource,
            IBitmapSource<ColorAlpha32Float> contentMask,
            Result<IBitmapSource<ColorAlpha32Float>?>? lazyClipMaskSource = null)
            : this(
                destination,
                blendMode,
                [new MultiplexedMaskedBitmapSource<ColorRgba128Float, ColorAlpha32Float>(contentSource, contentMask)],
                lazyClipMaskSource)
        {
        }

        public LayeredContentBitmapSourceRgba128Float(
            IBitmapSource<ColorRgba128Float> destination,
            ContentBlendMode blendMode,
            ReadOnlySpan<IMaskedBitmapSource<ColorRgba128Float, ColorAlpha32Float>> maskedContentSources,
            Result<IBitmapSource<ColorAlpha32Float>?>? lazyClipMaskSource = null)
            : base(destination.Size)
        {
            // Takes its own reference to the destination; it is released in Dispose.
            this.destination = destination.CreateRefT();

            this.blendMode = blendMode;
            // Opacity is fixed at 1, so blending uses only the per-pixel masks.
            this.blendOp = this.blendMode.IsCompositionOp() ? ContentBlendModeExtensions.CreateColorBlendOperator(this.blendMode, globalOpacity: 1f) : null;

            this.maskedContentSources = new RentedArray<IMaskedBitmapSource<ColorRgba128Float, ColorAlpha32Float>>(maskedContentSources.Length, true);

            int preparableSourcesCount = 0;
            int cancellableSourcesCount = 0;

            for (int i = 0; i < this.maskedContentSources.Length; ++i)
            {
                var maskedContentSource = maskedContentSources[i];

                // Every content source must match the destination size exactly, or the constructor
                // throws.
                if (maskedContentSource.Size != this.Size)
                {
                    throw new ArgumentException($"{nameof(maskedContentSource)}[{i}].{nameof(maskedContentSource.Size)} != this.{nameof(Size)}");
                }

                this.maskedContentSources[i] = maskedContentSources[i].CreateRefT();

                // TryCreateRef gives either a new reference or null. A stored reference is
                // disposed in Dispose.
                var preparableSource = maskedContentSource.TryCreateRef<IPreparableBitmapSource>();
                if (preparableSource is not null)
                {
                    // The array is rented only when the first match appears, sized for every
                    // source. For example, with three sources where only the second is preparable,
                    // slot 0 holds that source and the other slots stay null.
                    if (this.preparableSources.Length == 0)
                    {
                        this.preparableSources = new RentedArray<IPreparableBitmapSource?>(maskedContentSources.Length, true);
                    }

                    this.preparableSources[preparableSourcesCount] = preparableSource;
                    ++preparableSourcesCount;
                }

                // The innermost object is tested for ICancellationToken and stored as is, without
                // taking a reference.
                if (maskedContentSource.GetInnermostRef() is ICancellationToken cancellationToken)
                {
                    if (this.cancellableSources.Length == 0)
                    {
                        this.cancellableSources = new RentedArray<ICancellationToken?>(maskedContentSources.Length, true);
                    }

                    this.cancellableSources[cancellableSourcesCount] = cancellationToken;
                    ++cancellableSourcesCount;
                }
            }

            // The clip mask producer is wrapped so that its size is checked only when it is first
            // evaluated. A mismatch throws at that point rather than in the constructor. Without a
            // producer, a default result is used, whose Value yields no clip mask.
            this.lazyClipMaskSource = lazyClipMaskSource is not null
                ? LazyResult.New(() =>
                {
                    var result = lazyClipMaskSource?.Value;
                    if (result is not null && result.Size != Size)
                    {
                        throw new ArgumentException("clipMaskSource.Size != this.Size");
                    }
                    return result;
                })
                : Result.Default<IBitmapSource<ColorAlpha32Float>?>();

            // Removes this object from finalization, so cleanup depends on an explicit Dispose
            // call.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.destination, disposing);

            // Dispose of masked sources.
            if (disposing)
            {
                // Content and preparable source references are released only on the disposing
                // path. The rented arrays are returned on both paths.
                foreach (var source in maskedContentSources)
                {
                    source.Dispose();
                }

                foreach (var source in preparableSources)
                {
                    source?.Dispose();
                }
            }

            maskedContentSources.Dispose();
            preparableSources.Dispose();

            base.Dispose(disposing);
        }

        public void Cancel()
        {
            // Repeated calls are harmless; the flag only ever goes from 0 to 1.
            Interlocked.Exchange(ref this.isCancellationRequested, 1);
        }

        public bool IsCancellationRequested
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The object's own flag is checked first, then each collected token in order up to
                // the first empty slot.
                if (Volatile.Read(in this.isCancellationRequested) == 1)
                {
                    return true;
                }

                foreach (var cts in this.cancellableSources)
                {
                    if (cts is null)
                    {
                        break;
                    }

                    if (cts.IsCancellationRequested)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void ThrowIfCancellationRequested()
        {
            if (this.IsCancellationRequested)
            {
                ExceptionUtil.ThrowOperationCanceledException();
            }
        }

        /// <summary>
        /// The exchange lets only the first caller trigger evaluation; later calls return false.
        /// The return value is whatever EnsureEvaluated reports.
        /// </summary>
        private bool EnsureLazyClipMaskSourceIsInitialized()
        {
            if (this.lazyClipMaskSource is not null &&
                !Interlocked.Exchange(ref this.isLazyClipMaskSourceInitialized, true))
            {
                return this.lazyClipMaskSource.EnsureEvaluated();
            }

            return false;
        }

        protected override unsafe void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 srcOffset)
        {
            // Checks cancellation before any work starts.
            this.ThrowIfCancellationRequested();

            // When this call triggered clip mask evaluation, no source preparation happens in the
            // same call.
            if (this.EnsureLazyClipMaskSourceIsInitialized())
            {
                this.ThrowIfCancellationRequested();
            }
            else
            {
                // Sources are asked in order and the loop stops after the first one that advances
                // a stage. So each call moves at most one preparation stage forward.
                foreach (var preparableSource in preparableSources)
                {
                    if (preparableSource is null)
                    {
                        break;
                    }

                    if (preparableSource.TryPrepareNextStage())
                    {
                        this.ThrowIfCancellationRequested();
                        break;
                    }
                }
            }

            if (this.blendOp is not null)
            {
                this.CopyPixelsComposited(dst, srcOffset, this.blendOp);
            }
            else
            {
                this.CopyPixelsNonComposited(dst, srcOffset);
            }

            // Checks again after copying, so a cancel that arrives mid-copy still throws instead
            // of returning pixels as finished.
            this.ThrowIfCancellationRequested();
        }

        private UnsafeBitmapRegionTicket<ColorAlpha32Float> TryCreateClipMaskWindow(RectInt32 srcRect)
        {
            // Reading Value evaluates the lazy clip mask if it has not been evaluated yet. With no
            // clip mask, a default ticket is returned.
            var clipMask = this.lazyClipMaskSource.Value;
            return clipMask?.UseRegionUnsafe(srcRect) ?? default(UnsafeBitmapRegionTicket<ColorAlpha32Float>);
        }
    }
}
