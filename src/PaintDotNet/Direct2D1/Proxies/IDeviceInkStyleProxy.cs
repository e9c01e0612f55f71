/*
 * Wraps an IDeviceInkStyle so that reading or writing its nib shape and nib transform, and
 * reaching its factory, each check the proxy's disposal state before forwarding to the wrapped
 * style. The factory class builds this proxy by casting a general object reference, and the
 * constructor runs the wrapped style's own disposal check too. The class declares no fields, so
 * every value it reports comes from the inner style at the moment of the call.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IDeviceInkStyleProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws an InvalidCastException if the reference is not an IDeviceInkStyle.
            return new IDeviceInkStyleProxy((IDeviceInkStyle)objectRef, proxyOptions);
        }
    }

    internal sealed class IDeviceInkStyleProxy
        : ObjectRefProxy<IDeviceInkStyle>
        , IDeviceInkStyle
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceInkStyleProxy(IDeviceInkStyle objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public InkNibShape NibShape
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Each getter and setter checks the proxy first, so a disposed proxy fails before
                // the inner style is read or changed.
                return InnerRef.NibShape;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The setter writes straight through to the inner style; nothing is cached here.
                InnerRef.NibShape = value;
            }
        }

        public Matrix3x2Float NibTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.NibTransform;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // As with NibShape, the new transform is written directly to the inner style with
                // no validation in the proxy.
                InnerRef.NibTransform = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            // The inner object's HRESULT is returned as is; the proxy adds only the disposal
            // check.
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
