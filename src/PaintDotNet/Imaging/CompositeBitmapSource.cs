/*
 * Static entry points for building a float RGBA composite. One overload passes an explicit layer
 * list and overlays straight to CompositeBitmapSourceRgba128Float.Create. The other builds that
 * list from a base source plus extra blended layers, then calls the first.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

internal static class CompositeBitmapSource
{
    public static ICompositeBitmapSource<ColorRgba128Float> Create(
        SizeInt32 size,
        IColorProfile compositingColorProfile,
        IColorProfile dstColorProfile,
        ReadOnlySpan<(object? LayerKey, IBitmapSource Source, IColorProfile SourceIccProfile, ColorBlendOperator BlendOp)> sources,
        params ReadOnlySpan<(object? LayerKey, IBitmapSource Source, IColorProfile? SourceIccProfile)> sourceOverlays)
    {
        return CompositeBitmapSourceRgba128Float.Create(
            size,
            compositingColorProfile,
            dstColorProfile,
            sources,
            sourceOverlays);
    }

    public static ICompositeBitmapSource<ColorRgba128Float> Create(
        IColorProfile compositingColorProfile,
        IColorProfile dstColorProfile,
        IBitmapSource source,
        IColorProfile sourceColorProfile,
        params ReadOnlySpan<(IBitmapSource LayerSource, IColorProfile LayerIccProfile, ColorBlendOperator BlendOp)> additionalSources)
    {
        // Holds the base layer plus each additional one. The using returns the rented array when
        // this method exits, so it lives only for the Create call below.
        using var newSources = new RentedArray<(object? LayerKey, IBitmapSource Source, IColorProfile SourceIccProfile, ColorBlendOperator BlendOp)>(1 + additionalSources.Length, true);
        // The base layer always blends with the Normal operator and, like every entry built here,
        // has a null layer key.
        newSources[0] = (null, source, sourceColorProfile, ColorBlendOperators.BaseOperator<ColorBlendOperators.Normal, ColorBlendOperators.Normal.Blend>.Instance);

        // Entry i goes to slot i + 1; with two additional sources the array has length 3 and they
        // fill slots 1 and 2.
        for (var i = 0; i < additionalSources.Length; ++i)
        {
            newSources[i + 1] =
                (null,
                additionalSources[i].LayerSource,
                additionalSources[i].LayerIccProfile,
                additionalSources[i].BlendOp);
        }

        // The canvas size is taken from the base source, and default passes an empty overlay list.
        return Create(
            source.Size,
            compositingColorProfile,
            dstColorProfile,
            newSources.Span,
            default);
    }
}
