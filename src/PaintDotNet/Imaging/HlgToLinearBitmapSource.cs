/*
 * Decodes HLG signal values into linear light scaled for a given display peak. OnCopyPixels walks
 * source and destination rows in step and runs each pixel through InverseOetf. It then multiplies
 * R, G and B by a gain built from the pixel's luminance raised to gammaMinusOne, and copies alpha
 * from the source unchanged. The constructor computes gainScale and gammaMinusOne once, so the
 * pixel loop only reads cached floats. The result reports the linear colour profile passed to
 * Create, not the source's profile.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Rendering;
using UnmanagedPtr = PaintDotNet.RegionPtr<PaintDotNet.Imaging.ColorRgba128Float>;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Converts HLG-encoded signal values to linear values.
    /// </summary>
    internal sealed partial class HlgToLinearBitmapSource
        : BitmapSourceBase<ColorRgba128Float>,
          IIccBitmapSource<ColorRgba128Float>
    {
        /// <summary>
        /// A negative or zero peak luminance or white level throws from the constructor.
        /// </summary>
        public static IIccBitmapSource<ColorRgba128Float> Create(
            IBitmapSource<ColorRgba128Float> source,
            IColorProfile linearColorProfile,
            float peakLuminance = 1000f,
            float sceneReferredSdrWhiteLevelNits = 80f)
        {
            return new HlgToLinearBitmapSource(source, linearColorProfile, peakLuminance, sceneReferredSdrWhiteLevelNits);
        }

        private HlgToLinearBitmapSource(
            IBitmapSource<ColorRgba128Float> source,
            IColorProfile linearColorProfile,
            float peakLuminance = 1000f,
            float sceneReferredSdrWhiteLevelNits = 80f)
            : base(source.Size, source.Resolution)
        {
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(peakLuminance);
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(sceneReferredSdrWhiteLevelNits);

            this.source = new CopyPixelsBufferingSource<ColorRgba128Float>(source);
            this.peakLuminance = peakLuminance;
            this.sceneReferredSdrWhiteLevelNits = sceneReferredSdrWhiteLevelNits;
            // Output is scaled so that a luminance of 1 reaches peakLuminance relative to the SDR
            // white level; with the defaults, 1000 / 80 gives 12.5.
            gainScale = peakLuminance / sceneReferredSdrWhiteLevelNits;
            // do this math in double for precision
            // gamma - 1 = 0.2 + 0.42log10(Lw / 1000)
            gammaMinusOne = (float)(0.2 + (0.42 * Math.Log10(peakLuminance / 1000.0)));
            this.colorProfile = linearColorProfile.CreateRef();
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

#pragma warning disable IDE0032 // Use auto property
        private IColorContext? colorContext = null;
#pragma warning restore IDE0032 // Use auto property

        /// <summary>
        /// Built on first access from the held profile and kept until Dispose frees it; it stays
        /// null when there is no profile.
        /// </summary>
        public IColorContext? ColorContext => colorContext ??= colorProfile?.GetColorContext();

        public float PeakLuminance => peakLuminance;

        public float SceneReferredSdrWhiteLevelNits => sceneReferredSdrWhiteLevelNits;

        protected override unsafe void OnCopyPixels(UnmanagedPtr dst, Point2Int32 srcOffset)
        {
            // Alpha has a zero weight so it never adds to the luminance. The mask takes the RGB
            // lanes from the computed result and lane 3 from the source pixel.
            Vector128<float> vYWeights = Vector128.Create(0.2627f, 0.678f, 0.0593f, 0.0f);
            Vector128<float> vAlphaMask = Vector128.AsSingle(Vector128.Create(-1, -1, -1, 0));

            // 1. Cache parameters to stop the compiler from re-indirecting memory inside loop
            float cachedGainScale = gainScale;
            // With a peakLuminance of 1000 the exponent is 0.2; with 2000 it is about 0.326, and
            // below roughly 334 nits it turns negative.
            float cachedGammaMinusOne = gammaMinusOne;

            foreach (var srcSlice in source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
            {
                var srcRowsTuple = UnmanagedPtr.EnumerateRowsMultiple(srcSlice.Destination, srcSlice.Source);

                while (srcRowsTuple.MoveNext())
                {
                    var dstPixelPtr = srcRowsTuple.Current1.Ptr;
                    var srcPixelPtr = srcRowsTuple.Current2.Ptr;
                    var srcPixelEndPtr = srcRowsTuple.Current2.EndPtr;

                    while (srcPixelPtr < srcPixelEndPtr)
                    {
                        Vector128<float> signal = Vector128.Load((float*)srcPixelPtr);
                        Vector128<float> normalized = InverseOetf(signal);
                        // 2. Compute luminance component directly using hardware Dot product
                        float luminance = float.Max(Vector128.Dot(normalized, vYWeights), 1e-9f);
                        // The 1e-9 floor keeps Pow away from negative bases, which would give NaN,
                        // and from zero, which with a negative exponent would give infinity.
                        // Example with the defaults: luminance 0.5 gives 12.5 × 0.5^0.2 ≈ 10.88.
                        float gain = cachedGainScale * float.Pow(luminance, cachedGammaMinusOne);

                        // One gain scales R, G and B alike, so the ratios between channels are
                        // kept; lane 3 is replaced with the source alpha on the next step.
                        Vector128<float> currentResult = normalized * Vector128.Create(gain);

                        // Apply the alpha selection mask
                        currentResult = Vector128.ConditionalSelect(vAlphaMask, currentResult, signal);

                        // Store the final reconstituted RGBA pixel
                        Vector128.Store(currentResult, (float*)dstPixelPtr);

                        dstPixelPtr++;
                        srcPixelPtr++;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Vector128<float> InverseOetf(Vector128<float> signal)
        {
            // Both branches are computed for every lane, and the mask then picks one result per
            // lane, so there is no branch per lane. Lane 3 is computed as well but the caller
            // discards it. Example: a signal of 0.5 takes the square branch, 0.25 / 3 ≈ 0.0833.
            Vector128<float> linear1 = signal * signal * Vector128.Create(1.0f / 3.0f);
            // Log branch: ((exp((signal - 0.55991073) / 0.17883277) + 0.28466892) / 12.0)
            Vector128<float> linear2 = ((Vector128.Exp((signal - Vector128.Create(0.5599107f)) * Vector128.Create(InvA))) + Vector128.Create(0.28466892f)) * Vector128.Create(1f / 12f);
            // Conditional branching replacement: Select between linear1 and linear2 based on condition
            Vector128<float> condition = Vector128.LessThanOrEqual(signal, Vector128.Create(0.5f));
            Vector128<float> linearResult = Vector128.ConditionalSelect(condition, linear1, linear2);

            return linearResult;
        }
    }
}
