using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Rendering;
using UnmanagedPtr = PaintDotNet.RegionPtr<PaintDotNet.Imaging.ColorRgba128Float>;

namespace PaintDotNet.Imaging
{
    internal sealed partial class HdrToneMappedBitmapSource
        : BitmapSourceBase<ColorRgba128Float>,
          IIccBitmapSource<ColorRgba128Float>
    {
        /// <summary>
        /// Both dimensions come from the source; the default diffuse white is 203 nits and the
        /// scene-referred SDR white is 80 nits.
        /// </summary>
        public static IIccBitmapSource<ColorRgba128Float> Create(
            IBitmapSource<ColorRgba128Float> source,
            IColorProfile sourceColorProfile,
            in HdrToneMapStatistics hdrStatistics,
            float diffuseWhiteNits = 203f,
            float sceneReferredSdrWhiteLevelNits = 80f)
        {
            return new HdrToneMappedBitmapSource(source, sourceColorProfile, in hdrStatistics, diffuseWhiteNits, sceneReferredSdrWhiteLevelNits);
        }

        public static IIccBitmapSource<ColorRgba128Float> Create(
            IIccBitmapSource<ColorRgba128Float> iccSource,
            in HdrToneMapStatistics hdrStatistics,
            float diffuseWhiteNits = 203f,
            float sceneReferredSdrWhiteLevelNits = 80f)
        {
            // The ICC overload takes the profile from the source itself, so a source with no
            // profile throws here.
            return Create(
                iccSource,
                iccSource.ColorProfile!.NotNull(nameof(iccSource) + "." + nameof(iccSource.ColorProfile)),
                in hdrStatistics,
                diffuseWhiteNits,
                sceneReferredSdrWhiteLevelNits);
        }

        private HdrToneMappedBitmapSource(
            IBitmapSource<ColorRgba128Float> source,
            IColorProfile sourceColorProfile,
            in HdrToneMapStatistics hdrStatistics,
            float diffuseWhiteNits,
            float sceneReferredSdrWhiteLevelNits)
            : base(source.Size, source.Resolution)
        {
            // Zero or negative nits would make the input scale or the peak ratio infinite,
            // negative or NaN, so both are rejected before any division.
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(diffuseWhiteNits);
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(sceneReferredSdrWhiteLevelNits);

            // Pixels are read through a buffering wrapper, so the per-pixel loop can read source
            // and destination as separate rows even when they overlap.
            this.source = new CopyPixelsBufferingSource<ColorRgba128Float>(source);
            this.colorProfile = sourceColorProfile.CreateRef();
            this.hdrStatistics = hdrStatistics;
            this.diffuseWhiteNits = diffuseWhiteNits;
            this.sceneReferredSdrWhiteLevelNits = sceneReferredSdrWhiteLevelNits;

            // Convert normalized content values to be relative to diffuse white.
            inputScale = sceneReferredSdrWhiteLevelNits / diffuseWhiteNits;

            // This is how bright the image is relative to the diffuse white.
            float diffuseWhiteRelativeNits = hdrStatistics.PeakNits / diffuseWhiteNits;

            // Compute roll-off coefficient for luminance compression.
            //
            // The extended Reinhard operator is used as a scale factor:
            //    f(L) = (1 + L/L_w^2) / (1 + L)
            //
            // L_w is the content's peak relative to diffuse white. When the content
            // does not exceed diffuse white, the coefficient is 1.
            if (diffuseWhiteRelativeNits > 1f)
            {
                // Example: a 1000-nit peak with 203-nit diffuse white gives a ratio of about 4.93,
                // so the coefficient is about 0.041. A pixel at that peak then maps to exactly 1.
                rollOffCoefficient = 1f / (diffuseWhiteRelativeNits * diffuseWhiteRelativeNits);
            }
            else
            {
                // With content at or below diffuse white, the factor (1 + L) / (1 + L) is always
                // 1, so the signal passes through unscaled apart from the final clamp.
                rollOffCoefficient = 1f;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The buffering wrapper is disposed, while the profile and context are references held
            // by this object and are freed.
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
        /// The colour context is created lazily from the profile on first access and then cached
        /// until disposal.
        /// </summary>
        public IColorContext? ColorContext => colorContext ??= colorProfile?.GetColorContext();

        protected override unsafe void OnCopyPixels(UnmanagedPtr dst, Point2Int32 srcOffset)
        {
            // Cache these values for loop performance
            Vector128<float> vInputScale = Vector128.Create(inputScale);
            float dRollOffCoefficient = rollOffCoefficient;

            // Define math vectors and masks
            Vector128<float> vZero = Vector128<float>.Zero;
            Vector128<float> vOne = Vector128.Create(1f);
            // Lanes 0 to 2 are all ones and lane 3 is zero, so ConditionalSelect takes RGB from
            // the tone-mapped vector and alpha from the source pixel.
            const int maskAllSetAlphaNotSet = -1; // all bits set
            Vector128<float> vMaskAllSetAlphaNotSet = Vector128.AsSingle(Vector128.Create(maskAllSetAlphaNotSet, maskAllSetAlphaNotSet, maskAllSetAlphaNotSet, 0));

            foreach (var srcSlice in source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
            {
                var srcRowsTuple = UnmanagedPtr.EnumerateRowsMultiple(srcSlice.Destination, srcSlice.Source);

                while (srcRowsTuple.MoveNext())
                {
                    var dstPixelPtr = srcRowsTuple.Current1.Ptr;
                    var srcPixelPtr = srcRowsTuple.Current2.Ptr;
                    var srcPixelEndPtr = srcRowsTuple.Current2.EndPtr;

                    // Each pixel is one 128-bit vector of four floats. Pointer increments advance
                    // by a whole pixel, so the load and store stay aligned to pixel boundaries.
                    while (srcPixelPtr < srcPixelEndPtr)
                    {
                        // Load the source pixel (a 128-bit vector containing R, G, B, A)
                        Vector128<float> pixel = Vector128.Load((float*)srcPixelPtr);

                        // Convert to diffuse-white-relative space by multiplying by the input scale
                        Vector128<float> signal = pixel * vInputScale;

                        // Compute the maximum channel value for the roll-off
                        float maxColor = float.Max(
                            float.Max(signal.GetElement(0), signal.GetElement(1)),
                            signal.GetElement(2)
                        );

                        // Ensure there are no negative values for the math to work
                        maxColor = float.Max(maxColor, 0f);

                        // Apply the scalar Reinhard tone mapping operator
                        float tonemap = (1f + dRollOffCoefficient * maxColor) / (1f + maxColor);

                        // Apply tone mapping factor and clamp to ensure values are between [0.0f, 1.0f]
                        Vector128<float> toneMapped = Vector128.ClampNative(signal * Vector128.Create(tonemap), vZero, vOne);

                        // Keep the source alpha (index 3)
                        Vector128<float> currentResult = Vector128.ConditionalSelect(
                            vMaskAllSetAlphaNotSet,
                            toneMapped,
                            pixel
                        );

                        // Store the result
                        Vector128.Store(currentResult, (float*)dstPixelPtr);

                        // Advance pointers to the next pixel in the row
                        dstPixelPtr++;
                        // One scale factor from the brightest channel is applied to all three
                        // channels. This keeps the hue ratios, unlike per-channel mapping.
                        // Negative channels are clamped to 0 afterwards.
                        srcPixelPtr++;
                    } // while ()
                } // while ()
            } // foreach ()
        } // OnCopyPixels()
    } // HdrToneMappedBitmapSource
} // namespace
