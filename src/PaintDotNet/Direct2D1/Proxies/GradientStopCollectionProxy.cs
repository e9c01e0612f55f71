/*
 * Forwards the gamma, extend mode, stops and factory of a gradient stop collection to the wrapped
 * object, reading each value through on every access.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

public class GradientStopCollectionProxy
    : ObjectRefProxy<IGradientStopCollection>,
        IGradientStopCollection
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public GradientStopCollectionProxy(IGradientStopCollection objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    public Gamma ColorInterpolationGamma => InnerRef.ColorInterpolationGamma;

    public ExtendMode ExtendMode => InnerRef.ExtendMode;

    /// <summary>
    /// The list instance is the wrapped object's own; this proxy neither copies it nor wraps it.
    /// </summary>
    public IReadOnlyList<GradientStopFloat> GradientStops => InnerRef.GradientStops;

    public IDirect2DFactory1 Factory => InnerRef.Factory;

    /// <summary>
    /// Casts InnerRef to IFactoryProperty to reach the base factory type. The public Factory
    /// returns the IDirect2DFactory1 form.
    /// </summary>
    IDirect2DFactory IFactoryProperty.Factory => ((IFactoryProperty)InnerRef).Factory;
}
