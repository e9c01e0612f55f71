/*
 * Forwards the ISvgPathData surface to a wrapped object reference: a list of path commands
 * alongside a flat array of float segment data. Each member calls the proxy's VerifyNotDisposed
 * and then passes its arguments straight to InnerRef, so counts, spans and start indices reach the
 * inner object unchanged. Any range checking is therefore the inner object's. The two arrays are
 * read, updated and trimmed by separate methods, and the proxy leaves any agreement between
 * CommandsCount and SegmentDataCount to the caller and the inner object.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

[Equatable]
internal sealed class ISvgPathDataProxy
    : ObjectRefProxy<ISvgPathData>
    , ISvgPathData
{
    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgPathDataProxy(ISvgPathData objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // As in the other proxy constructors, the wrapped object, not the proxy, is checked once
        // the base has stored it.
        objectRef.VerifyNotDisposed();
    }
    /// <inheritdoc/>
    public int CommandsCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.CommandsCount;
        }
    }

    /// <inheritdoc/>
    public int SegmentDataCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SegmentDataCount;
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgPathData Clone()
    {
        VerifyNotDisposed();
        return InnerRef.Clone();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPathGeometry CreatePathGeometry(FillMode fillMode)
    {
        VerifyNotDisposed();
        // The returned geometry comes from the inner object as is, and fillMode passes through
        // unchanged.
        return InnerRef.CreatePathGeometry(fillMode);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetCommands(Span<SvgPathCommand> commands, int startIndex = 0)
    {
        // The caller owns the span and the inner object writes into it; startIndex defaults to 0
        // and is forwarded as given, with no length check here.
        VerifyNotDisposed();
        InnerRef.GetCommands(commands, startIndex);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetSegmentData(Span<float> data, int startIndex = 0)
    {
        VerifyNotDisposed();
        InnerRef.GetSegmentData(data, startIndex);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RemoveCommandsAtEnd(int commandsCount)
    {
        VerifyNotDisposed();
        // Removal is forwarded without comparing commandsCount to CommandsCount, so zero, negative
        // or oversized counts are left to the inner object.
        InnerRef.RemoveCommandsAtEnd(commandsCount);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RemoveSegmentDataAtEnd(int dataCount)
    {
        VerifyNotDisposed();
        InnerRef.RemoveSegmentDataAtEnd(dataCount);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void UpdateCommands(ReadOnlySpan<SvgPathCommand> commands, int startIndex = 0)
    {
        VerifyNotDisposed();
        // Takes a read-only span, so the proxy cannot alter the caller's data; the inner object
        // decides how startIndex plus the span length relates to the current count.
        InnerRef.UpdateCommands(commands, startIndex);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void UpdateSegmentData(ReadOnlySpan<float> data, int startIndex = 0)
    {
        VerifyNotDisposed();
        InnerRef.UpdateSegmentData(data, startIndex);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    ISvgAttribute ISvgAttribute.Clone()
    {
        VerifyNotDisposed();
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
