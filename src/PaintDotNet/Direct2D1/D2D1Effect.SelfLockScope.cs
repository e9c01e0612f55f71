/*
 * Defines the scoped handle that D2D1Effect members open before calling into Direct2D. Building it
 * rejects a disposed wrapper. Its pointer property lends the native effect without adding a
 * reference. Disposing it keeps the wrapper reachable until the scope ends, so the borrowed
 * pointer is never used past the wrapper's lifetime inside that scope.
 */
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    internal partial class D2D1Effect
    {
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1Effect self;

            /// <summary>
            /// WARN: This doesn't call <see cref="IUnknown.AddRef"/>.
            /// </summary>
            public unsafe ID2D1Effect* pD2D1Effect
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1Effect*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1Effect self)
            {
                // The disposal check comes first, so a disposed wrapper throws before any member
                // touches native code.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }
        }
    }
}
