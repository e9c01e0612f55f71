/*
 * Proxies an IDxgiFactory4. Each member calls VerifyNotDisposed on the proxy and then forwards to
 * InnerRef. The proxy has the full set of factory members seen in the IDxgiFactory3 proxy, plus
 * GetWarpAdapter. IDxgiFactory4ProxyFactory turns a general IObjectRef into this proxy by casting
 * it to IDxgiFactory4. The proxy holds no fields. Every returned object, whether an adapter, a
 * swap chain or a parent, comes directly from InnerRef, so the proxy adds a disposal check per
 * call and nothing else to the data path.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class IDxgiFactory4ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException for any object that is not an IDxgiFactory4.
            return new IDxgiFactory4Proxy((IDxgiFactory4)objectRef, proxyOptions);
        }
    }
    internal sealed class IDxgiFactory4Proxy
        : ObjectRefProxy<IDxgiFactory4>
        , IDxgiFactory4
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiFactory4Proxy(IDxgiFactory4 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object after the base constructor has run, not the proxy.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiAdapter GetWarpAdapter()
        {
            VerifyNotDisposed();
            // The adapter InnerRef returns is passed back as is. The proxy does not wrap it in
            // another proxy.
            return this.InnerRef.GetWarpAdapter();
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiSwapChain1 CreateSwapChainForComposition(
            IObjectRef device,
            in DxgiSwapChainDescription1 description,
            IDxgiOutput? restrictToOutput = null)
        {
            VerifyNotDisposed();
            // The description is forwarded by reference with in, and a null restrictToOutput
            // passes through.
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
            // Optional arguments keep their null defaults on the way to InnerRef, and the
            // fullscreen description is forwarded with in as a nullable struct.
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
                // Evaluated through InnerRef on every read, so its value is never cached by the
                // proxy.
                return InnerRef.IsCurrent;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiAdapter1 GetAdapter(int adapter)
        {
            VerifyNotDisposed();
            // The index is forwarded without bounds checking.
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
            // The window handle and flags reach InnerRef unchanged.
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
        /// Interface calls through IDxgiFactory2 and IDxgiFactory end in the public methods above,
        /// so they get the same disposal check as direct calls.
        /// </summary>
        IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForComposition(IObjectRef device, in DxgiSwapChainDescription1 description, IDxgiOutput? restrictToOutput = null) => CreateSwapChainForComposition(device, in description, restrictToOutput);

        IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForHwnd(IObjectRef device, nint hwnd, in DxgiSwapChainDescription1 description, in DxgiSwapChainFullscreenDescription? fullscreenDescription = null, IDxgiOutput? restrictToOutput = null) => CreateSwapChainForHwnd(device, hwnd, in description, in fullscreenDescription, restrictToOutput);

        IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description) => CreateSwapChain(device, in description);
    }
}
