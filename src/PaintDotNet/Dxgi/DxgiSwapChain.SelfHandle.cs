using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

// The scoped native-pointer access of DxgiSwapChain and DxgiSwapChain1, as DxgiSwapChain2 has it:
// each level hides the base AcquireSelfHandle so its members get the pointer of their own
// interface.
unsafe partial class DxgiSwapChain
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// Creating it throws if this wrapper is disposed; Dispose keeps the wrapper reachable until
    /// the scope ends, so it is not collected while the raw pointer is in use.
    /// </summary>
    protected new readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiSwapChain self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiSwapChain self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// The pointer carries no added reference. It is valid only while this handle is in scope.
        /// </summary>
        public IDXGISwapChain* pDXGISwapChain
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGISwapChain*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}

unsafe partial class DxgiSwapChain1
{
    /// <summary>
    /// The dirty rectangles, scroll rectangle and scroll offset are copied into their native
    /// forms (RECTs and a POINT) for the call; a null scroll rectangle or offset is passed as null.
    /// </summary>
    internal void Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
    {
        using var scopedSelf = AcquireSelfHandle();

        ReadOnlySpan<RectInt32> dirtyRects = presentParameters.DirtyRects;
        using NativeAlloc<RECT> dirtyRectsNative = NativeAlloc.New<RECT>(dirtyRects.Length, true);
        WindowsUtil.ConvertToRECTs(dirtyRects, dirtyRectsNative);

        RECT scrollRect = default;
        POINT scrollOffset = default;
        RectInt32? maybeScrollRect = presentParameters.ScrollRect;
        Point2Int32? maybeScrollOffset = presentParameters.ScrollOffset;
        if (maybeScrollRect.HasValue)
        {
            RectInt32 rect = maybeScrollRect.Value;
            scrollRect = new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        if (maybeScrollOffset.HasValue)
        {
            scrollOffset.x = maybeScrollOffset.Value.X;
            scrollOffset.y = maybeScrollOffset.Value.Y;
        }

        DXGI_PRESENT_PARAMETERS parameters;
        parameters.DirtyRectsCount = (uint)dirtyRects.Length;
        parameters.pDirtyRects = dirtyRects.Length == 0 ? null : (RECT*)dirtyRectsNative;
        parameters.pScrollRect = maybeScrollRect.HasValue ? &scrollRect : null;
        parameters.pScrollOffset = maybeScrollOffset.HasValue ? &scrollOffset : null;

        scopedSelf.pDXGISwapChain1->Present1((uint)syncInterval, (uint)presentFlags, &parameters).ThrowOnError();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle() => new(this);

    protected new readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiSwapChain1 self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiSwapChain1 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public IDXGISwapChain1* pDXGISwapChain1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGISwapChain1*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
