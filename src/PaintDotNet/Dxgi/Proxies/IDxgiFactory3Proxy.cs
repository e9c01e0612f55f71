/*
 * Proxies an IDxgiFactory3 by forwarding to InnerRef after calling VerifyNotDisposed on the proxy,
 * in the same way as the lower-numbered factory proxies. Its members match the IDxgiFactory2 proxy
 * one for one: two swap-chain creators, IsCurrent, GetAdapter, CreateSwapChain,
 * MakeWindowAssociation and GetParent. It adds no new member in the proxy.
 * IDxgiFactory3ProxyFactory narrows an IObjectRef to IDxgiFactory3 and builds the proxy. No state
 * is declared here, and results are returned from InnerRef without wrapping, so lifetime of the
 * returned objects follows InnerRef's rules.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class IDxgiFactory3ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // A reference that lacks IDxgiFactory3 fails this cast with InvalidCastException.
            return new IDxgiFactory3Proxy((IDxgiFactory3)objectRef, proxyOptions);
        }
    }
    internal sealed class IDxgiFactory3Proxy
        : ObjectRefProxy<IDxgiFactory3>
        , IDxgiFactory3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiFactory3Proxy(IDxgiFactory3 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped factory once at construction. From here on, each member checks
            // the proxy instead.
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiSwapChain1 CreateSwapChainForComposition(
            IObjectRef device,
            in DxgiSwapChainDescription1 description,
            IDxgiOutput? restrictToOutput = null)
        {
            VerifyNotDisposed();
            // Arguments go through untouched. The description stays a by-reference in parameter
            // and a null output is allowed.
            return InnerRef.CreateSwapChainForComposition(
                device,
                in description,
                restrictToOutput);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiSwapChain1 CreateSwapChainForHwnd(
            IObjectRef device,
            nint hwnd,
            in DxgiSwapChainDescription1 description,
            in DxgiSwapChainFullscreenDescription? fullscreenDescription = null,
            IDxgiOutput? restrictToOutput = null)
        {
            VerifyNotDisposed();
            // Both the nullable fullscreen description and restrictToOutput default to null and
            // are forwarded as given, so InnerRef decides what null means.
            return InnerRef.CreateSwapChainForHwnd(
                device,
                hwnd,
                in description,
                in fullscreenDescription,
                restrictToOutput);
        }

        /// <inheritdoc/>
        public bool IsCurrent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Read afresh from InnerRef on each access. The proxy caches nothing.
                return InnerRef.IsCurrent;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiAdapter1 GetAdapter(int adapter)
        {
            VerifyNotDisposed();
            // No range check happens here, so any index, including a negative one, is handed to
            // InnerRef as is.
            return InnerRef.GetAdapter(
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
        /// The explicit IDxgiFactory2 and IDxgiFactory members only call the public methods, which
        /// keeps one code path with one disposal check for calls through either interface.
        /// </summary>
        IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForComposition(IObjectRef device, in DxgiSwapChainDescription1 description, IDxgiOutput? restrictToOutput = null) => CreateSwapChainForComposition(device, in description, restrictToOutput);

        IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForHwnd(IObjectRef device, nint hwnd, in DxgiSwapChainDescription1 description, in DxgiSwapChainFullscreenDescription? fullscreenDescription = null, IDxgiOutput? restrictToOutput = null) => CreateSwapChainForHwnd(device, hwnd, in description, in fullscreenDescription, restrictToOutput);

        IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description) => CreateSwapChain(device, in description);
    }
}
