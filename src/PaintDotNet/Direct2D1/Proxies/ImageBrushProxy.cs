/*
 * Wraps an IImageBrush in a proxy that still implements IImageBrush. The internal factory builds
 * the proxy from an untyped IObjectRef and its options. Every property get and set and every
 * method call goes to InnerRef, which the proxy inherits from ObjectRefProxy<IImageBrush>. The
 * proxy keeps no state of its own, so reads always reflect the wrapped brush and writes change it
 * directly.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class ImageBrushProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef is not an IImageBrush, so this
        // factory only suits brush references. A null objectRef passes the cast and reaches the
        // base constructor.
        return new ImageBrushProxy((IImageBrush)objectRef, proxyOptions);
    }
}

/// <summary>
/// Provides a proxied <see cref="IImageBrush"/> object reference.
/// </summary>
public class ImageBrushProxy
    : ObjectRefProxy<IImageBrush>,
    IImageBrush
{
    /// <summary>
    /// Hands both arguments to the base class, which supplies InnerRef; the constructor adds
    /// nothing of its own.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ImageBrushProxy(
        IImageBrush objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    #region Properties

    /// <inheritdoc/>
    public ExtendMode ExtendModeX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.InnerRef.ExtendModeX;
        // Writes go straight to the wrapped brush with no copy kept here, so a later get reads
        // back whatever the brush holds.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.InnerRef.ExtendModeX = value;
    }

    /// <inheritdoc/>
    public ExtendMode ExtendModeY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.InnerRef.ExtendModeY;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.InnerRef.ExtendModeY = value;
    }

    /// <inheritdoc/>
    public InterpolationMode InterpolationMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.InnerRef.InterpolationMode;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.InnerRef.InterpolationMode = value;
    }

    /// <inheritdoc/>
    public RectFloat SourceRectangle
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.InnerRef.SourceRectangle;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.InnerRef.SourceRectangle = value;
    }

    #endregion

    #region Methods

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceImage GetImage()
    {
        return this.InnerRef.GetImage();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetImage(IDeviceImage image)
    {
        // The image argument is passed through unchanged, with no check for null.
        this.InnerRef.SetImage(image);
    }

    #endregion

    #region IBrush Methods

    /// <inheritdoc/>
    public float Opacity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.InnerRef.Opacity;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.InnerRef.Opacity = value;
    }

    /// <inheritdoc/>
    public Matrix3x2Float Transform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.InnerRef.Transform;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.InnerRef.Transform = value;
    }

    #endregion

    #region IFactoryProperty Methods

    /// <inheritdoc/>
    public IDirect2DFactory1 Factory
    {
        // Casts the wrapped brush's factory to IDirect2DFactory1, so this getter throws
        // InvalidCastException if that factory is only an IDirect2DFactory.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IDirect2DFactory1)this.InnerRef.Factory;
    }

    /// <inheritdoc/>
    IDirect2DFactory IFactoryProperty.Factory
    {
        // This explicit IFactoryProperty member returns the same factory without the cast, so
        // callers holding the proxy as IFactoryProperty never meet the cast failure above.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => InnerRef.Factory;
    }
    #endregion
}
