/*
 * Wraps a native Direct2D geometry realization pointer as an IGeometryRealization; it adds no
 * members beyond lifetime handling and construction helpers. AcquireSelfHandle gives scoped access
 * to the native pointer after checking the wrapper is not disposed. The Try factory methods query
 * an IUnknown for the realization interface and return null when it is unsupported.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1GeometryRealization>]
    internal unsafe class D2D1GeometryRealization
        : D2D1Resource,
          IGeometryRealization
    {
        public D2D1GeometryRealization(ID2D1GeometryRealization* pObject)
            : base((ID2D1Resource*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// Being a ref struct, the handle cannot escape the scope that acquired it, which ties the
        /// raw pointer's use to that scope.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1GeometryRealization self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1GeometryRealization self)
            {
                // Throws before the handle exists if the wrapper is already disposed.
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// Keeps the wrapper reachable until the handle is disposed, so its native object is
            /// not released mid-use.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(this.self);

            /// <summary>
            /// The pointer carries no added reference and must not be kept after the handle is
            /// disposed.
            /// </summary>
            public ID2D1GeometryRealization* pD2D1GeometryRealization
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1GeometryRealization*)this.self.DangerousGetNativeObjectNoAddRef();
            }
        }

        internal static D2D1GeometryRealization Create(ID2D1GeometryRealization* pObject) => new(pObject);

        /// <summary>
        /// Returns null rather than throwing when the object does not implement the realization
        /// interface; the ComPtr releases the queried reference on return.
        /// </summary>
        internal static D2D1GeometryRealization? TryCreate(IUnknown* pUnknown)
        {
            using var spGeometryRealization = default(ComPtr<ID2D1GeometryRealization>);

            return pUnknown->QueryInterface(__uuidof<ID2D1GeometryRealization>(), (void**)spGeometryRealization.GetAddressOf()).SUCCEEDED
                ? Create(spGeometryRealization.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1GeometryRealization* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1GeometryRealizationProxy(
                innerRef,
                pObject,
                proxyOptions);
        }

        /// <summary>
        /// Same query pattern as TryCreate, producing a proxy over innerRef when the interface is
        /// present.
        /// </summary>
        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var spGeometryRealization = default(ComPtr<ID2D1GeometryRealization>);

            return pUnknown->QueryInterface(__uuidof<ID2D1GeometryRealization>(), (void**)spGeometryRealization.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spGeometryRealization.Get(), proxyOptions)
                : null;
        }
    }
}
