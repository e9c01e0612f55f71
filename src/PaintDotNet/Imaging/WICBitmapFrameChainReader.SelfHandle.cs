using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

// The scoped native-pointer access of WICBitmapFrameChainReader, as the other wrappers have it: it hides the base
// class's AcquireSelfHandle so the members get the pointer of their own interface.
internal unsafe partial class WICBitmapFrameChainReader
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
        private readonly WICBitmapFrameChainReader self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICBitmapFrameChainReader self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// The pointer carries no added reference. It is valid only while this handle is in scope.
        /// </summary>
        public IWICBitmapFrameChainReader* pWICBitmapFrameChainReader
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapFrameChainReader*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
