/*
 * Wraps an ISvgStrokeDashArray reference and forwards each member to it after the proxy's own
 * VerifyNotDisposed call. Dashes can be read and written as either SvgLength or float through
 * parallel overloads. The span's element type alone picks the overload, and both forms reach the
 * matching inner overload unchanged.
 */
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

[Equatable]
internal sealed class ISvgStrokeDashArrayProxy
    : ObjectRefProxy<ISvgStrokeDashArray>
    , ISvgStrokeDashArray
{
    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgStrokeDashArrayProxy(ISvgStrokeDashArray objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object itself once the base constructor has taken it.
        objectRef.VerifyNotDisposed();
    }
    /// <inheritdoc/>
    public int DashesCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.DashesCount;
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgStrokeDashArray Clone()
    {
        VerifyNotDisposed();
        return InnerRef.Clone();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetDashes(Span<SvgLength> dashes, int startIndex = 0)
    {
        VerifyNotDisposed();
        // This overload is chosen when the caller's span holds SvgLength; the inner object fills
        // it, and startIndex is forwarded as given.
        InnerRef.GetDashes(dashes, startIndex);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetDashes(Span<float> dashes, int startIndex = 0)
    {
        VerifyNotDisposed();
        // Same call shape with a float span; which form the inner object stores is not decided
        // here.
        InnerRef.GetDashes(dashes, startIndex);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RemoveDashesAtEnd(int dashesCount)
    {
        VerifyNotDisposed();
        // dashesCount is forwarded without a check against DashesCount.
        InnerRef.RemoveDashesAtEnd(dashesCount);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void UpdateDashes(ReadOnlySpan<SvgLength> dashes, int startIndex = 0)
    {
        VerifyNotDisposed();
        // Read-only spans leave the caller's data untouched, and at this level the SvgLength and
        // float update overloads differ only in element type.
        InnerRef.UpdateDashes(dashes, startIndex);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void UpdateDashes(ReadOnlySpan<float> dashes, int startIndex = 0)
    {
        VerifyNotDisposed();
        InnerRef.UpdateDashes(dashes, startIndex);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    ISvgAttribute ISvgAttribute.Clone()
    {
        VerifyNotDisposed();
        // The cast reaches the inner object's ISvgAttribute.Clone rather than the typed Clone
        // above.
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
