/*
 * Defines the scoped handle that D2D1DrawTransform members open before calling into Direct2D.
 * Building it rejects a disposed wrapper. Its pointer property lends the native interface without
 * adding a reference. Disposing it keeps the wrapper reachable up to that point, so the borrowed
 * pointer cannot outlive the object that owns it.
 */
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1
{
    internal partial class D2D1DrawTransform
    {
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1DrawTransform self;

            /// <summary>
            /// WARN: This doesn't call <see cref="IUnknown.AddRef"/>.
            /// </summary>
            public unsafe ID2D1DrawTransform* pD2D1DrawTransform
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1DrawTransform*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1DrawTransform self)
            {
                // Checked before the field is stored, so a disposed wrapper throws before any
                // member reaches native code.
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
