/*
 * Wraps an IDxgiFactory1 in a proxy, so callers get an IDxgiFactory1 whose every member first
 * calls the proxy's VerifyNotDisposed and then forwards to the wrapped reference, InnerRef, with
 * its arguments unchanged. IDxgiFactory1ProxyFactory is the entry point: CreateProxy narrows a
 * general IObjectRef to IDxgiFactory1 and builds the proxy with the given options. The proxy
 * declares no fields of its own. Adapters, swap chains and parents come straight back from
 * InnerRef without being wrapped here.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class IDxgiFactory1ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // A reference that does not implement IDxgiFactory1 fails this cast with
            // InvalidCastException before any proxy is built.
            return new IDxgiFactory1Proxy((IDxgiFactory1)objectRef, proxyOptions);
        }
    }
    internal sealed class IDxgiFactory1Proxy
        : ObjectRefProxy<IDxgiFactory1>
        , IDxgiFactory1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiFactory1Proxy(IDxgiFactory1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object itself, not the proxy. It runs only after base(objectRef,
            // proxyOptions), because C# runs the base constructor first.
            objectRef.VerifyNotDisposed();
        }
        /// <inheritdoc/>
        public bool IsCurrent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.IsCurrent;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiAdapter1 GetAdapter(int adapter)
        {
            VerifyNotDisposed();
            return this.InnerRef.GetAdapter(
                adapter);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiSwapChain CreateSwapChain(
            IObjectRef device,
            in DxgiSwapChainDescription description)
        {
            VerifyNotDisposed();
            return InnerRef.CreateSwapChain(
                device,
                in description);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MakeWindowAssociation(
            nint windowHandle,
            DxgiMakeWindowAssociationFlags flags)
        {
            VerifyNotDisposed();
            InnerRef.MakeWindowAssociation(
                windowHandle,
                flags);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetParent()
        {
            VerifyNotDisposed();
            return InnerRef.GetParent();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Calls made through an IDxgiFactory reference land in the public CreateSwapChain above,
        /// so they pass through the same disposal check.
        /// </summary>
        IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description) => CreateSwapChain(device, in description);
    }
}
