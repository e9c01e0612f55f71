/*
 * Wraps a geometry realization in a proxy through IGeometryRealizationProxyFactory, forwarding
 * only the factory members and the internal marker to InnerRef after a disposal check. The wrapped
 * object is also checked once when the proxy is built.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IGeometryRealizationProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef is not an IGeometryRealization.
            return new IGeometryRealizationProxy((IGeometryRealization)objectRef, proxyOptions);
        }
    }

    internal sealed class IGeometryRealizationProxy
        : ObjectRefProxy<IGeometryRealization>, IGeometryRealization
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealizationProxy(IGeometryRealization objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // The cast reaches the member, which InnerRef exposes only through IInternalImpl.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
