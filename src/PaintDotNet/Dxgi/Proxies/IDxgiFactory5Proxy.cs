/*
 * Proxies an IDxgiFactory5. Each member first calls VerifyNotDisposed on the proxy and then
 * forwards to InnerRef. Besides GetWarpAdapter and the older factory members, it forwards
 * CheckFeatureSupport, which takes a caller-supplied byte span for the feature data.
 * IDxgiFactory5ProxyFactory casts an IObjectRef to IDxgiFactory5 and builds the proxy with the
 * given options. The proxy declares no fields. Returned objects and any data in the span come from
 * InnerRef directly, so the proxy only adds the per-call disposal check.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class IDxgiFactory5ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Objects that are not IDxgiFactory5 make this cast throw InvalidCastException.
            return new IDxgiFactory5Proxy((IDxgiFactory5)objectRef, proxyOptions);
        }
    }
    internal sealed class IDxgiFactory5Proxy
        : ObjectRefProxy<IDxgiFactory5>
        , IDxgiFactory5
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiFactory5Proxy(IDxgiFactory5 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped factory after base construction. Later calls check the proxy.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CheckFeatureSupport(
            DxgiFeature feature,
            Span<byte> data)
        {
            VerifyNotDisposed();
            // The span is handed on as the same view of the caller's memory, so anything InnerRef
            // reads from or writes into it affects the caller's buffer. The proxy neither sizes
            // nor validates it against the feature.
            this.InnerRef.CheckFeatureSupport(
                feature,
                data);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiAdapter GetWarpAdapter()
        {
            VerifyNotDisposed();
            // Returns InnerRef's adapter unwrapped.
            return InnerRef.GetWarpAdapter();
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiSwapChain1 CreateSwapChainForComposition(
            IObjectRef device,
            in DxgiSwapChainDescription1 description,
            IDxgiOutput? restrictToOutput = null)
        {
            VerifyNotDisposed();
            // The description is forwarded with in, and a null output passes through to InnerRef.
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
            // A null fullscreen description or output is forwarded unchanged. The nullable
            // description travels by reference with in.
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
                // Re-read from InnerRef on each access, with no caching.
                return InnerRef.IsCurrent;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiAdapter1 GetAdapter(int adapter)
        {
            VerifyNotDisposed();
            // No range check here, so the index goes to InnerRef exactly as passed.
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
            // The handle and flags are forwarded unchanged.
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
            // Checks the proxy first, then forwards by casting InnerRef to IInternalImpl.
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// These explicit members send calls made through IDxgiFactory2 and IDxgiFactory references
        /// to the public methods, so they share the disposal check.
        /// </summary>
        IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForComposition(IObjectRef device, in DxgiSwapChainDescription1 description, IDxgiOutput? restrictToOutput = null) => CreateSwapChainForComposition(device, in description, restrictToOutput);

        IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForHwnd(IObjectRef device, nint hwnd, in DxgiSwapChainDescription1 description, in DxgiSwapChainFullscreenDescription? fullscreenDescription = null, IDxgiOutput? restrictToOutput = null) => CreateSwapChainForHwnd(device, hwnd, in description, in fullscreenDescription, restrictToOutput);

        IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description) => CreateSwapChain(device, in description);
    }
}
