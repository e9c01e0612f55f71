/*
 * Builds an image source whose pixels are layers blended together in a compositing color profile
 * and then delivered in a destination profile. The outer constructor creates Impl. Impl keeps
 * references to the layers, lets overlays stand in for layers with matching keys, converts each
 * layer into the compositing profile and blends the layers on each request. The outer object then
 * chooses how to carry that composite to the destination profile, and each CopyPixels call is
 * forwarded to that one output, which pulls from Impl. BlankImpl and the gamma proxy here only
 * capture the profiles and flags they are given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Intrinsics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

partial class CompositeBitmapSourceRgba128Float
{
    /// <summary>
    /// The layers are composited in the compositing profile by Impl; the output converts that
    /// composite into the destination profile. When the destination profile linearizes to the
    /// compositing profile, only the gamma differs, and a gamma conversion serves as the faster
    /// output.
    /// </summary>
    private CompositeBitmapSourceRgba128Float(
        SizeInt32 size,
        IColorProfile compositingColorProfile,
        IColorProfile dstColorProfile,
        ReadOnlySpan<(object? LayerKey, IBitmapSource Source, IColorProfile SourceIccProfile, ColorBlendOperator BlendOp)> sources,
        ReadOnlySpan<(object? LayerKey, IBitmapSource Source, IColorProfile? SourceIccProfile)> sourceOverlays)
        : base(size)
    {
        this.impl = new Impl(size, compositingColorProfile, dstColorProfile, sources, sourceOverlays);

        // Equal profiles need no conversion, so the composite is only tagged with the destination
        // profile and fastOutput stays null.
        if (compositingColorProfile.Equals(dstColorProfile))
        {
            this.output = IccBitmapSource.Create<ColorRgba128Float>(this.impl, dstColorProfile);
        }
        else
        {
            using IBitmapSource<ColorRgba128Float> transformed = this.impl.CreateColorTransformer<ColorRgba128Float>(compositingColorProfile, dstColorProfile);
            // The using declaration disposes the local transformer when this else-block ends; only
            // the object stored in output is kept.
            this.output = IccBitmapSource.Create(transformed, dstColorProfile);

            using IColorProfile? dstColorProfileLinear = dstColorProfile.TryLinearize();
            // TryLinearize can return null, and then only the full conversion in output is used.
            // When the destination's linear form equals the compositing profile, the two differ
            // only in their transfer curve, so the gamma converter is taken.
            if (dstColorProfileLinear is not null && dstColorProfileLinear.Equals(compositingColorProfile))
            {
                this.fastOutput = this.impl.CreateGammaConverter(compositingColorProfile, dstColorProfile);
            }
        }
    }

    protected override void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 srcOffset)
    {
        // fastOutput is used whenever it was set. Both constructor branches assign output, which
        // the null-forgiving operator relies on.
        IBitmapSource<ColorRgba128Float> outputSource = this.fastOutput ?? this.output!;
        outputSource.CopyPixels(dst, srcOffset);
    }

    partial class BlankImpl
    {
        public BlankImpl(SizeInt32 size, IColorProfile compositingColorProfile, IColorProfile dstColorProfile)
            : base(size)
        {
            // Keeps references made by CreateRef for both profiles rather than the caller's
            // objects.
            this.compositingColorProfile = compositingColorProfile.CreateRef();
            this.colorProfile = dstColorProfile.CreateRef();
        }
    }

    partial class Impl
    {
        /// <summary>
        /// Takes its own references to the sources and their profiles. A layer whose key has an
        /// overlay is composited from the overlay (in the overlay's profile, or the layer's when
        /// the overlay has none) with the layer's blend operator. Every compositing source is the
        /// layer converted into the compositing profile in Rgba128Float. The composite is always in
        /// the compositing profile; the destination profile is applied by the outer source.
        /// </summary>
        public Impl(
            SizeInt32 size,
            IColorProfile? compositingColorProfile,
            IColorProfile? dstColorProfile,
            ReadOnlySpan<(object? layerKey, IBitmapSource bitmapSource, IColorProfile? iccProfile, ColorBlendOperator blendOp)> sources,
            ReadOnlySpan<(object? layerKey, IBitmapSource bitmapSource, IColorProfile? iccProfile)> sourceOverlays)
            : base(size)
        {
            this.compositingColorProfile = compositingColorProfile.CreateRef();

            // Each layer's bitmap and profile are re-referenced with CreateRef; the key and the
            // blend operator are copied as they are.
            this.sources = new RentedArray<(object? layerKey, IBitmapSource bitmapSource, IColorProfile? iccProfile, ColorBlendOperator blendOp)>(sources.Length, true);
            for (int i = 0; i < sources.Length; ++i)
            {
                var (layerKey, bitmapSource, iccProfile, blendOp) = sources[i];
                this.sources[i] = (layerKey, bitmapSource.CreateRef(), iccProfile.CreateRef(), blendOp);
            }

            // With no overlays the dictionary stays null, and the lookup below checks for that.
            if (sourceOverlays.Length > 0)
            {
                this.sourceOverlays = new Dictionary<object, (IBitmapSource bitmapSource, IColorProfile? iccProfile)>();
                foreach (var (layerKey, bitmapSource, iccProfile) in sourceOverlays)
                {
                    // An overlay with a null key can match no layer, so it is skipped.
                    if (layerKey is not null)
                    {
                        // A repeated key replaces the earlier overlay and disposes the reference
                        // taken for it, so the last overlay given for a key wins.
                        if (this.sourceOverlays.Remove(layerKey, out var replaced))
                        {
                            replaced.bitmapSource.Dispose();
                        }

                        this.sourceOverlays.Add(layerKey, (bitmapSource.CreateRef(), iccProfile));
                    }
                }
            }

            this.compositingSources = new RentedArray<(IBitmapSource bitmapSource, ColorBlendOperator blendOp)>(sources.Length, true);
            this.cancelTokens = new RentedArray<ICancellationToken?>(sources.Length, true);
            // Example: layers A (key k1) and B (key k2) with one overlay O for k2 whose profile is
            // null. The compositing sources become A in A's profile, and O read in B's profile,
            // each with its own layer's blend operator.
            for (int i = 0; i < sources.Length; ++i)
            {
                var (layerKey, bitmapSource, iccProfile, blendOp) = this.sources[i];
                IBitmapSource layerSource = bitmapSource;
                IColorProfile? layerProfile = iccProfile;
                if (layerKey is not null
                    && this.sourceOverlays is not null
                    && this.sourceOverlays.TryGetValue(layerKey, out var overlay))
                {
                    layerSource = overlay.bitmapSource;
                    // An overlay that has no profile of its own is read in the layer's profile.
                    layerProfile = overlay.iccProfile ?? iccProfile;
                }

                // Each layer is converted into Rgba128Float in the compositing profile once, here,
                // so OnCopyPixels blends float pixels with no further conversion.
                this.compositingSources[i] = (
                    layerSource.CreateColorTransformer<ColorRgba128Float>(layerProfile, this.compositingColorProfile),
                    blendOp);
                // Holds the layer's source when it is also an ICancellationToken, and null
                // otherwise, at the same index as its compositing source.
                this.cancelTokens[i] = layerSource as ICancellationToken;
            }
        }

        /// <summary>
        /// Starts from transparent and blends each compositing source over the result, bottom layer
        /// first, with its blend operator.
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 srcOffset)
        {
            // Cancellation is checked before any work, before each layer and after the last. A
            // cancelled request therefore throws instead of returning a partial composite.
            this.ThrowIfCancellationRequested();

            // The destination is cleared first; with no layers, this cleared region is the result.
            dst.Clear();
            if (this.compositingSources.Length == 0)
            {
                return;
            }

            using ILockedBitmap<ColorRgba128Float> buffer = BitmapAllocator.Allocate<ColorRgba128Float>(
                dst.Width,
                dst.Height,
                BitmapAllocationOptions.Default);
            // One scratch buffer the size of dst is reused for every layer, and each layer's
            // CopyPixels refills it before the blend.
            RegionPtr<ColorRgba128Float> bufferRegion = buffer.AsRegionPtr();
            // Both regions are viewed as Vector128<float>, one vector per four-float pixel, which
            // is the form the blend operator takes.
            RegionPtr<Vector128<float>> dstVectors = dst.Cast<Vector128<float>>();
            RegionPtr<Vector128<float>> bufferVectors = bufferRegion.Cast<Vector128<float>>();

            foreach (var (bitmapSource, blendOp) in this.compositingSources)
            {
                this.ThrowIfCancellationRequested();
                ((IBitmapSource<ColorRgba128Float>)bitmapSource).CopyPixels(bufferRegion, srcOffset);
                // dst is passed twice and the layer buffer last, so each layer is combined with
                // the running composite in place, bottom layer first.
                blendOp.Apply(dstVectors, dstVectors, bufferVectors);
            }

            this.ThrowIfCancellationRequested();
        }
    }

    partial class GammaConversionBitmapTransformProxy<TPixelSource>
        where TPixelSource : unmanaged, INaturalPixelInfo
    {
        public GammaConversionBitmapTransformProxy(
            CompositeBitmapSourceRgba128Float innerRef,
            ObjectRefProxyOptions proxyOptions,
            IBitmapSource<TPixelSource> source,
            IColorProfile sourceColorProfile,
            bool swizzleInputRgbToBgr,
            bool swizzleOutputBgrToRgb)
            : base(innerRef, proxyOptions, source)
        {
            // Takes its own reference to the source profile; the two swizzle flags are stored as
            // given.
            this.sourceColorProfile = sourceColorProfile.CreateRef();
            this.swizzleInputRgbToBgr = swizzleInputRgbToBgr;
            this.swizzleOutputBgrToRgb = swizzleOutputBgrToRgb;
        }
    }
}
