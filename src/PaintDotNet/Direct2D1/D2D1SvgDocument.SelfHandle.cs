using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

// The scoped native-pointer access of D2D1SvgDocument, as the other wrappers have it: it hides the base
// class's AcquireSelfHandle so the members get the pointer of their own interface.
internal unsafe partial class D2D1SvgDocument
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
        private readonly D2D1SvgDocument self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1SvgDocument self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// The pointer carries no added reference. It is valid only while this handle is in scope.
        /// </summary>
        public ID2D1SvgDocument* pD2D1SvgDocument
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1SvgDocument*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
