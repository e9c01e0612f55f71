/*
 * Renders the layer as it looks while the move tool transforms part of it, by combining the base
 * layer content and mask, the transformed content and its mask, and the final selection mask into
 * floating-point RGBA output. Both the plain copy path and the composited path go through one
 * shared generic implementation. A flag tells that implementation whether to blend into a
 * destination region. The transformed source has its own cancellation, and cancelling the overlay
 * is passed on to it. Static helpers choose the effective interpolation mode and the tile size
 * from whether the transformed-content renderer will be used.
 */
using PaintDotNet.Canvas;
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.Numerics;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Tools.Move;

internal sealed partial class MoveToolLayerOverlay
    : DocumentBitmapLayerOverlay,
    IBitmapLayerToolLayerOverlay<MoveTool, MoveToolChanges>,
    ICompositableBitmapSource
{
    /// <summary>
    /// Falls back to nearest neighbor when the transform only shifts by whole pixels. No resampling
    /// is needed then.
    /// </summary>
    public static MoveToolInterpolationMode GetEffectiveInterpolationMode(
        MoveToolInterpolationMode interpolationMode,
        Matrix3x2Double finalTransform)
    {
        // Example: a translation of (3, -2) maps each source pixel exactly onto one target pixel,
        // so any requested mode gives the same result as NearestNeighbor.
        return finalTransform.IsIntegerTranslation
            ? MoveToolInterpolationMode.NearestNeighbor
            : interpolationMode;
    }

    /// <summary>
    /// Returns the tile edge as a base-2 exponent. The fixed 7 used for nearest neighbor means 2^7
    /// = 128-pixel tile edges. Other modes defer to TransformedContentSource, which may pick a
    /// different size depending on whether a hardware device is allowed.
    /// </summary>
    public static int GetRecommendedTileEdgeLog2(
        MoveToolInterpolationMode interpolationMode,
        bool allowHardwareDevice)
    {
        return ShouldUseTransformedContentRenderer(interpolationMode)
            ? TransformedContentSource.GetRecommendedTileEdgeLog2(allowHardwareDevice)
            : 7;
    }

    private static bool ShouldUseTransformedContentRenderer(MoveToolInterpolationMode interpolationMode)
    {
        // True for every mode except NearestNeighbor. GetRecommendedTileEdgeLog2 uses this to pick
        // its tile size.
        return interpolationMode != MoveToolInterpolationMode.NearestNeighbor;
    }

    private readonly MoveToolLayerOverlayContext context;

    private readonly BitmapLayer activeLayer;

    private readonly IBitmapSource<ColorBgra32> source;

    private readonly IColorProfile sourceColorProfile;
    private readonly IColorProfile sourceColorProfileLinear;
    private readonly IColorProfile dstColorProfile;
    private readonly IColorProfile dstColorProfileLinear;

    private readonly MoveToolChanges changes;
    public MoveToolChanges Changes => changes;

    // final selection = (selection - delta selection) | final content mask
    // as a bitmap source
    private readonly Result<IBitmapSource<ColorAlpha8>> lazyDeltaSelectionMask;
    private readonly Result<IBitmapSource<ColorAlpha8>> lazyFinalSelectionMask;

    // these usually prefetch in the background as soon as they're allowed to prefetch
    // however, we would like to opportunistically skip division by alpha if the content mask is
    // completely full
    // the content mask will usually be full when moving the entire contents of a layer as-is,
    // which could happen as part of any operation (move selection, nudge, move selected)
    private int isLazyDeltaSelectionMaskFirstTimePrefetched;
    private int isLazyFinalSelectionMaskFirstTimePrefetched;

    /// <summary>
    /// Transformed content together with its mask. It may carry its own cancellation, held in the
    /// two fields below, and both of those may be null.
    /// </summary>
    private readonly IMaskedBitmapSource<ColorBgra32, ColorAlpha8> sourceTx;
    private readonly ICancellable? sourceTxCancellable;
    private readonly ICancellationToken? sourceTxCancelToken;

    /// <summary>
    /// Reports cancellation if either the base overlay or the transformed source's token has been
    /// cancelled. A null token counts as not cancelled.
    /// </summary>
    public override bool IsCancellationRequested =>
        base.IsCancellationRequested || sourceTxCancelToken is not null && sourceTxCancelToken.IsCancellationRequested;

    protected override void OnCancelled()
    {
        // Passes cancellation on to the transformed source. When it exposes no cancellable,
        // nothing happens.
        sourceTxCancellable?.Cancel();
    }

    protected override void OnCopyPixelsImpl(
        RegionPtr<ColorRgba128Float> output,
        Point2Int32 sourceOffset)
    {
        // Takes the shared path with an empty destination region and compositing off. The
        // NoOpBlendFunc passed here must therefore never be invoked.
        OnCopyPixelsImpl(
            output,
            default,
            sourceOffset,
            false,
            default(NoOpBlendFunc)); // not used - left here for the sake of compiler opt
    }

    /// <summary>
    /// Explicit interface implementation. It runs the same shared path, but with compositing on, so
    /// the output is blended over dst using the caller's blend function.
    /// </summary>
    void ICompositableBitmapSource.CopyPixelsComposited<TBlendFunc>(
        RegionPtr<ColorRgba128Float> output,
        RegionPtr<ColorRgba128Float> dst,
        Point2Int32 sourceOffset,
        TBlendFunc blendFunc)
    {
        OnCopyPixelsImpl(
            output,
            dst,
            sourceOffset,
            true,
            blendFunc);
    }

    /// <summary>
    /// Fixes every generic parameter for the common formats: 32-bit BGRA content and 8-bit alpha
    /// masks, each read through a loader that widens it to float. The final selection mask is the
    /// last region argument.
    /// </summary>
    internal static void OnCopyPixelsBgra32Alpha8ToRgba128Alpha32Float(
        RegionPtr<ColorRgba128Float> outputRegion,
        RegionPtr<ColorBgra32> baseContentRegion,
        RegionPtr<ColorAlpha8> baseMaskRegion,
        RegionPtr<ColorBgra32> sourceTxContentRegion,
        RegionPtr<ColorAlpha8> sourceTxMaskRegion,
        RegionPtr<ColorAlpha8> finalMaskRegion)
    {
        OnCopyPixelsImplT<
            ColorBgra32,
            Bgra32ToRgba128FloatLoader,
            ColorAlpha8,
            Alpha8ToAlpha32FloatLoader,
            ColorBgra32,
            Bgra32ToRgba128FloatLoader,
            ColorAlpha8,
            Alpha8ToAlpha32FloatLoader,
            ColorAlpha8,
            Alpha8ToAlpha32FloatLoader>(
            outputRegion,
            baseContentRegion,
            baseMaskRegion,
            sourceTxContentRegion,
            sourceTxMaskRegion,
            finalMaskRegion);
    }

    /// <summary>
    /// Composited counterpart of the method above. It uses the same format and loader choices and
    /// adds the destination region and blend function.
    /// </summary>
    internal static void OnCopyPixelsCompositedBgra32Alpha8ToRgba128Alpha32Float<TBlendFunc>(
        RegionPtr<ColorRgba128Float> outputRegion,
        RegionPtr<ColorRgba128Float> dstRegion,
        RegionPtr<ColorBgra32> baseContentRegion,
        RegionPtr<ColorAlpha8> baseMaskRegion,
        RegionPtr<ColorBgra32> sourceTxContentRegion,
        RegionPtr<ColorAlpha8> sourceTxMaskRegion,
        RegionPtr<ColorAlpha8> finalMaskRegion,
        TBlendFunc blendFunc)
        where TBlendFunc : IVector4FloatBinaryFunc
    {
        OnCopyPixelsCompositedImplT<
            ColorBgra32,
            Bgra32ToRgba128FloatLoader,
            ColorAlpha8,
            Alpha8ToAlpha32FloatLoader,
            ColorBgra32,
            Bgra32ToRgba128FloatLoader,
            ColorAlpha8,
            Alpha8ToAlpha32FloatLoader,
            ColorAlpha8,
            Alpha8ToAlpha32FloatLoader,
            TBlendFunc>(
            outputRegion,
            dstRegion,
            baseContentRegion,
            baseMaskRegion,
            sourceTxContentRegion,
            sourceTxMaskRegion,
            finalMaskRegion,
            blendFunc);
    }

    #region NoOpBlendFunc

    /// <summary>
    /// Satisfies the IVector4FloatBinaryFunc constraint on the non-composited path. Every overload
    /// throws NotSupportedException, so reaching one means a blend was attempted without a real
    /// blend function.
    /// </summary>
    private readonly struct NoOpBlendFunc : IVector4FloatBinaryFunc
    {
        public Vector128<float> Invoke(Vector128<float> vec1, Vector128<float> vec2)
        {
            throw new NotSupportedException();
        }

        public Vector256<float> Invoke(Vector256<float> vec1, Vector256<float> vec2)
        {
            throw new NotSupportedException();
        }

        public Vector512<float> Invoke(Vector512<float> vec1, Vector512<float> vec2)
        {
            throw new NotSupportedException();
        }
    }

    #endregion
}
