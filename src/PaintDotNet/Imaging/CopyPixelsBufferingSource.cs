/*
 * Copies pixels from a bitmap source into a destination region slice by slice, choosing the
 * cheapest way to reach the source pixels. The outer struct's constructor probes the input once
 * for a lock, a lockable bitmap or a tile cache. It keeps a source ref and a "buffering" ref, and
 * owns both until Dispose. EnumerateSlices passes both refs, with the destination and offset, to
 * an Enumerable. Its Enumerator decides where the source pixels sit: read straight from lock or
 * cached-tile memory, packed at the right end of each destination row, or in a pooled scratch
 * buffer. The Enumerator holds the pool ticket or tile handle until it is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

internal partial struct CopyPixelsBufferingSource<TPixelSource>
    : IDisposable
    where TPixelSource : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// How the buffering ref can be read: a plain source with no addressable pixels, a read lock
    /// whose memory can be viewed directly, or a tile cache whose tiles can.
    /// </summary>
    public enum SourceType
    {
        BitmapSource,
        BitmapLock,
        TileCachedBitmapSource,
    }

    private IBitmapSource<TPixelSource>? source;
    private IObjectRef? bufferingSource;
    private readonly SourceType bufferingSourceType;

    public CopyPixelsBufferingSource(IBitmapSource<TPixelSource> source)
    {
        this.source = null;
        this.bufferingSource = null;
        this.bufferingSourceType = SourceType.BitmapSource;

        if (source.TryCreateRef<IBitmapLock<TPixelSource>>() is IBitmapLock<TPixelSource> bitmapLock)
        {
            // If the lock is itself a source, one object serves as both refs and Dispose frees it
            // once; otherwise a second ref to the input is taken as the source.
            this.source = bitmapLock as IBitmapSource<TPixelSource> ?? source.CreateRefT<TPixelSource>();
            this.bufferingSource = bitmapLock;
            this.bufferingSourceType = SourceType.BitmapLock;
        }
        else if (source.TryCreateRef<IBitmap<TPixelSource>>() is IBitmap<TPixelSource> bitmap
            && TryLockUsingBitmap(bitmap, out IObjectRef? bitmapBufferingSource))
        {
            // A read lock is taken only when the input is a bitmap; if Lock throws
            // OverflowException, the tile-cache and plain paths are tried instead.
            this.bufferingSource = bitmapBufferingSource;
            this.bufferingSourceType = SourceType.BitmapLock;
            this.source = bitmap;
        }
        else if (source.TryCreateRef<ITileCachedBitmapSource<TPixelSource>>() is ITileCachedBitmapSource<TPixelSource> tileCachedBitmapSource)
        {
            this.source = tileCachedBitmapSource;
            this.bufferingSource = tileCachedBitmapSource;
            this.bufferingSourceType = SourceType.TileCachedBitmapSource;
        }
        else
        {
            // Fallback: one new ref to the input is both source and buffering ref, so enumerators
            // read it through their own buffer.
            this.source = source.CreateRefT<TPixelSource>();
            this.bufferingSource = this.source;
            this.bufferingSourceType = SourceType.BitmapSource;
        }
    }

    /// <summary>
    /// The source ref is freed; the buffering source is freed too when it is a separate object
    /// such as a lock, and otherwise just cleared.
    /// </summary>
    public void Dispose()
    {
        // When both fields point to one object, freeing it here and again below would release it
        // twice.
        if (!ReferenceEquals(this.bufferingSource, this.source))
        {
            DisposableUtil.Free(ref this.bufferingSource);
        }

        DisposableUtil.Free(ref this.source);
        this.bufferingSource = null;
    }

    public IBitmapSource<TPixelSource>? Source => source;

    public Enumerable<TPixelDst> EnumerateSlices<TPixelDst>(
        RegionPtr<TPixelDst> dst,
        Point2Int32 sourceOffset,
        CopyPixelsBufferingOptions options = CopyPixelsBufferingOptions.Default)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        // Both fields are null after Dispose, so this must be called before it; the Enumerable
        // borrows the refs without owning them.
        return new Enumerable<TPixelDst>(
            this.source!,
            this.bufferingSource!,
            this.bufferingSourceType,
            dst,
            sourceOffset,
            options);
    }

    private static (RegionPtr<TPixelSource> region, RefHandle<IObjectRef> keepAlive)? TryGetReadOnlyAccess(
        IObjectRef source,
        SourceType sourceType,
        RectInt32 bounds)
    {
        switch (sourceType)
        {
            case SourceType.BitmapLock:
                RegionPtr<TPixelSource> region = ((IBitmapLock<TPixelSource>)source).AsRegionPtr();
                // Lock memory stays valid while the outer struct holds the lock, so no keep-alive
                // handle is needed and default is returned.
                return (region.Slice(bounds), default);

            case SourceType.TileCachedBitmapSource:
                return TryGetTile((ITileCachedBitmapSource<TPixelSource>)source, bounds);

            default:
                // A plain source has no directly readable memory; null tells the caller to use
                // another strategy.
                return null;
        }
    }

    private static (RegionPtr<TPixelSource> region, RefHandle<IObjectRef> keepAlive)? TryGetTile(
        ITileCachedBitmapSource<TPixelSource> source,
        RectInt32 bounds)
    {
        SizeInt32 sourceSize = source.Size;
        int tileEdgeLog2 = source.TileEdgeLog2;

        // The tile holding the top-left corner of bounds is found by shifting; e.g. with
        // tileEdgeLog2 8, bounds at (300, 10) fall in tile (1, 0), whose area starts at (256, 0).
        int tileX = bounds.X >> tileEdgeLog2;
        int tileY = bounds.Y >> tileEdgeLog2;

        int tileAreaX1 = tileX << tileEdgeLog2;
        int tileAreaY1 = tileY << tileEdgeLog2;
        // Edge tiles are clipped to the source size, e.g. a source width of 400 gives that tile an
        // X range of 256 to 400.
        int tileAreaX2 = Math.Min(sourceSize.Width, tileAreaX1 + (1 << tileEdgeLog2));
        int tileAreaY2 = Math.Min(sourceSize.Height, tileAreaY1 + (1 << tileEdgeLog2));
        RectInt32 tileArea = RectInt32.FromEdges(tileAreaX1, tileAreaY1, tileAreaX2, tileAreaY2);

        // Direct access works only when bounds fit inside one tile; bounds crossing a tile edge
        // get null and the caller falls back.
        if (!tileArea.Contains(bounds))
        {
            return null;
        }

        RefHandle<ILockedBitmap<TPixelSource>> tileHandle = source.GetTileHandle(tileX, tileY);
        // Bounds are rebased to the tile's origin, so (300, 10) becomes (44, 10).
        RectInt32 boundsInTile = RectInt32.Offset(bounds, -tileArea.Location);

        // The returned handle keeps the tile's pixels valid while the slice is in use; the caller
        // must dispose it.
        return (tileHandle.Ref.AsRegionPtr().Slice(boundsInTile), tileHandle.Cast<IObjectRef>());
    }

    private static bool TryLockUsingBitmap(IBitmap<TPixelSource> bitmap, out IObjectRef? bitmapLock)
    {
        // Only OverflowException is caught; any other exception from Lock propagates out of the
        // constructor.
        try
        {
            bitmapLock = bitmap.Lock(BitmapLockOptions.Read);
            return true;
        }
        catch (OverflowException)
        {
            bitmapLock = null;
            return false;
        }
    }

    [SuppressMessage("Design", "CA1034:Nested types should not be visible", Justification = "Avoid boilerplate <IBitmapSource<TPixelSource>.Enumerable<TPixelDst>.Enumerator<TPixelDst>.Enumerator<TPixelDst> and instead be able to write CopyPixelsBufferingSource<TPixelSource>.Enumerator<TPixelDst>")]
    public readonly ref struct Enumerable<TPixelDst>
        : IEnumerable<CopyPixelsBufferingSlice<TPixelSource, TPixelDst>>
        where TPixelDst : unmanaged
    {
        private readonly IBitmapSource<TPixelSource> source;
        private readonly IObjectRef bufferingSource;
        private readonly SourceType bufferingSourceType;
        private readonly RegionPtr<TPixelDst> dst;
        private readonly Point2Int32 sourceOffset;
        private readonly CopyPixelsBufferingOptions options;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Enumerable(
            IBitmapSource<TPixelSource> source,
            IObjectRef bufferingSource,
            SourceType bufferingSourceType,
            RegionPtr<TPixelDst> dst,
            Point2Int32 sourceOffset,
            CopyPixelsBufferingOptions options)
        {
            this.source = source;
            this.bufferingSource = bufferingSource;
            this.bufferingSourceType = bufferingSourceType;
            this.dst = dst;
            this.sourceOffset = sourceOffset;
            this.options = options;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Enumerator<TPixelDst> GetEnumerator()
        {
            return new Enumerator<TPixelDst>(
                this.source,
                this.bufferingSource,
                this.bufferingSourceType,
                this.dst,
                this.sourceOffset,
                this.options);
        }

        IEnumerator<CopyPixelsBufferingSlice<TPixelSource, TPixelDst>>
        IEnumerable<CopyPixelsBufferingSlice<TPixelSource, TPixelDst>>.GetEnumerator()
        {
            // foreach binds to the public GetEnumerator, so these throws are reached only through
            // the interfaces.
            throw new NotSupportedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException();
        }
    }

    public ref partial struct Enumerator<TPixelDst>
        : IEnumerator<CopyPixelsBufferingSlice<TPixelSource, TPixelDst>>
        where TPixelDst : unmanaged
    {
        private readonly RegionPtr<TPixelDst> dst;

        // these fields are here to keep the cache and/or locked pixels alive
        // for the duration of the enumeration
        private readonly IBitmapSource<TPixelSource> source;
        private readonly IObjectRef bufferingSource;
        private readonly SourceType bufferingSourceType;
        private readonly Point2Int32 sourceOffset;
        /// <summary>
        /// Set only when the read-only strategy finds a single tile; left default otherwise.
        /// </summary>
        private RefHandle<IObjectRef> sourceTileKeepAlive;
        /// <summary>
        /// Set only by the default strategy; the pooled buffer goes back to the pool when the
        /// enumerator is disposed.
        /// </summary>
        private RegionPtrPoolTicket<TPixelSource> sourceBufferTicket;

        /// <summary>
        /// Where source pixels are read for each slice: a direct view of lock or tile memory, the
        /// tail of the destination rows, or a pooled buffer.
        /// </summary>
        private RegionPtr<TPixelSource> sourceBuffer;
        private int currentDstY;
        private CopyPixelsBufferingSlice<TPixelSource, TPixelDst> current;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Enumerator(
            IBitmapSource<TPixelSource> source,
            IObjectRef bufferingSource,
            SourceType bufferingSourceType,
            RegionPtr<TPixelDst> dst,
            Point2Int32 sourceOffset,
            CopyPixelsBufferingOptions options)
        {
            this.source = source;
            this.bufferingSource = bufferingSource;
            this.bufferingSourceType = bufferingSourceType;
            this.dst = dst;
            this.sourceOffset = sourceOffset;

            bool initialized = false;

            // Strategies are tried from cheapest to most costly; a plain BitmapSource has no
            // addressable memory, so the read-only path is skipped for it.
            if (!initialized && bufferingSourceType != SourceType.BitmapSource && options.HasFlag(CopyPixelsBufferingOptions.ReadOnlySource))
            {
                initialized = this.TryInitializeForReadOnlySource(dst.Size, bufferingSource, bufferingSourceType, sourceOffset);
            }

            if (!initialized && options.HasFlag(CopyPixelsBufferingOptions.LeftToRightProcessing))
            {
                initialized = TryInitializeForLeftToRightProcessing(dst);
            }

            if (!initialized)
            {
                this.InitializeForDefault(dst.Size);
                initialized = true;
            }

            // Starting one buffer height above row 0 means the first advance by that height lands
            // on row 0.
            this.currentDstY = -this.sourceBuffer.Height;
        }

        private bool TryInitializeForReadOnlySource(
            SizeInt32 dstSize,
            IObjectRef source,
            SourceType sourceType,
            Point2Int32 sourceOffset)
        {
            (RegionPtr<TPixelSource> region, RefHandle<IObjectRef> keepAlive)? result =
                TryGetReadOnlyAccess(source, sourceType, new(sourceOffset, dstSize));

            // The requested rectangle is the destination size placed at sourceOffset, e.g. offset
            // (10, 20) with a 64x32 destination asks for (10, 20, 64, 32).
            if (!result.HasValue)
            {
                return false;
            }

            this.sourceBuffer = result.Value.region;
            this.sourceTileKeepAlive = result.Value.keepAlive;
            return true;
        }

        private unsafe bool TryInitializeForLeftToRightProcessing(RegionPtr<TPixelDst> dst)
        {
            // Each source row must fit inside the bytes of its destination row.
            if (sizeof(TPixelSource) > sizeof(TPixelDst))
            {
                return false;
            }

            // The source row is placed at the right end of each destination row, e.g. width 100
            // with 16-byte destination and 4-byte source pixels gives a delta of 1200 bytes, so
            // source pixels fill the last 400 bytes of each 1600-byte row. Writing destination
            // pixel i then overwrites only source pixels at index i or lower, so reading each
            // pixel before writing it, left to right, keeps unread input intact.
            nint rowByteDelta = (nint)dst.Width * (sizeof(TPixelDst) - sizeof(TPixelSource));
            this.sourceBuffer = dst.SliceByBytesCast<TPixelSource>(rowByteDelta, dst.Width);

            return true;
        }

        private void InitializeForDefault(SizeInt32 dstSize)
        {
            // 16KB buffer ~= 4096*1 (RGBA, 4bpp) or 2048*2 (Rgba64, 8bpp) or 1024*4 (Rgba128Float, 16bpp)
            int bufferingHeightLog2 = BitmapUtil.GetBufferingHeightLog2(dstSize, 14, 5);
            // Clamped so a short destination does not get a buffer taller than itself.
            int bufferingHeight = Math.Min(dstSize.Height, 1 << bufferingHeightLog2);

            // Contents are uninitialized, so each slice must be filled from the source before it
            // is read.
            this.sourceBufferTicket = RegionPtrPool.Shared.Use<TPixelSource>(dstSize.Width, bufferingHeight, AllocationOptions.UninitializedJunk);
            this.sourceBuffer = this.sourceBufferTicket.Region;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Each strategy sets at most one of these two fields; the other stays default.
            this.sourceBufferTicket.Dispose();
            this.sourceTileKeepAlive.Dispose();
        }

        public readonly CopyPixelsBufferingSlice<TPixelSource, TPixelDst> Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.current;
        }

        object IEnumerator.Current => throw new NotSupportedException();

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }
    }
}
