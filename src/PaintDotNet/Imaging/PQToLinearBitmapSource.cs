/*
 * Wraps a source of four-float pixels and, whenever pixels are copied, runs them through
 * DecodeAndScaleOp with a scale derived from the SDR white level, labelling the result with a
 * caller-supplied linear color profile. The constructor fixes the scale. OnCopyPixels then streams
 * the source slice by slice through the operator. The instance keeps a reference to the profile
 * and builds a color context from it only when asked. Dispose releases the source, the profile and
 * that context.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Memory;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Intrinsics;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts a BT.2100 PQ (SMPTE ST 2084) signal to linear RGB.
/// </summary>
internal sealed partial class PQToLinearBitmapSource
    : BitmapSourceBase<ColorRgba128Float>,
      IIccBitmapSource<ColorRgba128Float>
{
    public static IIccBitmapSource<ColorRgba128Float> Create(IBitmapSource<ColorRgba128Float> source, IColorProfile linearColorProfile, float sceneReferredSdrWhiteLevelNits = 80f)
    {
        return new PQToLinearBitmapSource(source, linearColorProfile, sceneReferredSdrWhiteLevelNits);
    }

    private PQToLinearBitmapSource(IBitmapSource<ColorRgba128Float> source, IColorProfile linearColorProfile, float sceneReferredSdrWhiteLevelNits = 80f)
        : base(source.Size, source.Resolution)
    {
        // A zero or negative white level would make the scale infinite or negative, so it is
        // rejected before any field is set.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(sceneReferredSdrWhiteLevelNits);

        this.source = new(source);
        this.sceneReferredSdrWhiteLevelNits = sceneReferredSdrWhiteLevelNits;
        // If the decoded value is a fraction of PQ's 10000-nit peak, this factor maps the white
        // level to 1.0. With the default of 80 the scale is 125, and 80/10000 = 0.008 times 125
        // gives 1.0.
        this.luminanceScale = 10000f / sceneReferredSdrWhiteLevelNits;

        colorProfile = linearColorProfile.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref source, disposing);
        DisposableUtil.Free(ref colorProfile, disposing);
        DisposableUtil.Free(ref colorContext, disposing);

        base.Dispose(disposing);
    }

    public IBitmapSource<ColorRgba128Float> Source => source.Source;

    public IColorProfile? ColorProfile => colorProfile;

    /// <summary>
    /// Built from the profile on first read and cached; it stays null while there is no profile.
    /// </summary>
    public IColorContext? ColorContext => colorContext ??= colorProfile?.GetColorContext();

    public float SceneReferredSdrWhiteLevelNits => sceneReferredSdrWhiteLevelNits;

    protected override void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 srcOffset)
    {
        // Broadcast once, so every lane of each pixel is scaled by the same factor.
        Vector128<float> luminanceScale = Vector128.Create(this.luminanceScale);

        foreach (var slice in source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource | CopyPixelsBufferingOptions.LeftToRightProcessing))
        {
            // Each 16-byte pixel is viewed as one Vector128<float>, so the operator handles a
            // whole pixel at a time.
            Operator.Invoke<DecodeAndScaleOp>(slice.Destination.Cast<Vector128<float>>(), slice.Source.Cast<Vector128<float>>(), luminanceScale);
        }
    }

    /// <summary>
    /// Routes the untyped interface call through the base class CopyPixels, which ends up in
    /// OnCopyPixels.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
}
