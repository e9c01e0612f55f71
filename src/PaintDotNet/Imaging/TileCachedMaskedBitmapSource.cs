/*
 * Serves a masked bitmap source in square tiles, each filled once from the source and kept as a
 * compressed content/mask pair. The non-generic Create reads the source's content pixel format and
 * then its mask pixel format at run time through two nested dispatch structs, then reaches the
 * generic Create, which builds Impl. Impl holds its own reference to the source and a
 * TileMathHelper for tile geometry. It also keeps a slot array holding either a tile or a lock
 * object, plus a matching array of ownership flags. CopyPixels walks the tiles under a requested
 * rectangle, and Dispose frees only owned tiles before dropping every reference.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

internal static partial class TileCachedMaskedBitmapSource
{
    /// <summary>
    /// The returned object is built for the generic content and mask types that match the source's
    /// runtime pixel formats.
    /// </summary>
    public static ITileCachedMaskedBitmapSource Create(
        IMaskedBitmapSource source,
        int tileEdgeLog2 = 7)
    {
        var context = new DispatchContext(source, tileEdgeLog2);
        // The context travels by in-reference through both dispatch levels, so the source and the
        // edge setting reach the generic Create unchanged.
        return source.ContentPixelFormat.Invoke(new ContentPixelFormatDispatch(), in context);
    }

    public static ITileCachedMaskedBitmapSource<TContent, TMask> Create<TContent, TMask>(
        IMaskedBitmapSource<TContent, TMask> source,
        int tileEdgeLog2 = 7)
        where TContent : unmanaged, INaturalPixelInfo
        where TMask : unmanaged, INaturalPixelInfo
    {
        return new Impl<TContent, TMask>(source, tileEdgeLog2);
    }

    private readonly record struct DispatchContext(
        IMaskedBitmapSource Source,
        int TileEdgeLog2);

    private readonly struct ContentPixelFormatDispatch :
        IPixelFormatFunc<DispatchContext, ITileCachedMaskedBitmapSource>
    {
        public ITileCachedMaskedBitmapSource Invoke<TSourceContent>(in DispatchContext context)
            where TSourceContent : unmanaged, INaturalPixelInfo
        {
            // Second dispatch: with the content type now fixed as a generic argument, the mask
            // pixel format selects TSourceMask.
            return context.Source.MaskPixelFormat.Invoke(new MaskPixelFormatDispatch<TSourceContent>(), in context);
        }

        private readonly struct MaskPixelFormatDispatch<TSourceContent> :
            IPixelFormatFunc<DispatchContext, ITileCachedMaskedBitmapSource>
            where TSourceContent : unmanaged, INaturalPixelInfo
        {
            public ITileCachedMaskedBitmapSource Invoke<TSourceMask>(in DispatchContext context)
                where TSourceMask : unmanaged, INaturalPixelInfo
            {
                // This typed reference lives only for the call. Impl takes its own reference in
                // its constructor, so disposing this one leaves the cache's source alive.
                using var source = context.Source.CreateRef<IMaskedBitmapSource<TSourceContent, TSourceMask>>();
                return Create(source, context.TileEdgeLog2);
            }
        }
    }

#pragma warning disable SA1401 // Fields should be private
    internal sealed partial class Impl<TContent, TMask>
        : RefTrackedObject, ITileCachedMaskedBitmapSource<TContent, TMask>
            where TContent : unmanaged, INaturalPixelInfo
            where TMask : unmanaged, INaturalPixelInfo
    {
        private IMaskedBitmapSource<TContent, TMask>? source;
        private ICancellationToken? sourceAsCancelToken;
        /// <summary>
        /// Pool of locks that CreateTileLock reuses before allocating a new one.
        /// </summary>
        private ConcurrentQueue<CriticalSection> tileLockRecycleBin = [];

        private readonly int tileEdgeLog2;
        private readonly TileMathHelper tileMathHelper;
        private ITileCompressor<TContent>? tileCompressorContent;
        private ITileCompressor<TMask>? tileCompressorMask;
        /// <summary>
        /// Each slot holds either a finished tile or a lock object. A tile index addresses the same
        /// position here and in tileRefOwned, and Dispose tells the two kinds apart by type.
        /// </summary>
        private object[]? tilesOrLocks;
        /// <summary>
        /// Nonzero where this instance created the tile in the matching slot. Other slots may hold
        /// tiles owned elsewhere.
        /// </summary>
        private int[]? tileRefOwned;
        /// <summary>
        /// Delegate to CreateTileLock, built once in the constructor and then reused for every
        /// call.
        /// </summary>
        private readonly Func<CriticalSection> createTileLockFn;

        public int TileEdgeLog2 => this.tileEdgeLog2;

        internal Impl(
            IMaskedBitmapSource<TContent, TMask> source,
            int tileEdgeLog2 = 7)
            : this(source, tileEdgeLog2, TileCompressor<TContent>.Instance, TileCompressor<TMask>.Instance)
        {
        }

        internal Impl(
            IMaskedBitmapSource<TContent, TMask> source,
            int tileEdgeLog2,
            ITileCompressor<TContent> tileCompressorContent,
            ITileCompressor<TMask> tileCompressorMask)
        {
            // tileEdgeLog2 must be positive, so zero or a negative value fails here before any
            // source reference is taken.
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .IsNotNull(tileCompressorContent, nameof(tileCompressorContent))
                .IsNotNull(tileCompressorMask, nameof(tileCompressorMask))
                .IsPositive(tileEdgeLog2, nameof(tileEdgeLog2))
                .Check();

            // Takes a reference of its own so the source outlives the caller's handle. Dispose
            // releases it and sets it to null.
            this.source = source.CreateRefT<TContent, TMask>();
            // Null when the innermost source doesn't implement ICancellationToken;
            // IsCancellationRequested then stays false.
            this.sourceAsCancelToken = this.source.GetInnermostRef() as ICancellationToken;
            this.tileEdgeLog2 = tileEdgeLog2;
            this.tileMathHelper = new(((IMaskedBitmapSource)source).Size, this.tileEdgeLog2);
            this.tileCompressorContent = tileCompressorContent;
            this.tileCompressorMask = tileCompressorMask;
            // Both arrays get one entry per tile from the helper's count, so they stay
            // index-aligned.
            this.tilesOrLocks = new object[this.tileMathHelper.TileCount];
            this.tileRefOwned = new int[this.tileMathHelper.TileCount];
            this.createTileLockFn = CreateTileLock;

            // With finalization suppressed, cleanup runs only through an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            using var scope = Systrace.BeginEvent(disposing
                ? "TileCachedMaskedBitmapSource::Dispose"
                : "TileCachedMaskedBitmapSource::Finalize");

            if (disposing)
            {
                // Only dispose tiles that we actually created. the other slots may contain referenced tiles owned someone else.
                int[] tileRefOwned = this.tileRefOwned!;

                // Tiles are handed off to be freed without waiting. Lock objects and tiles not
                // created here map to null and are filtered out.
                DisposableUtil.FreeItemsAsync(
                    this.tilesOrLocks!.Select((tileOrLock, index) =>
                    {
                        if (tileOrLock is not IMaskedBitmap<TContent, TMask> tile)
                        {
                            return null;
                        }

                        // Volatile.Read makes sure a flag written from another thread is seen.
                        if (Volatile.Read(in tileRefOwned[index]) == 0)
                        {
                            return null;
                        }

                        return tile;
                    }).WhereNotNull());
            }

            if (disposing)
            {
                (this.source as IDisposable)?.Dispose();
            }

            // These fields are cleared on both paths. After this, Source, Size and HasContentMask
            // can no longer be used.
            this.source = null;
            this.sourceAsCancelToken = null;
            this.tilesOrLocks = null;
            this.tileRefOwned = null;
            this.tileCompressorContent = null;
            this.tileLockRecycleBin = null!;

            base.Dispose(disposing);
        }

        public IMaskedBitmapSource<TContent, TMask> Source => this.source!;

        IMaskedBitmapSource ITileCachedMaskedBitmapSource.Source => this.Source;

        public bool IsCancellationRequested => this.sourceAsCancelToken is not null && this.sourceAsCancelToken.IsCancellationRequested;

        public SizeInt32 Size => ((IMaskedBitmapSource)this.source!).Size;

        public bool HasContentMask => ((IMaskedBitmapSource)this.source!).HasContentMask;

        public void CopyPixels(
            RegionPtr<TContent> dstContent,
            RegionPtr<TMask>? dstMask,
            Point2Int32 srcOffset)
        {
            // A mask is optional, but when given it must match the content region's size.
            if (dstMask.HasValue)
            {
                RegionPtr.VerifyEqualSizes(dstContent, dstMask.Value);
            }

            // The source area read starts at srcOffset and spans the destination's size. For
            // example, offset (10,20) with a 100x50 destination covers x 10–110 and y 20–70.
            var inRect = new RectInt32(srcOffset, dstContent.Size);

            var renderRectFunc = new RenderRectFunc(this, dstContent, dstMask, srcOffset);
            // renderRectFunc is passed by in-reference, so the struct and its captured regions
            // aren't copied for each tile visited.
            this.tileMathHelper.EnumerateTilesClippedToSourceRect(
                inRect,
                in renderRectFunc);
        }

        public RefHandle<IMaskedBitmap<TContent, TMask>> GetTileHandle(int tileColumn, int tileRow)
        {
            return RefHandle.Create(GetTileImpl(tileColumn, tileRow), false);
        }

        private RefHandle<IMaskedBitmap<TContent, TMask>> CreateTile(Point2Int32 tileOffset)
        {
            // Both bitmaps are sized from this rectangle, so the new tile matches exactly the area
            // the helper assigns to this tile offset.
            RectInt32 srcBounds = this.tileMathHelper.GetSourceRectForTileOffset(tileOffset);

            // ClearMemory zeroes both buffers before the source writes into them.
            ILockedBitmap<TContent> lockedContent = BitmapAllocator.Allocate<TContent>(srcBounds.Size, BitmapAllocationOptions.ClearMemory);
            ILockedBitmap<TMask> lockedMask = BitmapAllocator.Allocate<TMask>(srcBounds.Size, BitmapAllocationOptions.ClearMemory);

            // Content and mask are read in a single call from the same source location, so the two
            // stay aligned.
            this.source!.CopyPixels(lockedContent.AsRegionPtr(), lockedMask.AsRegionPtr(), srcBounds.Location);

            // The variables go by ref because each compressor may swap its local for a shared
            // solid-color bitmap when every pixel is equal.
            this.tileCompressorContent!.CompressTile(ref lockedContent);
            this.tileCompressorMask!.CompressTile(ref lockedMask);

            var newTile = new MaskedBitmap<TContent, TMask>(srcBounds.Size);
            ((IMaskedBitmap<TContent, TMask>)newTile).SetContentBitmap(lockedContent);
            ((IMaskedBitmap<TContent, TMask>)newTile).SetMaskBitmap(lockedMask);

            // The local references are released only after both bitmaps have been handed to the
            // tile.
            lockedContent.Dispose();
            lockedMask.Dispose();

            // Created with true, unlike the handle GetTileHandle returns, since this tile was made
            // here.
            return RefHandle.Create<IMaskedBitmap<TContent, TMask>>(newTile, true);
        }

        private CriticalSection CreateTileLock()
        {
            if (this.tileLockRecycleBin.TryDequeue(out var recycledLock))
            {
                return recycledLock;
            }
            else
            {
                return new Win32CriticalSection();
            }
        }

        [SuppressMessage("Performance", "CA1815", Justification = "Not intended for comparison")]
        private readonly partial struct RenderRectFunc : IAction<RectInt32>
        {
            /// <summary>
            /// The owner whose tiles are read, the offset mapping destination to source, and the
            /// destination regions. The mask region is optional.
            /// </summary>
            private readonly Impl<TContent, TMask> owner;
            private readonly Point2Int32 sourceOffset;
            private readonly RegionPtr<TContent> dstContent;
            private readonly RegionPtr<TMask>? dstMask;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public RenderRectFunc(
                Impl<TContent, TMask> owner,
                RegionPtr<TContent> dstContent,
                RegionPtr<TMask>? dstMask,
                Point2Int32 sourceOffset)
            {
                this.owner = owner;
                this.sourceOffset = sourceOffset;
                this.dstContent = dstContent;
                this.dstMask = dstMask;
            }
        }
    }
#pragma warning restore SA1401 // Fields should be private
}
