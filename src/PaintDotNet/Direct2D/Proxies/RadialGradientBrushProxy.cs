// This file is MACHINE GENERATED! Do not edit.
#nullable enable
namespace PaintDotNet.Direct2D.Proxies;

using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a proxy factory for PaintDotNet.Direct2D.IRadialGradientBrush objects.
/// </summary>
[GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
internal sealed class RadialGradientBrushProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new RadialGradientBrushProxy((IRadialGradientBrush)objectRef, proxyOptions);
    }
}

/// <summary>
/// Represents an object reference proxy for an object that implements the <see
/// cref="PaintDotNet.Direct2D.IRadialGradientBrush" />
/// interface.
/// </summary>
[GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
public class RadialGradientBrushProxy
    : ObjectRefProxy<IRadialGradientBrush>,
      IRadialGradientBrush
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PaintDotNet.Direct2D.Proxies.RadialGradientBrushProxy" />
    /// class
    /// with the specified inner object and proxy options.
    /// </summary>
    /// <param name="objectRef">The object to proxy.</param>
    /// <param name="proxyOptions">
    /// The proxy options.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RadialGradientBrushProxy(IRadialGradientBrush objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    /// <inheritdoc/>
    public Point2Float Center
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return this.innerRefT.Center; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set { this.innerRefT.Center = value; }
    }

    /// <inheritdoc/>
    public Point2Float GradientOriginOffset
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return this.innerRefT.GradientOriginOffset; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set { this.innerRefT.GradientOriginOffset = value; }
    }

    /// <inheritdoc/>
    public float RadiusX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return this.innerRefT.RadiusX; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set { this.innerRefT.RadiusX = value; }
    }

    /// <inheritdoc/>
    public float RadiusY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return this.innerRefT.RadiusY; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set { this.innerRefT.RadiusY = value; }
    }

    /// <inheritdoc/>
    public IGradientStopCollection GradientStopCollection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return this.innerRefT.GradientStopCollection; }
    }

    /// <inheritdoc/>
    public float Opacity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return this.innerRefT.Opacity; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set { this.innerRefT.Opacity = value; }
    }

    /// <inheritdoc/>
    public Matrix3x2Float Transform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return this.innerRefT.Transform; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set { this.innerRefT.Transform = value; }
    }

    /// <inheritdoc/>
    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return this.innerRefT.Factory; }
    }
}
