/*
 * Wraps an IDeviceMesh so that opening it for tessellation and reaching its factory each check the
 * proxy's disposal state first, then forward to the wrapped mesh. The factory class builds the
 * proxy from a cast object reference, and the constructor runs the wrapped mesh's own disposal
 * check.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IDeviceMeshProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws an InvalidCastException if the reference is not an IDeviceMesh.
            return new IDeviceMeshProxy((IDeviceMesh)objectRef, proxyOptions);
        }
    }

    internal sealed class IDeviceMeshProxy
        : ObjectRefProxy<IDeviceMesh>
        , IDeviceMesh
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceMeshProxy(IDeviceMesh objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITessellationSink Open()
        {
            // The sink returned by the inner mesh is handed back as is, not wrapped in a proxy, so
            // it does not pass through this proxy's check when used later.
            VerifyNotDisposed();
            return InnerRef.Open();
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

        /// <summary>
        /// Error-level obsolete makes a direct call fail to compile.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
