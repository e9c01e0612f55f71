/*
 * Defines the scoped handle that D2D1DrawingStateBlock1 members open before calling into Direct2D.
 * Its constructor rejects a disposed wrapper. Its pointer property lends the native interface
 * without adding a reference. Disposing it keeps the wrapper reachable until the scope ends, so
 * the pointer stays backed by a live wrapper for that time.
 */
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1
{
    internal partial class D2D1DrawingStateBlock1
    {
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1DrawingStateBlock1 self;

            /// <summary>
            /// WARN: This doesn't call <see cref="IUnknown.AddRef"/>.
            /// </summary>
            public unsafe ID2D1DrawingStateBlock1* pD2D1DrawingStateBlock1
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1DrawingStateBlock1*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1DrawingStateBlock1 self)
            {
                // The disposal check happens first, so a disposed wrapper throws before any member
                // reaches native code.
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
