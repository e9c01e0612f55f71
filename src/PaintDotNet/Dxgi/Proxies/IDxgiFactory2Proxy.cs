/*
 * Proxies an IDxgiFactory2 the same way as the IDxgiFactory1 proxy: each member calls
 * VerifyNotDisposed on the proxy and then hands its arguments to InnerRef unchanged. On top of the
 * older members, it forwards the two IDxgiFactory2 swap-chain creators, one for composition and
 * one for a window handle. IDxgiFactory2ProxyFactory narrows an IObjectRef and constructs the
 * proxy. The proxy keeps no fields and does not wrap the objects it returns, so a caller owns
 * whatever InnerRef hands back exactly as if it had called InnerRef directly.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class IDxgiFactory2ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Any object that is not an IDxgiFactory2 makes this cast throw InvalidCastException,
            // so an IDxgiFactory1 cannot be proxied through this factory.
            return new IDxgiFactory2Proxy((IDxgiFactory2)objectRef, proxyOptions);
        }
    }
    internal sealed class IDxgiFactory2Proxy
        : ObjectRefProxy<IDxgiFactory2>
        , IDxgiFactory2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiFactory2Proxy(IDxgiFactory2 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs after the base constructor and checks the wrapped factory rather than the
            // proxy.
            objectRef.VerifyNotDisposed();
        }
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiSwapChain1 CreateSwapChainForComposition(
            IObjectRef device,
            in DxgiSwapChainDescription1 description,
            IDxgiOutput? restrictToOutput = null)
        {
            // The description is passed on by reference with in. restrictToOutput, null by
            // default, reaches InnerRef exactly as given.
            VerifyNotDisposed();
            return this.InnerRef.CreateSwapChainForComposition(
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
            // The optional fullscreen description is a nullable struct forwarded with in. A null
            // here, like a null restrictToOutput, goes through unchanged for InnerRef to handle.
            VerifyNotDisposed();
            return this.InnerRef.CreateSwapChainForHwnd(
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
                return InnerRef.IsCurrent;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiAdapter1 GetAdapter(int adapter)
        {
            VerifyNotDisposed();
            // The adapter index reaches InnerRef unchecked, because the proxy does no range test
            // of its own.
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
        /// These three explicit members route calls made through IDxgiFactory2 and IDxgiFactory
        /// references to the public methods above, so the disposal check runs on every path.
        /// </summary>
        IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForComposition(IObjectRef device, in DxgiSwapChainDescription1 description, IDxgiOutput? restrictToOutput = null) => CreateSwapChainForComposition(device, in description, restrictToOutput);

        IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForHwnd(IObjectRef device, nint hwnd, in DxgiSwapChainDescription1 description, in DxgiSwapChainFullscreenDescription? fullscreenDescription = null, IDxgiOutput? restrictToOutput = null) => CreateSwapChainForHwnd(device, hwnd, in description, in fullscreenDescription, restrictToOutput);

        IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description) => CreateSwapChain(device, in description);
    }
}
