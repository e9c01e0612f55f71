/*
 * Wraps an ISvgPaint object reference so that every ISvgPaint member, including those it inherits,
 * is reached through the proxy. Each member first calls the proxy's own VerifyNotDisposed and then
 * forwards the call to InnerRef unchanged. The base ObjectRefProxy<ISvgPaint> receives the
 * reference and options and supplies InnerRef, and the constructor also checks the wrapped object
 * itself. Results from the inner object, including clones and the factory, are returned as they
 * come and are not wrapped again.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

[Equatable]
internal sealed class ISvgPaintProxy
    : ObjectRefProxy<ISvgPaint>
    , ISvgPaint
{
    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgPaintProxy(ISvgPaint objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs after the base constructor has taken the reference, and checks the wrapped object
        // rather than the proxy, so construction only completes around an object that passes its
        // own VerifyNotDisposed.
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    public ColorRgba128Float Color
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Each accessor checks the proxy first and only then touches InnerRef; the setters
            // keep the same order, so a value is written only after the check has returned.
            VerifyNotDisposed();
            return InnerRef.Color;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.Color = value;
        }
    }

    /// <inheritdoc/>
    public string ID
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ID;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.ID = value;
        }
    }

    /// <inheritdoc/>
    public SvgPaintType PaintType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PaintType;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.PaintType = value;
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgPaint Clone()
    {
        VerifyNotDisposed();
        return InnerRef.Clone();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    ISvgAttribute ISvgAttribute.Clone()
    {
        VerifyNotDisposed();
        // The cast routes the call to the inner object's ISvgAttribute.Clone, which may be an
        // explicit implementation distinct from the typed Clone above.
        return ((ISvgAttribute)InnerRef).Clone();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgElement GetElement()
    {
        VerifyNotDisposed();
        return InnerRef.GetElement();
    }

    /// <inheritdoc/>
    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    /// <inheritdoc/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    object ICloneable.Clone()
    {
        VerifyNotDisposed();
        return ((ICloneable)InnerRef).Clone();
    }
}
