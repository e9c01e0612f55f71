/*
 * Wraps an IPdnDxgiSwapChain reference and forwards swap chain queries, presentation, buffer
 * region tracking, color space and frame latency calls to it. Each shown member first calls the
 * proxy's own VerifyNotDisposed and only then reads or calls InnerRef, so a disposed proxy throws
 * before the wrapped object is touched. The constructor also checks the wrapped object, so both
 * the proxy and its target must be live when the proxy is built. The proxy keeps no state of its
 * own beyond what the ObjectRefProxy base holds, and every value or reference it returns comes
 * straight from the inner object.
 */
using PaintDotNet.Interop;
using PaintDotNet.Imaging;
using System.Threading;
using PaintDotNet.Rendering;

namespace PaintDotNet.Dxgi.Proxies;

/// <summary>
/// Forwards every member of the wrapped swap chain, checking first that this proxy is not disposed
/// so a stale proxy fails at the call instead of reaching the inner object.
/// </summary>
internal class IPdnDxgiSwapChainProxy
    : ObjectRefProxy<IPdnDxgiSwapChain>,
      IPdnDxgiSwapChain
{
    /// <summary>
    /// AggressiveInlining here and on each forwarder asks the JIT to inline the check-and-forward
    /// pair at the call site, which keeps the proxy layer cheap on hot paths such as presenting.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPdnDxgiSwapChainProxy(IPdnDxgiSwapChain objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Fails construction early if the wrapped swap chain is already disposed, so a proxy never
        // starts out wrapping a dead object.
        objectRef.VerifyNotDisposed();
    }

    public long CurrentPresentCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // This checks the proxy's disposed state, not the inner swap chain's, and it has to
            // run before InnerRef is read so that a disposed proxy never forwards the call.
            VerifyNotDisposed();
            return InnerRef.CurrentPresentCount;
        }
    }

    public IDxgiSwapChain4 DxgiSwapChain
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.DxgiSwapChain;
        }
    }

    public bool HasFrameLatencyHandle
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.HasFrameLatencyHandle;
        }
    }

    public long TotalPresentCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.TotalPresentCount;
        }
    }

    /// <summary>
    /// The proxy does no range check on buffer; the index reaches the inner swap chain unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BooleanRegion GetBufferInvalidRegion(int buffer)
    {
        VerifyNotDisposed();
        return InnerRef.GetBufferInvalidRegion(buffer);
    }

    /// <summary>
    /// This takes no buffer index, unlike ValidateBufferRegion below, so the region alone is passed
    /// on.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InvalidateBuffersRegion(BooleanRegion region)
    {
        VerifyNotDisposed();
        InnerRef.InvalidateBuffersRegion(region);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ValidateBufferRegion(int buffer, BooleanRegion region)
    {
        VerifyNotDisposed();
        InnerRef.ValidateBufferRegion(buffer, region);
    }

    /// <summary>
    /// The nullable result is passed back as is, so a null from the inner swap chain reaches the
    /// caller as null, and the timeout and alertable flag are forwarded without change.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public NativeWaitResult? WaitForFrameLatencyHandle(int waitTimeoutMs, bool alertable)
    {
        VerifyNotDisposed();
        return InnerRef.WaitForFrameLatencyHandle(waitTimeoutMs, alertable);
    }

    public int CurrentBackBufferIndex
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The inner reference is cast to the older swap chain interfaces here and below; this
            // relies on the wrapped object implementing IDxgiSwapChain3, 2, 1 and the base
            // interfaces as well.
            return InnerRef.CurrentBackBufferIndex;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DxgiSwapChainColorSpaceSupportFlags CheckColorSpaceSupport(DxgiColorSpace colorSpace)
    {
        VerifyNotDisposed();
        return InnerRef.CheckColorSpaceSupport(colorSpace);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetColorSpace(DxgiColorSpace colorSpace)
    {
        VerifyNotDisposed();
        InnerRef.SetColorSpace(colorSpace);
    }

    /// <summary>
    /// Both the getter and the setter run the disposal check, so reading or writing the latency
    /// through a disposed proxy throws alike.
    /// </summary>
    public int MaximumFrameLatency
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.MaximumFrameLatency;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.MaximumFrameLatency = value;
        }
    }

    public SizeInt32 SourceSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SourceSize;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.SourceSize = value;
        }
    }

    /// <summary>
    /// The WaitHandle is whatever the inner swap chain returns; the proxy neither wraps it nor
    /// takes over its disposal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public WaitHandle TryGetFrameLatencyWaitableObject()
    {
        VerifyNotDisposed();
        return InnerRef.TryGetFrameLatencyWaitableObject();
    }

    public ColorRgba128Float BackgroundColor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.BackgroundColor;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.BackgroundColor = value;
        }
    }

    public DxgiSwapChainDescription1 Description1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Description1;
        }
    }

    public nint Hwnd
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Hwnd;
        }
    }

    /// <summary>
    /// The in modifier passes the parameters struct by read-only reference, so forwarding it to the
    /// inner object does not copy it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
    {
        VerifyNotDisposed();
        InnerRef.Present1(syncInterval, presentFlags, presentParameters);
    }

    public DxgiSwapChainDescription Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Description;
        }
    }

    /// <summary>
    /// The returned IObjectRef comes directly from the inner swap chain and is not wrapped in a
    /// proxy, so it carries none of this proxy's disposal checks.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetBuffer(int buffer, Type interfaceType)
    {
        VerifyNotDisposed();
        return InnerRef.GetBuffer(buffer, interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Present(int syncInterval, DxgiPresent flags)
    {
        VerifyNotDisposed();
        InnerRef.Present(syncInterval, flags);
    }

    /// <summary>
    /// All five arguments are forwarded unchanged; the proxy adds no validation of count, size,
    /// format or flags.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ResizeBuffers(int bufferCount, int width, int height, DxgiFormat newFormat, DxgiSwapChainFlags swapChainFlags)
    {
        VerifyNotDisposed();
        InnerRef.ResizeBuffers(bufferCount, width, height, newFormat, swapChainFlags);
    }

    /// <summary>
    /// Like GetParent below, this returns the inner object's reference directly, so it is not tied
    /// to this proxy's lifetime checks.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetDevice()
    {
        VerifyNotDisposed();
        return InnerRef.GetDevice();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();
        return InnerRef.GetParent();
    }

    /// <summary>
    /// Marked obsolete as an error so that no code can call this member directly; it still forwards
    /// to the inner object after the disposal check.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// Explicit implementation routes calls made through IDxgiSwapChain1 to the public Present1, so
    /// both paths get the same disposal check.
    /// </summary>
    void IDxgiSwapChain1.Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
        => Present1(syncInterval, presentFlags, presentParameters);
}
