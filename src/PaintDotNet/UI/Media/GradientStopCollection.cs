/*
 * Holds an ordered list of gradient stops and turns it into a Direct2D gradient stop collection.
 * CreateDirect2DResource copies each stop into a pooled native buffer. It passes that buffer to
 * the device context, along with a gamma and an extend mode mapped from the color interpolation
 * space and spread method. CanUpdateDirect2DResource checks whether an existing Direct2D
 * collection already matches a given collection and settings. A frozen empty instance is shared
 * through Empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media;

internal sealed class GradientStopCollection : DependencyCollection<GradientStop>
{
    /// <summary>
    /// Shared, frozen, zero-capacity instance, so it can be handed out without any caller being
    /// able to modify it.
    /// </summary>
    internal static GradientStopCollection Empty
    {
        get
        {
            return empty;
        }
    }

    public GradientStopCollection()
    {
    }

    public GradientStopCollection(IEnumerable<GradientStop> gradientStops)
        : base(gradientStops)
    {
    }

    public GradientStopCollection(params ReadOnlySpan<GradientStop> gradientStops)
        : base(gradientStops)
    {
    }

    public GradientStopCollection(int capacity)
        : base(capacity)
    {
    }

    protected override Freezable CreateInstanceCore()
    {
        return new GradientStopCollection();
    }

    internal IGradientStopCollection CreateDirect2DResource(IDeviceContext deviceContext, ColorInterpolationSpace colorInterpolationSpace, GradientSpreadMethod spreadMethod)
    {
        GradientStopGamma gamma = ToGamma(colorInterpolationSpace);
        ExtendMode extendMode = ToExtendMode(spreadMethod);

        int stopCount = Count;

        using PooledNativeList<Direct2D1.GradientStop> direct2DGradientStops = PooledNativeList<Direct2D1.GradientStop>.Get();
        // Setting Count before the loop sizes the buffer so the indexer can write every slot; with
        // zero stops an empty span is passed on.
        direct2DGradientStops.Count = stopCount;

        for (int i = 0; i < stopCount; ++i)
        {
            direct2DGradientStops[i] = (Direct2D1.GradientStop)this[i];
        }

        using SpanHandle<Direct2D1.GradientStop> spanHandle = direct2DGradientStops.AcquireSpan();
        return deviceContext.CreateGradientStopCollection(
            spanHandle,
            gamma,
            extendMode).CastOrTransferRef<IGradientStopCollection>();
    }

    /// <summary>
    /// True only when the resource's gamma and extend mode equal those mapped from the given
    /// settings, and object.Equals reports its stops equal to the given collection.
    /// </summary>
    internal static bool CanUpdateDirect2DResource(
        IGradientStopCollection gradientStopCollection1,
        GradientStopCollection gradientStopCollection2,
        ColorInterpolationSpace colorInterpolationSpace2,
        GradientSpreadMethod gradientSpreadMethod2)
    {
        return gradientStopCollection1.ColorInterpolationGamma == ToGamma(colorInterpolationSpace2)
            && gradientStopCollection1.ExtendMode == ToExtendMode(gradientSpreadMethod2)
            && object.Equals(gradientStopCollection1.GradientStops, gradientStopCollection2);
    }

    /// <summary>
    /// Casts by underlying numeric value, so each interpolation space maps to the gamma member with
    /// the same number; ToExtendMode does the same for spread methods.
    /// </summary>
    private static GradientStopGamma ToGamma(ColorInterpolationSpace colorInterpolationSpace)
    {
        return (GradientStopGamma)colorInterpolationSpace;
    }

    private static ExtendMode ToExtendMode(GradientSpreadMethod spreadMethod)
    {
        return (ExtendMode)spreadMethod;
    }

    private static readonly GradientStopCollection empty = new GradientStopCollection(0).EnsureFrozen();
}
