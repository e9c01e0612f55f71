/*
 * Defines the short-lived handle that each D2D1DrawInfo member opens before calling into Direct2D.
 * Building the handle checks that the wrapper is not disposed. Its pointer property gives out the
 * native interface without adding a reference. Disposing the handle keeps the wrapper reachable
 * until the scope ends, so the borrowed pointer is not used after the wrapper could be collected.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using TFXWindows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial class D2D1DrawInfo
    {
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1DrawInfo self;

            /// <summary>
            /// WARN: This doesn't call <see cref="IUnknown.AddRef"/>.
            /// </summary>
            public ID2D1DrawInfo* pD2D1DrawInfo
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1DrawInfo*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1DrawInfo self)
            {
                // Runs before the field is set, so a disposed wrapper throws here, ahead of any
                // native call.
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
