/*
 * Forwards every property of a version-1 gradient stop collection to the wrapped object, covering
 * its own members and those it inherits from IGradientStopCollection. Each getter reads through on
 * every access, and no values are cached.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

public class GradientStopCollection1Proxy
    : ObjectRefProxy<IGradientStopCollection1>,
        IGradientStopCollection1
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public GradientStopCollection1Proxy(
        IGradientStopCollection1 objectRef, 
        ObjectRefProxyOptions proxyOptions
    ) : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// These getters return the wrapped collection's interpolation and precision settings as is.
    /// </summary>
    public BufferPrecision BufferPrecision => InnerRef.BufferPrecision;

    public ColorInterpolationMode ColorInterpolationMode => InnerRef.ColorInterpolationMode;

    public IReadOnlyList<GradientStopFloat> GradientStops => InnerRef.GradientStops;

    public ColorSpace PostInterpolationSpace => InnerRef.PostInterpolationSpace;

    public ColorSpace PreInterpolationSpace => InnerRef.PreInterpolationSpace;

    public Gamma ColorInterpolationGamma => InnerRef.ColorInterpolationGamma;

    public ExtendMode ExtendMode => InnerRef.ExtendMode;

    /// <summary>
    /// The inherited interface's GradientStops is read by casting InnerRef to
    /// IGradientStopCollection, so it goes through that interface's member rather than the public
    /// one above. Both read from the same wrapped object.
    /// </summary>
    IReadOnlyList<GradientStopFloat> IGradientStopCollection.GradientStops => 
        ((IGradientStopCollection)InnerRef).GradientStops;

    /// <summary>
    /// This factory needs no cast because the wrapped interface already exposes IDirect2DFactory1.
    /// </summary>
    public IDirect2DFactory1 Factory => InnerRef.Factory;

    IDirect2DFactory IFactoryProperty.Factory => ((IFactoryProperty)InnerRef).Factory;
}
