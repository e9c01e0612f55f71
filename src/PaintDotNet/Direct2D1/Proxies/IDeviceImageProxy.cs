/*
 * Wraps an IDeviceImage so that each member first runs the proxy's own disposal check and then
 * forwards the call to the wrapped image. The factory class turns a general object reference into
 * this proxy by casting it, and the constructor also runs the wrapped image's own disposal check.
 * The proxy keeps no fields of its own, so all state lives in the wrapped object and the base
 * class.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IDeviceImageProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // A reference that is not an IDeviceImage fails at this cast with an
            // InvalidCastException before any proxy is built.
            return new IDeviceImageProxy((IDeviceImage)objectRef, proxyOptions);
        }
    }

    internal sealed class IDeviceImageProxy
        : ObjectRefProxy<IDeviceImage>
        , IDeviceImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImageProxy(IDeviceImage objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            // The check comes before InnerRef is touched, so a call on a disposed proxy stops
            // here; the inner object's HRESULT is returned unchanged.
            VerifyNotDisposed();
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
        /// Marking this obsolete with error set to true makes any direct call a compile error; the
        /// body still checks and then forwards through a cast.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
