/*
 * Renders an 8-bit alpha mask from a list of rectangles (scans): pixels inside any scan are opaque
 * and the rest are transparent. Create returns a solid transparent or solid opaque source for the
 * trivial cases and the scan-walking source otherwise. Scans are shifted by the bounds' location
 * into the source's own pixel grid, and the index of the first relevant scan is cached for each
 * band of rows requested. PreCopyPixels sorts a region into all transparent, all opaque or mixed
 * without writing pixels, and its result and start index can be passed to CopyPixels to skip or
 * shorten the real copy.
 */
using PaintDotNet.Collections;
using PaintDotNet.Functional;
using PaintDotNet.Rendering;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

internal sealed class MaskFromScansBitmapSource<TList>
    : BitmapSourceBase<ColorAlpha8>, IMaskFromScansBitmapSource
    where TList : IReadOnlyList<RectInt32>
{
    private TList scans;
    /// <summary>
    /// The same list read through RectOffsetSelector, with each rectangle shifted by minus origin;
    /// with bounds at (10, 20), a scan at (12, 25, 3, 1) reads as (2, 5, 3, 1).
    /// </summary>
    private readonly ReadOnlyListSelector<RectInt32, RectInt32, RectOffsetSelector, TList> scansOffset;
    /// <summary>
    /// Maps a (top, bottom) row range, in shifted coordinates, to the scan index where walking
    /// starts; it is a ConcurrentDictionary because pixels may be copied from several threads.
    /// </summary>
    private readonly ConcurrentDictionary<(int, int), int> srcTopBottomToStartIndexCache;
    /// <summary>
    /// Kept in a field so GetOrAdd reuses one delegate instead of allocating a new closure over
    /// this on every call.
    /// </summary>
    private readonly Func<(int, int), int> srcTopBottomToStartIndexCacheValueFactory;
    private readonly Point2Int32 origin;

#pragma warning disable CA1034 // Nested types should not be visible
    /// <summary>
    /// Passed as a struct type argument to ReadOnlyListSelector, so the offset call is resolved for
    /// this type and can be inlined rather than going through a delegate.
    /// </summary>
    [SuppressMessage("Performance", "CA1815:Override equals and operator equals on value types", Justification = "Not needed")]
    private readonly struct RectOffsetSelector(Point2Int32 offset)
        : IFunc<RectInt32, RectInt32>
    {
        private readonly Point2Int32 offset = offset;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectInt32 Invoke(RectInt32 arg1) => RectInt32.Offset(arg1, offset);
    }
#pragma warning restore CA1034 // Nested types should not be visible

    /// <summary>
    /// Callers must pass scans ordered by top edge, because CopyPixels stops at the first scan
    /// below the requested rows.
    /// </summary>
    public static IBitmapSource<ColorAlpha8> Create(TList sortedScans, RectInt32 bounds)
    {
        if (sortedScans.Count == 0)
        {
            return new SolidColorImpl(bounds.Size, ColorAlpha8.Transparent);
        }
        else if (sortedScans.Count == 1 && sortedScans[0] == bounds)
        {
            return new SolidColorImpl(bounds.Size, ColorAlpha8.Opaque);
        }
        else
        {
            return new MaskFromScansBitmapSource<TList>(sortedScans, bounds);
        }
    }

    private MaskFromScansBitmapSource(TList sortedScans, RectInt32 bounds)
        : base(bounds.Size)
    {
        this.origin = bounds.Location;
        this.scans = sortedScans;
        this.scansOffset = new(this.scans, new RectOffsetSelector(-this.origin));
        this.srcTopBottomToStartIndexCache = ConcurrentDictionaryUtil.Create<(int, int), int>((ConcurrencyLevel)20);
        // The factory searches the shifted scans with ScansHelpers.GetScansRowStartIndex, and it
        // runs only for keys not yet cached.
        this.srcTopBottomToStartIndexCacheValueFactory = e => ScansHelpers.GetScansRowStartIndex(this.scansOffset, e.Item1, e.Item2);
    }

    protected override void OnCopyPixels(RegionPtr<ColorAlpha8> dst, Point2Int32 renderOffset)
    {
        // A null start index makes the private CopyPixels look the index up in the cache.
        CopyPixels(null, dst, dst.Size, renderOffset);
    }

    /// <summary>
    /// Walks the scans with no destination, so nothing is written; it returns the mixture and the
    /// start index for these rows, for later use with CopyPixels on the same region.
    /// </summary>
    public (MaskFromScansAlphaMixture, int) PreCopyPixels(RectInt32 bounds)
    {
        return CopyPixels(null, null, bounds.Size, bounds.Location);
    }

    /// <summary>
    /// alphaMixture and startIndex are expected to come from PreCopyPixels for the same region:
    /// AllTransparent and AllOpaque skip the scans entirely, and Mixed walks them from startIndex,
    /// which only fits the rows it was computed for.
    /// </summary>
    public MaskFromScansAlphaMixture CopyPixels(MaskFromScansAlphaMixture alphaMixture, int startIndex, RegionPtr<ColorAlpha8> dst, Point2Int32 renderOffset)
    {
        if (alphaMixture == MaskFromScansAlphaMixture.AllTransparent)
        {
            dst.Clear();
            return MaskFromScansAlphaMixture.AllTransparent;
        }
        else if (alphaMixture == MaskFromScansAlphaMixture.AllOpaque)
        {
            dst.Fill(ColorAlpha8.Opaque);
            return MaskFromScansAlphaMixture.AllOpaque;
        }
        else
        {
            (var newMixture, _) = CopyPixels(startIndex, dst, dst.Size, renderOffset);
            return newMixture;
        }
    }

    private (MaskFromScansAlphaMixture, int) CopyPixels(
        int? startIndex,
        RegionPtr<ColorAlpha8>? dstMaybe,
        SizeInt32 dstSize,
        Point2Int32 renderOffset)
    {
        // With no destination, dst is a default value that is never touched, because every write
        // below is guarded by HasValue.
        var dst = dstMaybe.GetValueOrDefault();
        if (dstMaybe.HasValue)
        {
            // Cleared first because only the opaque parts are written below.
            dst.Clear();
        }

        Int32 dstLeft = renderOffset.X;
        Int32 dstTop = renderOffset.Y;
        Int32 dstRight = renderOffset.X + dstSize.Width;
        Int32 dstBottom = renderOffset.Y + dstSize.Height;
        // Destination rectangle in the same shifted coordinates as scansOffset.
        RectInt32 dstBounds = RectInt32.FromEdges(dstLeft, dstTop, dstRight, dstBottom);

        Int64 scansCount = this.scans.Count;
        Int64 nonTransparentPixelCount = 0L;
        // The cache is consulted only when the caller gave no start index.
        startIndex ??= this.srcTopBottomToStartIndexCache.GetOrAdd((dstTop, dstBottom), this.srcTopBottomToStartIndexCacheValueFactory);

        for (int i = startIndex.Value; i < scansCount; ++i)
        {
            var srcRect = this.scansOffset[i];

            // Relies on scans being ordered by top edge: once one starts at or below dstBottom,
            // all later ones do too.
            if (srcRect.Y >= dstBottom)
                break;

            // Scans lying wholly to the left or right of the destination are skipped.
            if (srcRect.Left >= dstRight || srcRect.Right < dstBounds.Left)
                continue;

            Int32 srcLeft = Math.Max(dstLeft, srcRect.X);
            Int32 srcTop = Math.Max(dstTop, srcRect.Y);
            Int32 srcRight = Math.Min(dstRight, srcRect.X + srcRect.Width);
            Int32 srcBottom = Math.Min(dstBottom, srcRect.Y + srcRect.Height);
            // Clips the scan to the destination; for example, scan (2, 5, 10, 3) against
            // destination (0, 6, 8, 4) gives edges 2, 6, 8, 8, a 6 x 2 area.
            RectInt32 srcDstBounds = RectInt32.FromEdges(srcLeft, srcTop, srcRight, srcBottom);

            if (!dstBounds.IntersectsWith(srcDstBounds))
            {
                continue;
            }

            Int32 copyWidth = srcRight - srcLeft;
            Int32 copyHeight = srcBottom - srcTop;
            // Position of the clipped area inside dst, which is (2, 0) in the example above.
            Int32 copyDstOffsetX = srcLeft - renderOffset.X;
            Int32 copyDstOffsetY = srcTop - renderOffset.Y;

            if (!dstMaybe.HasValue)
            {
                // Row-major index of the clipped area's first pixel in dst. If fewer pixels have
                // been counted than lie before it, some earlier pixel is uncovered while this one
                // is opaque, so the region is Mixed and the walk ends early. For example, a 4 x 2
                // region whose first intersecting scan starts at row 1 gives offset 4 against a
                // count of 0.
                var offset = (long)copyDstOffsetY * dstSize.Width + copyDstOffsetX;
                if (nonTransparentPixelCount < offset)
                {
                    return (MaskFromScansAlphaMixture.Mixed, startIndex.Value);
                }
            }

            nonTransparentPixelCount += copyWidth * copyHeight;

            if (dstMaybe.HasValue)
            {
                // A clip covering the whole destination fills it in one call instead of slicing.
                if (copyWidth == dstSize.Width && copyHeight == dstSize.Height)
                {
                    dst.Fill(ColorAlpha8.Opaque);
                }
                else
                {
                    dst
                        .Slice(new RectInt32(copyDstOffsetX, copyDstOffsetY, copyWidth, copyHeight))
                        .Fill(ColorAlpha8.Opaque);
                }
            }
        }

        // A count of zero means no scan touched the region, and a count equal to its area is
        // reported as fully opaque.
        if (nonTransparentPixelCount == 0L)
        {
            return (MaskFromScansAlphaMixture.AllTransparent, startIndex.Value);
        }
        else if (nonTransparentPixelCount == dstSize.Width * dstSize.Height)
        {
            return (MaskFromScansAlphaMixture.AllOpaque, startIndex.Value);
        }
        else
        {
            return (MaskFromScansAlphaMixture.Mixed, startIndex.Value);
        }
    }

#pragma warning disable CA1034 // Nested types should not be visible
    /// <summary>
    /// Used by Create for the empty case and for a single scan equal to the bounds; it reports its
    /// mixture from its one color.
    /// </summary>
    private class SolidColorImpl(SizeInt32 size, ColorAlpha8 color)
        : SolidColorBitmapSource<ColorAlpha8>(size, color),
        IMaskFromScansBitmapSource
    {
        /// <summary>
        /// Fills with the color whatever alphaMixture and startIndex are.
        /// </summary>
        public MaskFromScansAlphaMixture CopyPixels(MaskFromScansAlphaMixture alphaMixture, int startIndex, RegionPtr<ColorAlpha8> dst, Point2Int32 renderOffset)
        {
            dst.Fill(this.Color);
            return GetAlphaMixture();
        }

        /// <summary>
        /// Start index 0 only fills the tuple, since CopyPixels here never reads it.
        /// </summary>
        public (MaskFromScansAlphaMixture, int) PreCopyPixels(RectInt32 bounds) => (GetAlphaMixture(), 0);

        private MaskFromScansAlphaMixture GetAlphaMixture()
        {
            var color = this.Color;
            if (color == ColorAlpha8.Opaque)
            {
                return MaskFromScansAlphaMixture.AllOpaque;
            }
            else if (color == ColorAlpha8.Transparent)
            {
                return MaskFromScansAlphaMixture.AllTransparent;
            }
            else
            {
                return MaskFromScansAlphaMixture.Mixed;
            }
        }

        /// <summary>
        /// Clipping a solid source gives another solid source of the clipped size, which holds a
        /// reference to this one.
        /// </summary>
        protected override IBitmapSource<ColorAlpha8> OnCreateClipper(RectInt32 rect)
        {
            return new SolidColorTransformImpl(rect.Size, Color, this);
        }
    }

    private sealed class SolidColorTransformImpl(SizeInt32 size, ColorAlpha8 color, IBitmapSource<ColorAlpha8> source)
        : SolidColorImpl(size, color),
        IBitmapSourceTransform<ColorAlpha8>
    {
        /// <summary>
        /// Takes its own reference to the source, which Dispose releases.
        /// </summary>
        private IBitmapSource<ColorAlpha8> source = source.CreateRefT<ColorAlpha8>();

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<ColorAlpha8> Source => this.source;
    }
#pragma warning restore CA1034 // Nested types should not be visible
}
