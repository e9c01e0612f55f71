/*
 * Wraps a native ID2D1TransformedGeometry, a source geometry paired with a 3x2 matrix, and exposes
 * both through ITransformedGeometry; the other geometry operations come from D2D1Geometry.
 * SourceGeometry is fetched from native code on first read and cached in a field that the class
 * disposes together with itself. Both properties go through a SelfHandle, which checks for
 * disposal and keeps the wrapper reachable during the native call.
 */
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1TransformedGeometry>]
    internal partial class D2D1TransformedGeometry
        : D2D1Geometry,
        ITransformedGeometry
    {
        /// <summary>
        /// Lazily filled cache for SourceGeometry. This object owns it and frees it in Dispose.
        /// </summary>
        private IGeometry? sourceGeometry;

        public unsafe D2D1TransformedGeometry(ID2D1TransformedGeometry* pObject)
            : base((ID2D1Geometry*)pObject)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the cached source wrapper, passing the disposing flag along, before the base
            // class disposes itself.
            DisposableUtil.Free(ref sourceGeometry, disposing);
            base.Dispose(disposing);
        }

        /// <inheritdoc/>
        public unsafe IGeometry SourceGeometry
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                // Only the first read calls into native code; later reads return the same wrapper
                // instance.
                if (sourceGeometry is null)
                {
                    using var spSourceGeometry = new ComPtr<ID2D1Geometry>();
                    // The native getter returns no HRESULT and writes a reference into the ComPtr,
                    // which is released when this block ends, after CreateRef has run.
                    selfHandle.pD2D1TransformedGeometry->GetSourceGeometry(spSourceGeometry.GetAddressOf());

                    sourceGeometry = ObjectExtensions.NotNull(ComObjectRef.CreateRef<IGeometry>(spSourceGeometry), "ComObjectRef.CreateRef<IGeometry>(spSourceGeometry)");
                }

                return sourceGeometry;
            }
        }

        /// <inheritdoc/>
        public unsafe Matrix3x2Float Transform
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                D2D_MATRIX_3X2_F transformNative;
                // Fills the local matrix directly; like the getter above, this native call returns
                // no HRESULT to check.
                selfHandle.pD2D1TransformedGeometry->GetTransform(&transformNative);

                // Reinterprets the native matrix bit for bit instead of copying fields, so it
                // relies on both structs sharing size and element order.
                return Unsafe.BitCast<D2D_MATRIX_3X2_F, Matrix3x2Float>(transformNative);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// Same guard as in the other wrappers: disposal is checked on construction, and
        /// GC.KeepAlive in Dispose keeps this object reachable while its raw pointer is used.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1TransformedGeometry self;

            public unsafe ID2D1TransformedGeometry* pD2D1TransformedGeometry
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1TransformedGeometry*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1TransformedGeometry self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }
    }
}
