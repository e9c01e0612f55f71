/*
 * Wraps an IDXGISwapChain2 on top of the DxgiSwapChain1 wrapper and adds maximum frame latency,
 * source size and the frame-latency wait handle. Every member opens a SelfHandle in a using block.
 * Its constructor throws through VerifyNotDisposed if the wrapper is disposed, it hands out the
 * native pointer without adding a reference, and its Dispose keeps the wrapper reachable until the
 * call ends. ThrowOnError turns failing HRESULTs into exceptions.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGISwapChain2>]
internal unsafe partial class DxgiSwapChain2
    : DxgiSwapChain1
    , IDxgiSwapChain2
{
    public DxgiSwapChain2(IDXGISwapChain2* pObject)
        : base((IDXGISwapChain1*)pObject)
    {
    }

    public int MaximumFrameLatency
    {
        get
        {
            using var self = this.AcquireSelfHandle();

            uint maxLatency;
            self.pDXGISwapChain2->GetMaximumFrameLatency(&maxLatency).ThrowOnError();
            return (int)maxLatency;
        }

        set
        {
            using var self = this.AcquireSelfHandle();

            // The checked cast throws an OverflowException for a negative value; without it, -1
            // would reach DXGI as 4294967295.
            self.pDXGISwapChain2->SetMaximumFrameLatency(checked((uint)value)).ThrowOnError();
        }
    }

    public SizeInt32 SourceSize
    {
        get
        {
            using var self = this.AcquireSelfHandle();

            uint width;
            uint height;
            self.pDXGISwapChain2->GetSourceSize(&width, &height).ThrowOnError();
            return new SizeInt32((int)width, (int)height);
        }

        set
        {
            using var self = this.AcquireSelfHandle();

            // Both dimensions are cast checked, so a negative width or height throws before the
            // native call instead of wrapping to a huge unsigned size.
            self.pDXGISwapChain2->SetSourceSize(checked((uint)value.Width), checked((uint)value.Height)).ThrowOnError();
        }
    }

    public WaitHandle? TryGetFrameLatencyWaitableObject()
    {
        using var self = this.AcquireSelfHandle();

        HANDLE handle = self.pDXGISwapChain2->GetFrameLatencyWaitableObject();
        // A null native handle yields null rather than a wait handle, so callers must handle the
        // case where no waitable object is available.
        if (handle == HANDLE.NULL)
        {
            return null;
        }
        else
        {
            // The SafeWaitHandle is created as owner of the handle, so disposing the returned
            // WaitHandle also closes the native handle.
            return new FrameLatencyWaitHandle(new((nint)handle, true));
        }
    }

    /// <summary>
    /// WaitHandle is abstract; this subclass exists only so the SafeWaitHandle can be installed on
    /// a concrete instance.
    /// </summary>
    private sealed class FrameLatencyWaitHandle
        : WaitHandle
    {
        public FrameLatencyWaitHandle(Microsoft.Win32.SafeHandles.SafeWaitHandle handle)
        {
            SafeWaitHandle = handle;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiSwapChain2 self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiSwapChain2 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public IDXGISwapChain2* pDXGISwapChain2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGISwapChain2*)self.DangerousGetNativeObjectNoAddRef();
        }

        /// <summary>
        /// GC.KeepAlive keeps the wrapper reachable until the using scope ends, so it cannot be
        /// collected while the raw pointer taken from it is still in use.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
