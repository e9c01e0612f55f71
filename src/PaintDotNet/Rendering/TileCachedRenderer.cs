/*
 * Renders a source renderer through a grid of cached tiles. The constructor sizes per-tile arrays
 * from the tile math helper. Render turns the offset and destination size into a rectangle and
 * lets the helper enumerate it, clipped to the source, into a RenderRectFunc. CreateTile allocates
 * a tile, has the source render into it at the tile's location, and lets the compressor swap it
 * for a solid-color surface. Per-tile locks come from a recycle queue before new ones are made.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Threading;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Rendering
{
    internal sealed partial class TileCachedRenderer<TPixel>
        : RefTrackedObject
        , ITileCachedRenderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IRenderer<TPixel> source;

        private ISurfaceAllocator<TPixel> tileAllocator;

        private readonly int width;
        private readonly int height;
        private readonly int tileEdgeLog2;

        private readonly TileMathHelper tileMathHelper;

        private ITileCompressor<TPixel> tileCompressor;

        /// <summary>
        /// Each slot holds either a tile surface or another object such as a lock; Dispose frees a
        /// slot only when it holds an ISurfaceRef and its matching tileRefOwned entry is nonzero.
        /// </summary>
        private object[] tilesOrLocks;

        // 0 == false, otherwise true.
        private int[] tileRefOwned;

        /// <summary>
        /// Cached delegate to CreateTileLock, so passing it does not allocate a new delegate each
        /// time.
        /// </summary>
        private readonly Func<CriticalSection> createTileLockFn;

        public int Width => width;

        public int Height => height;

        public int TileEdgeLog2 => tileEdgeLog2;

        public TileCachedRenderer(IRenderer<TPixel> source, int tileEdgeLog2)
            : this(source, tileEdgeLog2, SurfaceAllocator.Get<TPixel>())
        {
        }

        internal TileCachedRenderer(IRenderer<TPixel> source, int tileEdgeLog2, ISurfaceAllocator<TPixel> tileAllocator)
            : this(source, tileEdgeLog2, tileAllocator, TileCompressor<TPixel>.Instance)
        {
        }

        internal TileCachedRenderer(IRenderer<TPixel> source, int tileEdgeLog2, ISurfaceAllocator<TPixel> tileAllocator, ITileCompressor<TPixel> tileCompressor)
        {
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .IsNotNull(tileAllocator, nameof(tileAllocator))
                .IsNotNull(tileCompressor, nameof(tileCompressor))
                .IsPositive(tileEdgeLog2, nameof(tileEdgeLog2))
                .Check();
            this.source = source;
            this.tileEdgeLog2 = tileEdgeLog2;
            this.tileAllocator = tileAllocator;

            width = this.source.Width;
            height = this.source.Height;

            tileMathHelper = new TileMathHelper(width, height, this.tileEdgeLog2);

            this.tileCompressor = tileCompressor;

            // Both arrays have one entry per tile and share the same indexing.
            tilesOrLocks = new object[tileMathHelper.TileCount];
            tileRefOwned = new int[tileMathHelper.TileCount];

            createTileLockFn = CreateTileLock;

            // Finalization is suppressed from construction on, so releasing owned tiles relies on
            // the disposing branch of Dispose.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            using (Systrace.BeginEvent(disposing ? "TileCachedRenderer::Dispose" : "TileCachedRenderer::Finalize"))
            {
                if (disposing)
                {
                    // Copied to a local because FreeItemsAsync may enumerate the Select lazily
                    // after the field is nulled below; the lambda must read the array, not the
                    // field.
                    var tileRefOwned = this.tileRefOwned;

                    // This has two advantages over recursively disposing each object.
                    // One is that it doesn't happen on the finalizer thread. The second is that perf tests have shown
                    // that Dispose'ing these ISurfaceRef<TPixel>s serially on the finalizer thread is actually
                    // slower than if we do it asynchronously with the threadpool.
                    DisposableUtil.FreeItemsAsync(
                        tilesOrLocks
                            .Select((tileOrLock, index) =>
                                tileOrLock is ISurfaceRef<TPixel> tileSurface && tileRefOwned[index] != 0
                                    ? tileSurface
                                    : null)
                            .WhereNotNull());
                }

                source = null;

                tilesOrLocks = null;
                this.tileRefOwned = null;

                tileAllocator = null;
                tileCompressor = null;

                tileLockRecycleBin = null;

                base.Dispose(disposing);
            }
        }

        public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            this.VerifyNotDisposed();

            // Example: renderOffset (100, 50) with a 64 by 32 dst gives a rectangle from x 100 to
            // 164 and y 50 to 82.
            var dstRect = new RectInt32(renderOffset, dst.Size);
            var rect = new RenderRectFunc(this, dst, renderOffset);
            // The struct is passed by in reference, so the callback state is not copied for the
            // call.
            tileMathHelper.EnumerateTilesClippedToSourceRect(dstRect, in rect);
        }

        private readonly partial struct RenderRectFunc
            : IAction<RectInt32>
        {
            private readonly TileCachedRenderer<TPixel> owner;
            private readonly Point2Int32 renderOffset;
            private readonly RegionPtr<TPixel> dst;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public RenderRectFunc(TileCachedRenderer<TPixel> owner, RegionPtr<TPixel> dst, Point2Int32 renderOffset)
            {
                this.owner = owner;
                this.renderOffset = renderOffset;
                this.dst = dst;
            }
        }

        public RefHandle<ISurfaceRef<TPixel>> GetTileTicket(int tileColumn, int tileRow)
        {
            // The handle wraps GetTileImpl's result with false, while CreateTile wraps its fresh
            // allocation with true.
            return RefHandle.Create(GetTileImpl(tileColumn, tileRow), false);
        }

        private RefHandle<ISurfaceRef<TPixel>> CreateTile(Point2Int32 tileOffset)
        {
            // The tile's bounds in source coordinates give both the allocation size and the render
            // origin.
            var tileBounds = tileMathHelper.GetSourceRectForTileOffset(tileOffset);

            // Allocate memory for the tile (no init since Render() will write every pixel)
            var tileSurf = RefHandle.Create(tileAllocator.Allocate(tileBounds.Size, BitmapAllocationOptions.DirtyMemory), true);
            // Rendering at tileBounds.Location makes the source write the pixels that belong at
            // the tile's place, starting at its top-left; CompressTile may then replace tileSurf
            // through its ref parameter, so the returned handle can differ from the one allocated.
            var tileSurfPtr = tileSurf.AsRegionPtr();

            // Render the tile
            source.Render(tileSurfPtr, tileBounds.Location);

            // Optimize/compress the tile if possible
            tileCompressor.CompressTile(ref tileSurf);

            // All done
            return tileSurf;
        }

        /// <summary>
        /// Pool of locks that CreateTileLock drains before it creates a new one.
        /// </summary>
        private ConcurrentQueue<CriticalSection> tileLockRecycleBin = [];

        private CriticalSection CreateTileLock()
        {
            if (tileLockRecycleBin.TryDequeue(out var locker))
            {
                return locker;
            }

            // This has been shown to be more efficient than ReaderWriterLock or ReaderWriterLockSlim
            return new Win32CriticalSection(0);
        }
    }
}
