/*
 * Caches a bitmap source as a grid of tiles. The tile size comes from tileEdgeLog2 through
 * TileMathHelper. One object slot per tile holds a tile bitmap or another value, and a parallel
 * int array marks which tiles this cache frees on dispose. A pixel copy hands the requested
 * rectangle and a RenderRectFunc to the helper's clipped tile enumeration. Tile locks are taken
 * from a recycle queue first. Nested solid-color types serve tiles from SolidColorBitmapCache
 * instead.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging
{
    internal sealed partial class TileCachedBitmapSource<
        TPixel>
        : BitmapSourceBase<TPixel>,
        ITileCachedBitmapSource<TPixel>,
        IBitmapSourceMetadataOnlyTransform<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Holds a reference taken in the constructor and freed in Dispose. The Source property
        /// assumes this field is not yet null.
        /// </summary>
        private IBitmapSource<TPixel>? source;

        /// <summary>
        /// Must be positive, as the constructor checks.
        /// </summary>
        private readonly int tileEdgeLog2;
        public int TileEdgeLog2 => this.tileEdgeLog2;

        private readonly PaintDotNet.Rendering.TileMathHelper tileMathHelper;

        private ITileCompressor<TPixel>? tileCompressor;

        /// <summary>
        /// Has one slot per tile. Dispose treats a slot as a tile only when it is an
        /// ILockedBitmap&lt;TPixel&gt;, and skips other values.
        /// </summary>
        private object?[]? tilesOrLocks;

        /// <summary>
        /// Parallel to tilesOrLocks. Dispose frees a slot's tile only when its entry here is
        /// nonzero, and it reads the entry with Volatile.Read.
        /// </summary>
        private int[]? tileRefOwned;

        /// <summary>
        /// Uses the shared TileCompressor&lt;TPixel&gt;.Instance.
        /// </summary>
        private TileCachedBitmapSource(IBitmapSource<TPixel> source, int tileEdgeLog2)
            : this(source, tileEdgeLog2, TileCompressor<TPixel>.Instance)
        {
        }

        private TileCachedBitmapSource(
            IBitmapSource<TPixel> source,
            int tileEdgeLog2,
            ITileCompressor<TPixel> tileCompressor)
            : base(source.Size)
        {
            // Rejects a null source, a null compressor, or a tileEdgeLog2 of zero or less before
            // any field is assigned.
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .IsNotNull(tileCompressor, nameof(tileCompressor))
                .IsPositive(tileEdgeLog2, nameof(tileEdgeLog2))
                .Check();

            // Holds a separate reference, which Dispose releases through DisposableUtil.Free.
            this.source = source.CreateRefT<TPixel>();
            this.tileEdgeLog2 = tileEdgeLog2;
            this.tileMathHelper = new TileMathHelper(source.Size, this.tileEdgeLog2);
            this.tileCompressor = tileCompressor;

            // Both arrays get one entry per tile, as TileMathHelper counts them.
            this.tilesOrLocks = new object[this.tileMathHelper.TileCount];
            this.tileRefOwned = new int[this.tileMathHelper.TileCount];
            // The delegate is created once here, so the method-group conversion does not allocate
            // on every use.
            this.createTileLockFn = CreateTileLock;

            // With finalization suppressed, cleanup depends on an explicit Dispose call.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            using BeginEventScope dtor = Systrace.BeginEvent(disposing ? "TileCachedBitmapSource::Dispose" : "TileCachedBitmapSource::Finalize");

            if (disposing)
            {
                // The Select lambda is lazy and may run after the field is set to null below, so
                // the lambda captures this local copy.
                int[]? tileRefOwned = this.tileRefOwned;

                DisposableUtil.FreeItemsAsync(
                    this.tilesOrLocks!
                        .Select((tileOrLock, index) =>
                        {
                            ILockedBitmap<TPixel>? tile = tileOrLock as ILockedBitmap<TPixel>;
                            if (tile is null)
                            {
                                return null;
                            }

                            // Tiles whose ownership entry is zero are not freed here.
                            if (Volatile.Read(in tileRefOwned![index]) == 0)
                            {
                                return null;
                            }

                            return tile;
                        })
                        .WhereNotNull());
            }

            // The source is released on both the disposing and the finalizing paths. After that,
            // the arrays, the compressor and the lock queue are dropped.
            DisposableUtil.Free(ref this.source, disposing);
            this.tilesOrLocks = null;
            this.tileRefOwned = null;
            this.tileCompressor = null;
            this.tileLockRecycleBin = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// A request for a plain IBitmapSource&lt;TPixel&gt; proxy is turned into a request for
        /// ITileCachedBitmapSource&lt;TPixel&gt;. All other interface types pass through unchanged.
        /// </summary>
        private protected override IObjectRefProxy? TryCreateProxy(Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            if (interfaceType == typeof(IBitmapSource<TPixel>))
            {
                return base.TryCreateProxy(typeof(ITileCachedBitmapSource<TPixel>), proxyOptions);
            }
            else
            {
                return base.TryCreateProxy(interfaceType, proxyOptions);
            }
        }

        #region BitmapSource implementation
        /// <summary>
        /// Carries the owner, the destination region and the source offset that each enumerated
        /// tile rectangle is drawn with.
        /// </summary>
        private readonly struct RenderRectFunc
            : IAction<RectInt32>
        {
            private readonly TileCachedBitmapSource<TPixel> owner;
            private readonly Point2Int32 renderOffset;
            private readonly RegionPtr<TPixel> dst;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public RenderRectFunc(TileCachedBitmapSource<TPixel> owner, RegionPtr<TPixel> dst, Point2Int32 renderOffset)
            {
                this.owner = owner;
                this.renderOffset = renderOffset;
                this.dst = dst;
            }
        }

        protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            // Maps dst onto source space starting at srcOffset. For example, a 64x32 dst at (100,
            // 50) covers source x 100 to 164 and y 50 to 82.
            RectInt32 srcRect = new RectInt32(srcOffset, dst.Size);
            RenderRectFunc renderRectFn = new RenderRectFunc(this, dst, srcOffset);
            this.tileMathHelper.EnumerateTilesClippedToSourceRect(srcRect, in renderRectFn);
        }
        #endregion

        #region BitmapSource Internals
        public IBitmapSource<TPixel> Source => this.source!;

        public RefHandle<ILockedBitmap<TPixel>> GetTileHandle(int tileColumn, int tileRow)
        {
            // Wraps the tile returned by GetTileImpl in a RefHandle.
            return RefHandle.Create(this.GetTileImpl(tileColumn, tileRow), false);
        }

        private readonly Func<CriticalSection> createTileLockFn;

        private ConcurrentQueue<CriticalSection> tileLockRecycleBin = new ConcurrentQueue<CriticalSection>();
        /// <summary>
        /// Reuses a queued critical section when one is available, and otherwise creates a new
        /// Win32CriticalSection. ConcurrentQueue lets concurrent callers dequeue without more
        /// locking.
        /// </summary>
        private CriticalSection CreateTileLock()
        {
            if (this.tileLockRecycleBin.TryDequeue(out CriticalSection? tileLock))
            {
                return tileLock;
            }
            else
            {
                return new Win32CriticalSection();
            }
        }

        /// <summary>
        /// Offers the same tile API for a bitmap of one color. A tile holds no per-tile state and
        /// is fetched from the shared solid-color cache.
        /// </summary>
        private class SolidColorTransformImpl
            : SolidColorBitmapSource<TPixel>,
            ITileCachedBitmapSource<TPixel>,
            IBitmapSourceTransform<TPixel>
        {
            private IBitmapSource<TPixel>? source;

            public SolidColorTransformImpl(SizeInt32 size, TPixel color, int tileEdgeLog2, IBitmapSource<TPixel> source)
                : base(size, color)
            {
                // Holds its own reference to the source, which Dispose releases.
                this.source = source.CreateRefT<TPixel>();
                this.tileEdgeLog2 = tileEdgeLog2;
                this.tileMathHelper = new TileMathHelper(size, this.tileEdgeLog2);
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.source, disposing);
                base.Dispose(disposing);
            }

            public IBitmapSource<TPixel> Source => this.source!;

            private readonly int tileEdgeLog2;
            public int TileEdgeLog2 => this.tileEdgeLog2;

            private readonly TileMathHelper tileMathHelper;

            public RefHandle<ILockedBitmap<TPixel>> GetTileHandle(int tileColumn, int tileRow)
            {
                // The cached bitmap is sized to this tile's rectangle in source space, so it
                // matches that tile's dimensions.
                RectInt32 tileSourceRect = this.tileMathHelper.GetSourceRectForTileOffset(tileColumn, tileRow);
                SizeInt32 tileSourceSize = tileSourceRect.Size;
                TPixel color = this.Color;

                return SolidColorBitmapCache.Get<TPixel>(tileSourceSize, color).Cast<ILockedBitmap<TPixel>>();
            }

            /// <summary>
            /// A clip becomes another solid-color transform of the clip's size, with the same color
            /// and tile edge, and this object as its source.
            /// </summary>
            protected override IBitmapSource<TPixel> OnCreateClipper(RectInt32 rect)
            {
                return new TileCachedBitmapSource<TPixel>.SolidColorTransformImpl(
                    rect.Size,
                    Color,
                    tileEdgeLog2,
                    this);
            }
        }

        /// <summary>
        /// Adds the metadata-only transform interface to the solid-color implementation and
        /// inherits everything else.
        /// </summary>
        private sealed class SolidColorMetadataOnlyTransformImpl
            : SolidColorTransformImpl,
            IBitmapSourceMetadataOnlyTransform<TPixel>
        {
            public SolidColorMetadataOnlyTransformImpl(SizeInt32 size, TPixel color, int tileEdgeLog2, IBitmapSource<TPixel> source)
                : base(size, color, tileEdgeLog2, source)
            {
            }
        }
        #endregion
    }
}
