/*
 * Wraps an IDeviceLayer so that reading its size and reaching its factory each check the proxy's
 * disposal state before forwarding to the wrapped layer. The factory class builds the proxy by
 * casting a general object reference, and the constructor runs the wrapped layer's own disposal
 * check too.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IDeviceLayerProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws an InvalidCastException if the reference is not an IDeviceLayer.
            return new IDeviceLayerProxy((IDeviceLayer)objectRef, proxyOptions);
        }
    }

    internal sealed class IDeviceLayerProxy
        : ObjectRefProxy<IDeviceLayer>
        , IDeviceLayer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceLayerProxy(IDeviceLayer objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Size has no setter here; each read goes to the inner layer, so nothing is
                // cached.
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            // The inner layer's HRESULT is returned unchanged.
            return InnerRef.GetFactory(ppFactory7);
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
