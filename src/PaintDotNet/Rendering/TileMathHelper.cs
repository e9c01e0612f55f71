using CommunityToolkit.HighPerformance;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.Numerics;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Numerics.Tensors;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// This class performs all the source/tile coordinate math.
    /// </summary>
    internal sealed partial class TileMathHelper
    {
        private readonly int sourceWidth;
        private readonly int sourceHeight;
        private readonly RectInt32 sourceBounds;
        private readonly int tileEdgeLog2;
        private readonly int tileColumns;
        private readonly int tileRows;
        private BooleanRegion? tileRegion;

        public TileMathHelper(SizeInt32 sourceSize, int tileEdgeLog2)
            : this(sourceSize.width, sourceSize.height, tileEdgeLog2)
        {
        }

        public TileMathHelper(int sourceWidth, int sourceHeight, int tileEdgeLog2)
        {
            Validate.Begin()
                .IsGreaterThanOrEqualTo(sourceWidth, 1, nameof(sourceWidth))
                .IsGreaterThanOrEqualTo(sourceHeight, 1, nameof(sourceHeight))
                .IsNotNegative(tileEdgeLog2, nameof(tileEdgeLog2))
                .Check();

            this.sourceWidth = sourceWidth;
            this.sourceHeight = sourceHeight;
            this.tileEdgeLog2 = tileEdgeLog2;

            this.sourceBounds = new RectInt32(0, 0, this.sourceWidth, this.sourceHeight);

            SizeInt32 tileSize = GetTileSizeForSourceSize(new SizeInt32(sourceWidth, sourceHeight), this.tileEdgeLog2);
            this.tileColumns = tileSize.Width;
            this.tileRows = tileSize.Height;
        }

        private static SizeInt32 GetTileSizeForSourceSize(SizeInt32 sourceSize, int tileEdgeLog2)
        {
            int tileColumns = Int32Util.DivLog2RoundUp(sourceSize.Width, tileEdgeLog2);
            int tileRows = Int32Util.DivLog2RoundUp(sourceSize.Height, tileEdgeLog2);
            return new SizeInt32(tileColumns, tileRows);
        }

        public int SourceWidth => this.sourceWidth;
        public int SourceHeight => this.sourceHeight;
        public RectInt32 SourceBounds => this.sourceBounds;
        public int TileEdgeLog2 => this.tileEdgeLog2;
        public int TileEdge => 1 << this.tileEdgeLog2;
        public int TileColumns => this.tileColumns;
        public int TileRows => this.tileRows;
        public int TileCount => this.tileColumns * this.tileRows;
        public SizeInt32 TileSize => new(TileEdge, TileEdge);

        public RectInt32 TileBounds => new (0, 0, this.tileColumns, this.tileRows);

        public BooleanRegion TileRegion
        {
            get
            {
                return this.tileRegion ??= BooleanRegion.Create(this.TileBounds);
            }
        }

        public bool CheckSourcePoint(int x, int y)
        {
#if DEBUG
            Contract.Ensures((x >= 0 && x < this.sourceWidth && y >= 0 && y < this.sourceHeight) == Contract.Result<bool>());
#endif
            return x >= 0 && y >= 0 && x < this.sourceWidth && y < this.sourceHeight;
        }

        public void VerifySourcePoint(int x, int y)
        {
#if DEBUG
            Contract.Ensures(x >= 0 && x < this.sourceWidth && y >= 0 && y < this.sourceHeight);
#endif
            if (!CheckSourcePoint(x, y))
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        public bool CheckTileIndex(int index)
        {
#if DEBUG
            Contract.Ensures(index >= 0 && index < this.TileCount == Contract.Result<bool>());
#endif
            return index >= 0 && index < this.TileCount;
        }

        public void VerifyTileIndex(int index)
        {
#if DEBUG
            Contract.Ensures(index >= 0 && index < this.TileCount);
#endif
            if (!CheckTileIndex(index))
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        public bool CheckTileOffset(Point2Int32 offset)
        {
            return CheckTileOffset(offset.X, offset.Y);
        }

        public bool CheckTileOffset(int column, int row)
        {
#if DEBUG
            Contract.Ensures((column >= 0 && row >= 0 && column < this.tileColumns && row < this.tileRows) == Contract.Result<bool>());
#endif
            return column >= 0 && row >= 0 && column < this.tileColumns && row < this.tileRows;
        }

        public void VerifyTileOffset(Point2Int32 offset)
        {
            VerifyTileOffset(offset.X, offset.Y);    
        }

        public void VerifyTileOffset(int column, int row)
        {
#if DEBUG
            Contract.Ensures(column >= 0 && row >= 0 && column < this.tileColumns && row < this.tileRows);
#endif
            if (!CheckTileOffset(column, row))
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        public int MaxMipLevels
        {
            get
            {
                int wantedMipLevels = Int32Util.Log2(Math.Max(this.sourceWidth, this.sourceHeight)) - this.tileEdgeLog2 + 1;
                return Math.Max(1, wantedMipLevels);
            }
        }

        public int ConvertTileOffsetToTileIndex(Point2Int32 tileOffset)
        {
            Contract.Ensures(
                Contract.Result<int>() >= 0 &&
                Contract.Result<int>() < (this.TileColumns * this.TileRows) &&
                ConvertTileIndexToTileOffset(Contract.Result<int>()) == tileOffset);

            return ConvertTileOffsetToTileIndex(tileOffset.x, tileOffset.y);
        }

        public int ConvertTileOffsetToTileIndex(int column, int row)
        {
            Contract.Ensures(
                Contract.Result<int>() >= 0 &&
                Contract.Result<int>() < (this.TileColumns * this.TileRows) &&
                ConvertTileIndexToTileOffset(Contract.Result<int>()) == new Point2Int32(column, row));

            VerifyTileOffset(column, row);

            return (row * this.tileColumns) + column;
        }

        public Point2Int32 ConvertTileIndexToTileOffset(int index)
        {
            int column = index % this.tileColumns;
            int row = index / this.tileColumns;

            return new Point2Int32(column, row);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int ConvertSourceXToTileColumn(int x)
        {
            return x >> this.tileEdgeLog2;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int ConvertSourceYToTileRow(int y)
        {
            return y >> this.tileEdgeLog2;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2Int32 ConvertSourcePointToTileOffset(Point2Int32 sourcePt)
        {
            int tileColumn = ConvertSourceXToTileColumn(sourcePt.X);
            int tileRow = ConvertSourceYToTileRow(sourcePt.Y);

            return new Point2Int32(tileColumn, tileRow);
        }

        public BooleanRegion ConvertTileRegionToNewTileEdgeLog2(BooleanRegion tileRegion, int newTileEdgeLog2)
        {
            Contract.Requires(tileRegion.Bounds == this.TileBounds);

            Validate.IsNotNegative(newTileEdgeLog2, nameof(newTileEdgeLog2));

            using (Systrace.BeginEvent($"{nameof(TileMathHelper)}::{nameof(ConvertTileRegionToNewTileEdgeLog2)}"))
            {
                if (newTileEdgeLog2 > this.tileEdgeLog2)
                {
                    // If the new tile edge is bigger, it means that we are "minifying",
                    //  because we have larger area for each given tile region geometry.
                    int tileEdgeIncreaseLog2 = newTileEdgeLog2 - this.tileEdgeLog2;
                    return MinifyTileRegion(tileRegion, tileEdgeIncreaseLog2);
                }
                else if (newTileEdgeLog2 < this.tileEdgeLog2)
                {
                    // We are shrinking the tiles, so we are "magnifying".
                    int tileEdgeDecreaseLog2 = this.tileEdgeLog2 - newTileEdgeLog2;
                    return MagnifyTileRegion(tileRegion, tileEdgeDecreaseLog2);
                }
                else
                {
                    return tileRegion;
                }
            }
        }

        private BooleanRegion MinifyTileRegion(BooleanRegion tileRegion, int tileEdgeIncreaseLog2)
        {
            using (Systrace.BeginEvent($"{nameof(TileMathHelper)}::{nameof(MinifyTileRegion)}"))
            {
                IReadOnlyList<RectInt32> initialScans = tileRegion.GetScans();

                using PooledNativeList<RectInt32> tileScans = PooledNativeList<RectInt32>.Get(initialScans.Count);

                ScansHelpers.UnscaleNonNegativeRects(initialScans, 1 << tileEdgeIncreaseLog2, tileScans);

                return BooleanRegion.CreateFromNonOverlappingSortedScans(tileScans);
            }
        }

        private BooleanRegion MagnifyTileRegion(BooleanRegion tileRegion, int tileEdgeDecreaseLog2)
        {
            using (Systrace.BeginEvent($"{nameof(TileMathHelper)}::{nameof(MagnifyTileRegion)}"))
            {
                GeometryList geometry = tileRegion.GetGeometry();
                geometry.Freeze();

                IReadOnlyList<IReadOnlyList<Point2Double>> polygonList = geometry.GetPolygonList();
                PooledArrayList<PooledNativeList<Point2Double>> clonedPolygonList = PooledArrayList<PooledNativeList<Point2Double>>.Get();
                clonedPolygonList.Count = polygonList.Count;

                int newTileEdgeLog2 = this.tileEdgeLog2 - tileEdgeDecreaseLog2;
                SizeInt32 newTileSize = GetTileSizeForSourceSize(new (this.sourceWidth, this.sourceHeight), newTileEdgeLog2);

                var clampMax = Vector128.Create((double)newTileSize.Width, newTileSize.Height);

                for (int i = 0, nEnd = clonedPolygonList.Count; i < nEnd; i++)
                {
                    clonedPolygonList[i] = polygonList[i].ToPooledNativeList();
                    SpanHandle<Point2Double> clonedPolygon = clonedPolygonList[i].AcquireSpan();

                    try
                    {
                        var doublesSpan = clonedPolygon.Span.Cast<Point2Double, double>();

                        TensorPrimitives.Multiply<double>(
                            doublesSpan,
                            1 << tileEdgeDecreaseLog2,
                            doublesSpan);

                        var clampTargetSpan = doublesSpan.Cast<double, Vector128<double>>();
                        Operators.ClampNative.Invoke(clampTargetSpan, clampTargetSpan, Vector128<double>.Zero, clampMax);
                    }
                    finally
                    {
                        clonedPolygon.Dispose();
                    }
                }

                var newGeometry = new GeometryList(clonedPolygonList, true);
                newGeometry.Freeze();

                return BooleanRegion.Create(newGeometry);
            }
        }

        public RectInt32 GetTileRectCoveringSourceRect(RectInt32 sourceRect)
        {
            if (sourceRect.IsEmpty)
            {
                return RectInt32.Empty;
            }

            RectInt32 snappedRect = SnapSourceRectToTileEdges(sourceRect);

            if (snappedRect.IsEmpty)
            {
                return RectInt32.Empty;
            }

            int tileEdge = this.TileEdge;

            RectInt32 tileRect =
                RectInt32.FromEdges(
                    (snappedRect.Left + tileEdge - 1) >> this.tileEdgeLog2,
                    (snappedRect.Top + tileEdge - 1) >> this.tileEdgeLog2,
                    (snappedRect.Right + tileEdge - 1) >> this.tileEdgeLog2,
                    (snappedRect.Bottom + tileEdge - 1) >> this.tileEdgeLog2);

            return tileRect;
        }

        public RectInt32 GetSourceRectForTileOffset(Point2Int32 tileOffset)
        {
            return GetSourceRectForTileOffset(tileOffset.X, tileOffset.Y);
        }

        public RectInt32 GetSourceRectForTileOffset(int column, int row)
        {
            Contract.Ensures(Contract.Result<RectInt32>().Width <= this.TileEdge);
            Contract.Ensures(Contract.Result<RectInt32>().Height <= this.TileEdge);

            RectInt32 rectNoTrim = new RectInt32(
                column << this.tileEdgeLog2,
                row << this.tileEdgeLog2,
                1 << this.tileEdgeLog2,
                1 << this.tileEdgeLog2);

            return RectInt32.Intersect(this.sourceBounds, rectNoTrim);
        }

        public RectInt32 GetSourceRectForTileRect(RectInt32 tileRect)
        {
            RectInt32 rectNoTrim = RectInt32.FromEdges(
                tileRect.Left << this.tileEdgeLog2,
                tileRect.Top << this.tileEdgeLog2,
                tileRect.Right << this.tileEdgeLog2,
                tileRect.Bottom << this.tileEdgeLog2);

            return RectInt32.Intersect(this.sourceBounds, rectNoTrim);
        }

        public RectInt32 SnapSourceRectToTileEdges(RectInt32 sourceRect)
        {
            if (sourceRect.IsEmpty)
            {
                return RectInt32.Empty;
            }

            int left = Int32Util.RoundDownLog2N(sourceRect.X, this.tileEdgeLog2);
            int top = Int32Util.RoundDownLog2N(sourceRect.Y, this.tileEdgeLog2);
            int right = Int32Util.RoundUpLog2N(sourceRect.X + sourceRect.Width, this.tileEdgeLog2);
            int bottom = Int32Util.RoundUpLog2N(sourceRect.Y + sourceRect.Height, this.tileEdgeLog2);

            RectInt32 snappedRect = RectInt32.FromEdges(left, top, right, bottom);
            RectInt32 intersectedRect = RectInt32.Intersect(this.sourceBounds, snappedRect);

            return intersectedRect;
        }

        public IEnumerable<RectInt32> EnumerateTilesTouchingSourceRect(RectInt32 sourceRect)
        {
            if (!sourceRect.HasArea)
            {
                yield break;
            }

            int tileEdge = this.TileEdge;

            RectInt32 snappedRect = SnapSourceRectToTileEdges(sourceRect);
            int snappedRectRight = snappedRect.Right;
            int snappedRectBottom = snappedRect.Bottom;

            for (int top = snappedRect.Y; top < snappedRectBottom; top += tileEdge)
            {
                int bottom = Math.Min(snappedRectBottom, top + tileEdge);

                for (int left = snappedRect.X; left < snappedRectRight; left += tileEdge)
                {
                    int right = Math.Min(snappedRectRight, left + tileEdge);
                    RectInt32 rect = RectInt32.FromEdges(left, top, right, bottom);
                    yield return rect;
                }
            }
        }

        public void EnumerateTilesTouchingSourceRect<TReceiver>(
            RectInt32 sourceRect,
            in TReceiver receiver)
            where TReceiver : struct, IAction<RectInt32>
        {
            if (!sourceRect.HasArea)
            {
                return;
            }

            int tileEdge = this.TileEdge;

            RectInt32 snappedRect = SnapSourceRectToTileEdges(sourceRect);
            int snappedRectRight = snappedRect.Right;
            int snappedRectBottom = snappedRect.Bottom;

            for (int top = snappedRect.Y; top < snappedRectBottom; top += tileEdge)
            {
                int bottom = Math.Min(snappedRectBottom, top + tileEdge);

                for (int left = snappedRect.X; left < snappedRectRight; left += tileEdge)
                {
                    int right = Math.Min(snappedRectRight, left + tileEdge);
                    RectInt32 rect = RectInt32.FromEdges(left, top, right, bottom);
                    receiver.Invoke(rect);
                }
            }
        }

        private static IEnumerable<RectInt32> ClipTo(IEnumerable<RectInt32> rects, RectInt32 bounds)
        {
            foreach (RectInt32 rect in rects)
            {
                RectInt32 clippedRect = RectInt32.Intersect(rect, bounds);

                if (clippedRect.HasArea)
                {
                    yield return clippedRect;
                }
            }
        }

        public IEnumerable<RectInt32> EnumerateTilesClippedToSourceRect(RectInt32 sourceRect)
        {
            if (!sourceRect.HasArea)
            {
                return Array.Empty<RectInt32>();
            }

            IEnumerable<RectInt32> tileRects = EnumerateTilesTouchingSourceRect(sourceRect);
            return ClipTo(tileRects, sourceRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EnumerateTilesClippedToSourceRect<TReceiver>(
            RectInt32 sourceRect,
            in TReceiver receiver)
            where TReceiver : struct, IAction<RectInt32>
        {
            ClipToFunctor<TReceiver> functor = new(sourceRect, receiver);
            EnumerateTilesTouchingSourceRect(sourceRect, in functor);
        }

        private readonly struct ClipToFunctor<TReceiver>
            : IAction<RectInt32>
            where TReceiver : struct, IAction<RectInt32>
        {
            private readonly RectInt32 bounds;
            private readonly TReceiver receiver;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ClipToFunctor(RectInt32 bounds, TReceiver receiver)
            {
                this.bounds = bounds;
                this.receiver = receiver;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke(RectInt32 rect)
            {
                RectInt32 clippedRect = RectInt32.Intersect(rect, this.bounds);
                TReceiver receiver = this.receiver;
                receiver.Invoke(clippedRect);
            }
        }

        public readonly partial struct TileOffsetsEnumerable
            : IEnumerable<Point2Int32>
        {
            private readonly TileMathHelper tileMathHelper;
            private readonly TileRectEnumerable tileRectEnumerable;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal TileOffsetsEnumerable(TileMathHelper tileMathHelper, TileRectEnumerable tileRectEnumerable)
            {
                this.tileMathHelper = tileMathHelper;
                this.tileRectEnumerable = tileRectEnumerable;
            }

            IEnumerator<Point2Int32> IEnumerable<Point2Int32>.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            public struct Enumerator(TileMathHelper tileMathHelper, TileRectEnumerable.Enumerator tileRectEnumerator)
                : IEnumerator<Point2Int32>,
                  System.Collections.IEnumerator,
                  IDisposable
            {
                public readonly Point2Int32 Current
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    get
                    {
                        Point2Int32 sourcePt = tileRectEnumerator.Current.Location;
                        return tileMathHelper.ConvertSourcePointToTileOffset(sourcePt);
                    }
                }

                readonly object System.Collections.IEnumerator.Current => this.Current;

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public void Dispose()
                {
                    tileRectEnumerator.Dispose();
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public bool MoveNext() => tileRectEnumerator.MoveNext();

                void System.Collections.IEnumerator.Reset() => throw new NotSupportedException();
            }
        }

        public TileOffsetsEnumerable EnumerateTileOffsets()
        {
            TileRectEnumerable tileRectEnumerable = Tiling.EnumerateTiles(this.SourceBounds, this.tileEdgeLog2);
            return new TileOffsetsEnumerable(this, tileRectEnumerable);
        }

        public TileOffsetsEnumerable EnumerateTileOffsets(RectInt32 sourceRect)
        {
            if (!sourceRect.HasArea)
            {
                return default;
            }

            RectInt32 snappedSourceRect = SnapSourceRectToTileEdges(sourceRect);
            TileRectEnumerable tileRectEnumerable = Tiling.EnumerateTiles(snappedSourceRect, this.tileEdgeLog2);
            return new TileOffsetsEnumerable(this, tileRectEnumerable);
        }

        public IEnumerable<RectInt32> EnumerateTileRows()
        {
            return EnumerateTileRowsClippedToSourceRect(this.sourceBounds);
        }

        public IEnumerable<RectInt32> EnumerateTileRowsTouchingSourceRect(RectInt32 sourceRect)
        {
            if (!sourceRect.HasArea)
            {
                yield break;
            }

            int tileEdge = this.TileEdge;

            RectInt32 snappedRect = SnapSourceRectToTileEdges(sourceRect);
            int snappedRectBottom = snappedRect.Bottom;

            for (int top = snappedRect.Y; top < snappedRectBottom; top += tileEdge)
            {
                int bottom = Math.Min(snappedRectBottom, top + tileEdge);
                RectInt32 rect = RectInt32.FromEdges(snappedRect.X, top, snappedRect.X + snappedRect.Width, bottom);
                yield return rect;
            }
        }

        public IEnumerable<RectInt32> EnumerateTileRowsClippedToSourceRect(RectInt32 sourceRect)
        {
            if (!sourceRect.HasArea)
            {
                return Array.Empty<RectInt32>();
            }

            IEnumerable<RectInt32> rowRects = EnumerateTileRowsTouchingSourceRect(sourceRect);
            return ClipTo(rowRects, sourceRect);
        }

        public IEnumerable<RectInt32> EnumerateTiles()
        {
            return EnumerateTileOffsets().Select(to => GetSourceRectForTileOffset(to));
        }
    }
}
