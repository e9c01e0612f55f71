/*
 * Proxies a plain IDxgiFactory. Each member calls VerifyNotDisposed on the proxy and then forwards
 * to InnerRef with arguments unchanged. It covers only CreateSwapChain, MakeWindowAssociation and
 * GetParent. It declares no fields. Results come back from InnerRef unwrapped.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class IDxgiFactoryProxy
        : ObjectRefProxy<IDxgiFactory>
        , IDxgiFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiFactoryProxy(IDxgiFactory objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs after the base constructor and checks the wrapped factory itself rather than
            // the proxy.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiSwapChain CreateSwapChain(
            IObjectRef device,
            in DxgiSwapChainDescription description)
        {
            VerifyNotDisposed();
            return this.InnerRef.CreateSwapChain(
                device,
                in description);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MakeWindowAssociation(
            nint windowHandle,
            DxgiMakeWindowAssociationFlags flags)
        {
            VerifyNotDisposed();
            this.InnerRef.MakeWindowAssociation(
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
        /// Calls through an IDxgiFactory reference reach the public CreateSwapChain, so the
        /// disposal check is not skipped on that path.
        /// </summary>
        IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description) => CreateSwapChain(device, in description);
    }
}
