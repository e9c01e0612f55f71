/*
 * Builds the move overlay from the move's changes and renders it tile by tile. The constructor
 * picks where the moved content comes from and works out the matrix that takes it to where it
 * lands. It then chooses between the nearest-pixel source defined here and the transformed content
 * renderer. For each tile, OnCopyPixelsImpl reads five packed buffers: the layer's pixels, the
 * emptying mask, the moved content, its own mask and the final selection mask. Every pixel is then
 * worked out through ComputePixel, and in the composited case the result is blended with the
 * pixels beneath. Cancellation is checked between these steps.
 */
using PaintDotNet.Canvas;
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Tools.Move;

/// <summary>
/// What the move overlay shows in place of the layer: the layer's pixels, emptied where the
/// moved content was taken from (the selection under the base transform, unless a copy stays
/// behind or the content is a pasted bitmap), with the moved content laid over them where it
/// lands, replacing them by its coverage (its own mask, clipped by the selection under the final
/// transform). The moved content comes from the layer (or the pasted bitmap) under the move's
/// transform: sampled at the nearest pixel when the interpolation is nearest neighbor (always for
/// a move by whole pixels), else through the transformed content renderer. The output is
/// straight (not premultiplied) RGBA in the document's colour space, 0 to 1.
/// </summary>
partial class MoveToolLayerOverlay
{
    /// <summary>
    /// Always the layer's own pixels, used for the part of the overlay the content does not
    /// replace; the moved content may come from elsewhere.
    /// </summary>
    private readonly IBitmapSource<ColorBgra32> baseSource;
    /// <summary>
    /// Tiles outside this rectangle never ask the moved-content source for pixels.
    /// </summary>
    private readonly RectInt32 contentClip;

    /// <summary>
    /// Fields are set in the order the later ones depend on. The source is set before the content
    /// source that reads it, and the profiles before the renderer context is asked for a
    /// transformed content context.
    /// </summary>
    public MoveToolLayerOverlay(
        BitmapLayer layer,
        IColorProfile displayProfile,
        IColorProfile displayProfileLinear,
        MoveToolChanges changes,
        RectInt32 contentClip,
        Result<IBitmapSource<ColorAlpha8>> viewSelectionMask,
        Result<IBitmapSource<ColorAlpha8>> opSelectionMask,
        int contentCacheTileEdgeLog2)
        : base(layer, GetAffectedBounds(layer.Bounds, changes), displayProfile.CreateRef())
    {
        this.activeLayer = layer;
        this.changes = changes;
        this.contentClip = contentClip;
        // The context is fetched or made for the changes' renderer context ID rather than created
        // fresh for each overlay.
        this.context = MoveToolLayerOverlayContext.GetOrCreate(changes.RendererContextID);
        this.baseSource = layer.CreateSource();

        bool isBitmapSource = changes.PixelSource == MoveToolPixelSource.Bitmap;
        // A pasted bitmap must be present when the pixel source is Bitmap; NotNull throws
        // otherwise.
        this.source = isBitmapSource ? changes.Bitmap.NotNull("changes.Bitmap") : this.baseSource;
        this.dstColorProfile = displayProfile.CreateRef();
        this.dstColorProfileLinear = displayProfileLinear.CreateRef();
        // Without a profile of its own, the content is taken to be in the display's profile. With
        // one, its linear form is derived from that profile rather than borrowed from the display.
        this.sourceColorProfile = (changes.ColorProfile ?? displayProfile).CreateRef();
        this.sourceColorProfileLinear = changes.ColorProfile is null
            ? displayProfileLinear.CreateRef()
            : DocumentHelpers.GetColorProfileLinearFromColorProfile(changes.ColorProfile);

        // Nothing is emptied behind a paste or a copy.
        this.lazyDeltaSelectionMask = isBitmapSource || changes.LeaveCopyBehind
            ? Result.New<IBitmapSource<ColorAlpha8>>(null!)
            : viewSelectionMask;
        // Unlike the delta mask, the final selection mask is kept for pastes and copies too.
        this.lazyFinalSelectionMask = opSelectionMask;

        // The pasted bitmap's pixels stand over the base bounds before the final transform; the
        // layer's stand there after the base transform.
        Matrix3x2Double contentMatrix = isBitmapSource || !changes.BaseTransform.HasInverse
            ? changes.FinalTransform
            : changes.BaseTransform.Inverse * changes.FinalTransform;
        // Pairs with contentMatrix. For the layer, the base transform is first undone, so a base
        // shift of (5,0) and a final shift of (8,0) move the content a further 3 pixels. A base
        // transform with no inverse falls back to the final transform alone.
        RectInt32 srcCoverageBounds = isBitmapSource
            ? new RectInt32(Point2Int32.Zero, this.source.Size)
            : changes.BaseTransform.Transform(changes.BaseBounds).Int32Bound;
        // The effective mode depends on the matrix as well as on the request, and it decides which
        // of the two sources below is built.
        MoveToolInterpolationMode interpolationMode = GetEffectiveInterpolationMode(changes.InterpolationMode, contentMatrix);

        if (ShouldUseTransformedContentRenderer(interpolationMode))
        {
            TransformedContentContext txContext = this.context.GetTransformedContentContext(
                this.source,
                this.sourceColorProfile,
                this.sourceColorProfileLinear,
                this.dstColorProfile,
                this.dstColorProfileLinear);

            // Antialiasing follows the selection rendering quality, and blending happens in linear
            // light only when the tool's gamma mode is Linear.
            this.sourceTx = new TransformedContentSource(
                layer.Size,
                txContext,
                srcCoverageBounds,
                contentMatrix,
                interpolationMode.ToAffineTransform2DInterpolationMode2(),
                changes.SelectionRenderingQuality == SelectionRenderingQuality.Antialiased,
                changes.GammaMode == ToolGammaMode.Linear ? GammaMode.Linear : GammaMode.Companded);
        }
        else
        {
            // Layer content is masked by the view selection here. A paste passes no mask and so is
            // covered wherever its pixels are.
            this.sourceTx = new NearestNeighborContentSource(
                layer.Size,
                this.source,
                srcCoverageBounds,
                contentMatrix,
                isBitmapSource ? default : viewSelectionMask);
        }

        // Either field is null when the chosen source does not implement that interface.
        this.sourceTxCancellable = this.sourceTx as ICancellable;
        this.sourceTxCancelToken = this.sourceTx as ICancellationToken;
    }

    /// <summary>
    /// The pixels the overlay may change: where the content was taken from and where it lands,
    /// within the layer.
    /// </summary>
    internal static RectInt32 GetAffectedBounds(RectInt32 layerBounds, MoveToolChanges changes)
    {
        // For example, content taken from (10,10) with size 20×20 and drawable at most over
        // (50,50) with size 20×20 gives a union at (10,10) of size 60×60. That union is then
        // clipped to the layer, so any part moved past the layer's edge is dropped.
        RectInt32 sourceBounds = changes.BaseTransform.Transform(changes.BaseBounds).Int32Bound;
        return RectInt32.Intersect(RectInt32.Union(sourceBounds, changes.GetMaxRenderBounds()), layerBounds);
    }

    private unsafe void OnCopyPixelsImpl<TBlendFunc>(
        RegionPtr<ColorRgba128Float> output,
        RegionPtr<ColorRgba128Float> dst,
        Point2Int32 sourceOffset,
        bool isComposited,
        TBlendFunc blendFunc)
        where TBlendFunc : IVector4FloatBinaryFunc
    {
        // Each buffer is packed at the tile's width with no row padding. All of them start zeroed,
        // so a buffer left unfilled means transparent content or a mask of 0.
        int width = output.Width;
        int height = output.Height;
        int count = width * height;
        ColorBgra32[] baseContent = new ColorBgra32[count];
        ColorAlpha8[] baseMask = new ColorAlpha8[count];
        ColorBgra32[] txContent = new ColorBgra32[count];
        ColorAlpha8[] txMask = new ColorAlpha8[count];
        ColorAlpha8[] finalMask = new ColorAlpha8[count];
        RectInt32 outputRect = new RectInt32(sourceOffset, new SizeInt32(width, height));

        fixed (ColorBgra32* pBaseContent = baseContent)
        fixed (ColorAlpha8* pBaseMask = baseMask)
        fixed (ColorBgra32* pTxContent = txContent)
        fixed (ColorAlpha8* pTxMask = txMask)
        fixed (ColorAlpha8* pFinalMask = finalMask)
        {
            RegionPtr<ColorBgra32> baseContentRegion = new(pBaseContent, width, height, width * sizeof(ColorBgra32));
            RegionPtr<ColorAlpha8> baseMaskRegion = new(pBaseMask, width, height, width);
            RegionPtr<ColorBgra32> txContentRegion = new(pTxContent, width, height, width * sizeof(ColorBgra32));
            RegionPtr<ColorAlpha8> txMaskRegion = new(pTxMask, width, height, width);
            RegionPtr<ColorAlpha8> finalMaskRegion = new(pFinalMask, width, height, width);

            ThrowIfCancellationRequested();
            this.baseSource.CopyPixels(baseContentRegion, sourceOffset);

            // With no delta mask, baseMask stays 0 and nothing of the layer is emptied.
            if (this.lazyDeltaSelectionMask.Value is IBitmapSource<ColorAlpha8> deltaMask)
            {
                deltaMask.CopyPixels(baseMaskRegion, sourceOffset);
            }

            // The moved content is rendered only where it is worth it (within the content clip);
            // elsewhere its coverage stays 0.
            RectInt32 txRect = RectInt32.Intersect(outputRect, this.contentClip);

            if (txRect.Width > 0 && txRect.Height > 0)
            {
                ThrowIfCancellationRequested();
                // The slice is the clipped rectangle made relative to the tile. With sourceOffset
                // (100,200), a 64×64 tile and a clip starting at x = 120, txRect is
                // (120,200,44,64) and the slice is (20,0,44,64).
                RectInt32 txSlice = new RectInt32(txRect.X - sourceOffset.X, txRect.Y - sourceOffset.Y, txRect.Width, txRect.Height);
                this.sourceTx.CopyPixels(txContentRegion.Slice(txSlice), txMaskRegion.Slice(txSlice), txRect.Location);
            }

            if (this.lazyFinalSelectionMask.Value is IBitmapSource<ColorAlpha8> opMask)
            {
                opMask.CopyPixels(finalMaskRegion, sourceOffset);
            }
            else
            {
                // Without a final selection mask, the content is limited only by its own mask.
                finalMaskRegion.Fill(ColorAlpha8.Opaque);
            }

            ThrowIfCancellationRequested();

            // The composited path also blends the result with dst; the other path writes the
            // overlay's pixels alone.
            if (isComposited)
            {
                OnCopyPixelsCompositedBgra32Alpha8ToRgba128Alpha32Float(output, dst, baseContentRegion, baseMaskRegion, txContentRegion, txMaskRegion, finalMaskRegion, blendFunc);
            }
            else
            {
                OnCopyPixelsBgra32Alpha8ToRgba128Alpha32Float(output, baseContentRegion, baseMaskRegion, txContentRegion, txMaskRegion, finalMaskRegion);
            }
        }
    }

    /// <summary>
    /// One generic loop serves every pixel format, because each loader turns its element into
    /// floats. The coverage passed to ComputePixel is the content's own mask times the final mask,
    /// so either being 0 leaves the base pixel showing.
    /// </summary>
    private static unsafe void OnCopyPixelsImplT<
        TBaseContent, TBaseContentLoader,
        TBaseMask, TBaseMaskLoader,
        TSourceTxContent, TSourceTxContentLoader,
        TSourceTxMask, TSourceTxMaskLoader,
        TFinalMask, TFinalMaskLoader>(
        RegionPtr<ColorRgba128Float> outputRegion,
        RegionPtr<TBaseContent> baseContentRegion,
        RegionPtr<TBaseMask> baseMaskRegion,
        RegionPtr<TSourceTxContent> sourceTxContentRegion,
        RegionPtr<TSourceTxMask> sourceTxMaskRegion,
        RegionPtr<TFinalMask> finalMaskRegion)
        where TBaseContent : unmanaged
        where TBaseContentLoader : IVector4FloatLoader<TBaseContent>
        where TBaseMask : unmanaged
        where TBaseMaskLoader : IFloatLoader<TBaseMask>
        where TSourceTxContent : unmanaged
        where TSourceTxContentLoader : IVector4FloatLoader<TSourceTxContent>
        where TSourceTxMask : unmanaged
        where TSourceTxMaskLoader : IFloatLoader<TSourceTxMask>
        where TFinalMask : unmanaged
        where TFinalMaskLoader : IFloatLoader<TFinalMask>
    {
        for (int y = 0; y < outputRegion.Height; ++y)
        {
            ColorRgba128Float* pOutput = RowOf(outputRegion, y);
            TBaseContent* pBase = RowOf(baseContentRegion, y);
            TBaseMask* pBaseMask = RowOf(baseMaskRegion, y);
            TSourceTxContent* pTx = RowOf(sourceTxContentRegion, y);
            TSourceTxMask* pTxMask = RowOf(sourceTxMaskRegion, y);
            TFinalMask* pFinalMask = RowOf(finalMaskRegion, y);

            for (int x = 0; x < outputRegion.Width; ++x)
            {
                pOutput[x] = ComputePixel(
                    TBaseContentLoader.LoadVector128(pBase + x),
                    TBaseMaskLoader.Load1(pBaseMask + x),
                    TSourceTxContentLoader.LoadVector128(pTx + x),
                    TSourceTxMaskLoader.Load1(pTxMask + x) * TFinalMaskLoader.Load1(pFinalMask + x));
            }
        }
    }

    /// <summary>
    /// As OnCopyPixelsImplT, with each pixel then combined with the pixel under it (dst) by the
    /// blend function (dst first, this overlay's pixel second).
    /// </summary>
    private static unsafe void OnCopyPixelsCompositedImplT<
        TBaseContent, TBaseContentLoader,
        TBaseMask, TBaseMaskLoader,
        TSourceTxContent, TSourceTxContentLoader,
        TSourceTxMask, TSourceTxMaskLoader,
        TFinalMask, TFinalMaskLoader,
        TBlendFunc>(
        RegionPtr<ColorRgba128Float> outputRegion,
        RegionPtr<ColorRgba128Float> dstRegion,
        RegionPtr<TBaseContent> baseContentRegion,
        RegionPtr<TBaseMask> baseMaskRegion,
        RegionPtr<TSourceTxContent> sourceTxContentRegion,
        RegionPtr<TSourceTxMask> sourceTxMaskRegion,
        RegionPtr<TFinalMask> finalMaskRegion,
        TBlendFunc blendFunc)
        where TBaseContent : unmanaged
        where TBaseContentLoader : IVector4FloatLoader<TBaseContent>
        where TBaseMask : unmanaged
        where TBaseMaskLoader : IFloatLoader<TBaseMask>
        where TSourceTxContent : unmanaged
        where TSourceTxContentLoader : IVector4FloatLoader<TSourceTxContent>
        where TSourceTxMask : unmanaged
        where TSourceTxMaskLoader : IFloatLoader<TSourceTxMask>
        where TFinalMask : unmanaged
        where TFinalMaskLoader : IFloatLoader<TFinalMask>
        where TBlendFunc : IVector4FloatBinaryFunc
    {
        // Writes the overlay's pixels into output first, then blends each of them with dst and
        // overwrites it in place.
        OnCopyPixelsImplT<
            TBaseContent, TBaseContentLoader,
            TBaseMask, TBaseMaskLoader,
            TSourceTxContent, TSourceTxContentLoader,
            TSourceTxMask, TSourceTxMaskLoader,
            TFinalMask, TFinalMaskLoader>(
            outputRegion,
            baseContentRegion,
            baseMaskRegion,
            sourceTxContentRegion,
            sourceTxMaskRegion,
            finalMaskRegion);

        for (int y = 0; y < outputRegion.Height; ++y)
        {
            ColorRgba128Float* pOutput = RowOf(outputRegion, y);
            ColorRgba128Float* pDst = RowOf(dstRegion, y);

            for (int x = 0; x < outputRegion.Width; ++x)
            {
                Vector128<float> result = blendFunc.Invoke(Vector128.Load((float*)(pDst + x)), Vector128.Load((float*)(pOutput + x)));
                result.Store((float*)(pOutput + x));
            }
        }
    }

    private static unsafe T* RowOf<T>(RegionPtr<T> region, int y)
        where T : unmanaged
    {
        // Computes the row start in bytes. y is widened to nint before the multiply so that a
        // large row index times the stride is not worked out in int.
        return (T*)((byte*)region.Ptr + ((nint)y * region.Stride));
    }

    /// <summary>
    /// One pixel (straight RGBA in, straight RGBA out): the base emptied by its mask, then the
    /// moved content over it in proportion to its coverage, worked out premultiplied.
    /// </summary>
    internal static ColorRgba128Float ComputePixel(Vector128<float> baseColor, float baseMask, Vector128<float> contentColor, float contentCoverage)
    {
        // As an example, base alpha 1 with baseMask 0.5 gives baseAlpha 0.5. Content alpha 1 at
        // coverage 0.5 then gives alpha 0.5 × 0.5 + 1 × 0.5 = 0.75, base weight 0.25 / 0.75 = 1/3
        // and content weight 0.5 / 0.75 = 2/3.
        float baseAlpha = baseColor.GetElement(3) * (1f - baseMask);
        float contentAlpha = contentColor.GetElement(3);
        float alpha = (baseAlpha * (1f - contentCoverage)) + (contentAlpha * contentCoverage);

        // A fully transparent result is returned as all zeros, which also keeps the division below
        // from dividing by zero.
        if (alpha <= 0f)
        {
            return new ColorRgba128Float(0, 0, 0, 0);
        }

        // Each weight is that part's share of the final alpha. The two add up to 1, so the colour
        // comes out straight (not premultiplied).
        float baseWeight = baseAlpha * (1f - contentCoverage) / alpha;
        float contentWeight = contentAlpha * contentCoverage / alpha;
        return new ColorRgba128Float(
            (baseColor.GetElement(0) * baseWeight) + (contentColor.GetElement(0) * contentWeight),
            (baseColor.GetElement(1) * baseWeight) + (contentColor.GetElement(1) * contentWeight),
            (baseColor.GetElement(2) * baseWeight) + (contentColor.GetElement(2) * contentWeight),
            alpha);
    }

    /// <summary>
    /// The content under an affine transform, each pixel taken from the source pixel its centre
    /// maps back to; the mask is the coverage of the source area there (its pixels within the
    /// coverage bounds, times the source mask where one is given).
    /// </summary>
    private sealed class NearestNeighborContentSource
        : CancellableMaskedBitmapSourceBgra32Base
    {
        private readonly IBitmapSource<ColorBgra32> source;
        private readonly RectInt32 srcCoverageBounds;
        private readonly Matrix3x2Double inverse;
        private readonly Result<IBitmapSource<ColorAlpha8>>? lazySourceMask;

        public NearestNeighborContentSource(
            SizeInt32 size,
            IBitmapSource<ColorBgra32> source,
            RectInt32 srcCoverageBounds,
            Matrix3x2Double matrix,
            Result<IBitmapSource<ColorAlpha8>>? lazySourceMask)
            : base(size, enableRealizations: true)
        {
            // Every pixel is found by mapping back through the inverse, so a transform without one
            // is refused.
            if (!matrix.HasInverse)
            {
                throw new ArgumentException("the transform has no inverse", nameof(matrix));
            }

            this.source = source;
            // Clipped to the source's own size so the reads below stay inside it.
            this.srcCoverageBounds = RectInt32.Intersect(srcCoverageBounds, new RectInt32(Point2Int32.Zero, source.Size));
            this.inverse = matrix.Inverse;
            this.lazySourceMask = lazySourceMask;
        }

        protected override unsafe void OnCopyPixels(RegionPtr<ColorBgra32> dstContent, RegionPtr<ColorAlpha8>? dstMask, Point2Int32 renderOffset)
        {
            RectInt32 coverage = this.srcCoverageBounds;

            if (coverage.Width <= 0 || coverage.Height <= 0)
            {
                // With nothing to sample, the whole region comes out transparent with a mask of 0.
                dstContent.Clear();
                dstMask?.Clear();
                return;
            }

            // The source pixels and their mask over the coverage bounds, read once.
            int srcWidth = coverage.Width;
            int srcHeight = coverage.Height;
            ColorBgra32[] srcPixels = new ColorBgra32[srcWidth * srcHeight];
            // The mask buffer exists only when a mask source is given and its lazy value is not
            // null. Otherwise every sampled pixel counts as fully covered.
            ColorAlpha8[]? srcMask = this.lazySourceMask?.Value is not null ? new ColorAlpha8[srcWidth * srcHeight] : null;

            fixed (ColorBgra32* pSrc = srcPixels)
            {
                // Read once per call into a packed buffer indexed from the coverage's corner, so
                // the per-pixel loop below only does arithmetic.
                this.source.CopyPixels(new RegionPtr<ColorBgra32>(pSrc, srcWidth, srcHeight, srcWidth * sizeof(ColorBgra32)), coverage.Location);
            }

            if (srcMask is not null)
            {
                fixed (ColorAlpha8* pSrcMask = srcMask)
                {
                    this.lazySourceMask!.Value!.CopyPixels(new RegionPtr<ColorAlpha8>(pSrcMask, srcWidth, srcHeight, srcWidth), coverage.Location);
                }
            }

            for (int y = 0; y < dstContent.Height; ++y)
            {
                ThrowIfCancellationRequested();
                ColorBgra32* pContentRow = RowOf(dstContent, y);
                ColorAlpha8* pMaskRow = dstMask is RegionPtr<ColorAlpha8> mask ? RowOf(mask, y) : null;

                for (int x = 0; x < dstContent.Width; ++x)
                {
                    // Maps the pixel's centre back into the source and takes the floor. For
                    // example, with a translation of +3 the destination pixel at x = 5 has its
                    // centre at 5.5, which maps to 2.5 and so picks source column 2, counted from
                    // coverage.X.
                    Point2Double srcPoint = this.inverse.Transform(new Point2Double(renderOffset.X + x + 0.5, renderOffset.Y + y + 0.5));
                    int sx = (int)Math.Floor(srcPoint.X) - coverage.X;
                    int sy = (int)Math.Floor(srcPoint.Y) - coverage.Y;

                    // A centre that maps outside the coverage gives a transparent pixel with a
                    // mask of 0.
                    if (sx < 0 || sy < 0 || sx >= srcWidth || sy >= srcHeight)
                    {
                        pContentRow[x] = default;

                        if (pMaskRow is not null)
                        {
                            pMaskRow[x] = default;
                        }

                        continue;
                    }

                    int index = (sy * srcWidth) + sx;
                    pContentRow[x] = srcPixels[index];

                    if (pMaskRow is not null)
                    {
                        // With no source mask, every pixel inside the coverage is fully covered.
                        pMaskRow[x] = srcMask is not null ? srcMask[index] : ColorAlpha8.Opaque;
                    }
                }
            }
        }
    }
}
