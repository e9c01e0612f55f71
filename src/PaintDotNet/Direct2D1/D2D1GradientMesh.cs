/*
 * Wraps a native Direct2D gradient mesh and exposes its patches as a read-only list. The list is
 * copied out of the native object on first access and cached. The native patch structs are written
 * straight into a pinned managed array. AcquireSelfHandle checks disposal and keeps the wrapper
 * alive around each native call. The static helpers build a wrapper or proxy, with Try forms that
 * query an IUnknown first.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1GradientMesh>]
    internal unsafe class D2D1GradientMesh
        : D2D1Resource,
          IGradientMesh
    {
        /// <summary>
        /// Null until Patches is first read; afterwards it holds the copied patches, and later
        /// reads do not query the native mesh again.
        /// </summary>
        private GradientMeshPatch[]? patches;

        public D2D1GradientMesh(ID2D1GradientMesh* pObject)
            : base((ID2D1Resource*)pObject)
        {
        }

        public IReadOnlyList<GradientMeshPatch> Patches
        {
            get
            {
                using var self = this.AcquireSelfHandle();

                if (this.patches is null)
                {
                    // The checked cast throws OverflowException instead of producing a negative
                    // array length if the native count exceeds int.MaxValue.
                    int patchCount = checked((int)self.pD2D1GradientMesh->GetPatchCount());
                    var localPatches = new GradientMeshPatch[patchCount];

                    // Pinning lets the native call write patches straight into the managed array,
                    // which requires GradientMeshPatch to match D2D1_GRADIENT_MESH_PATCH's layout.
                    fixed (GradientMeshPatch* pLocalPatches = localPatches)
                    {
                        // Reads from index 0 for the full count; a failed HRESULT is thrown by
                        // ThrowOnError before the cache is set.
                        self.pD2D1GradientMesh->GetPatches(
                            0,
                            (D2D1_GRADIENT_MESH_PATCH*)pLocalPatches,
                            (uint)patchCount)
                            .ThrowOnError();
                    }

                    // Assigned only after a successful copy, so a failure leaves the cache null
                    // and the next read retries.
                    this.patches = localPatches;
                }

                return this.patches;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1GradientMesh self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1GradientMesh self)
            {
                // Throws before any native call if the mesh wrapper is disposed.
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// Keeps the wrapper reachable until the native call made through this handle has
            /// returned.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(this.self);

            public ID2D1GradientMesh* pD2D1GradientMesh
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1GradientMesh*)this.self.DangerousGetNativeObjectNoAddRef();
            }
        }

        internal static D2D1GradientMesh Create(ID2D1GradientMesh* pObject) => new(pObject);

        /// <summary>
        /// Returns null if the object is not a gradient mesh; the queried reference is released by
        /// the ComPtr on return.
        /// </summary>
        internal static D2D1GradientMesh? TryCreate(IUnknown* pUnknown)
        {
            using var spGradientMesh = default(ComPtr<ID2D1GradientMesh>);

            return pUnknown->QueryInterface(__uuidof<ID2D1GradientMesh>(), (void**)spGradientMesh.GetAddressOf()).SUCCEEDED
                ? Create(spGradientMesh.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1GradientMesh* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1GradientMeshProxy(
                innerRef,
                pObject,
                proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var spGradientMesh = default(ComPtr<ID2D1GradientMesh>);

            return pUnknown->QueryInterface(__uuidof<ID2D1GradientMesh>(), (void**)spGradientMesh.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spGradientMesh.Get(), proxyOptions)
                : null;
        }
    }
}
