/*
 * Forwards a gradient brush's properties to the wrapped brush, including writes to opacity and
 * transform, and exposes its factory in two forms.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies;

public class GradientBrushProxy
    : ObjectRefProxy<IGradientBrush>,
        IGradientBrush
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public GradientBrushProxy(IGradientBrush objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// The collection object comes from the wrapped brush; this proxy does not wrap or copy it.
    /// </summary>
    public IGradientStopCollection GradientStopCollection => 
        InnerRef.GradientStopCollection;

    /// <summary>
    /// The setter writes straight into the wrapped brush. Nothing is stored here, so any other
    /// holder of that brush sees the new value too.
    /// </summary>
    public float Opacity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => InnerRef.Opacity;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => InnerRef.Opacity = value;
    }

    /// <summary>
    /// Transform works the same way as Opacity: every get and set goes to the wrapped brush.
    /// </summary>
    public Matrix3x2Float Transform 
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => InnerRef.Transform;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => InnerRef.Transform = value;
    }

    /// <summary>
    /// Throws InvalidCastException if the wrapped brush's factory is not an IDirect2DFactory1. The
    /// explicit property below returns it uncast.
    /// </summary>
    public IDirect2DFactory1 Factory => (IDirect2DFactory1)InnerRef.Factory;

    IDirect2DFactory IFactoryProperty.Factory => InnerRef.Factory;
}
