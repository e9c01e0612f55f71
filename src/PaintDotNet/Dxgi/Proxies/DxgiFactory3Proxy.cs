/*
 * Wraps an IDxgiFactory3 in a proxy that implements the same interface, and every member forwards
 * to InnerRef from the ObjectRefProxy base. Its members match the IDxgiFactory2 proxy's, but two
 * calls reach the inner reference through a cast to an older interface: CreateSwapChainForHwnd
 * goes through IDxgiFactory2, and the explicit GetAdapter goes through IDxgiFactory. Nothing is
 * cached, so each property read and method call goes to the inner reference again.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    public class DxgiFactory3Proxy
        : ObjectRefProxy<IDxgiFactory3>,
          IDxgiFactory3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DxgiFactory3Proxy(IDxgiFactory3 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The call is made on an IDxgiFactory2 view of the inner reference, so it binds to that
        /// interface's declaration. The null defaults of the two optional arguments belong to this
        /// method and are passed on explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiSwapChain1 CreateSwapChainForHwnd(
            IObjectRef device,
            IntPtr hwnd,
            DxgiSwapChainDescription1 desc,
            DxgiSwapChainFullScreenDescription? fullscreenDesc = null,
            IDxgiOutput? restrictToOutput = null)
        {
            return ((IDxgiFactory2)this.InnerRef).CreateSwapChainForHwnd(
                device,
                hwnd,
                desc,
                fullscreenDesc,
                restrictToOutput);
        }

        /// <summary>
        /// Read from the inner reference on each access, never stored.
        /// </summary>
        public bool IsCurrent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.IsCurrent;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiAdapter1 GetAdapter(int adapter)
        {
            return this.InnerRef.GetAdapter(
                adapter);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiAdapter CreateSoftwareAdapter(IntPtr module)
        {
            return this.InnerRef.CreateSoftwareAdapter(
                module);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiSwapChain CreateSwapChain(
            IObjectRef device,
            DxgiSwapChainDescription description,
            out bool isOccluded)
        {
            return this.InnerRef.CreateSwapChain(
                device,
                description,
                out isOccluded);
        }

        /// <summary>
        /// Reachable only through an IDxgiFactory reference. It exists because that interface's
        /// GetAdapter returns IDxgiAdapter, which the public IDxgiAdapter1 overload cannot also
        /// satisfy.
        /// </summary>
        IDxgiAdapter IDxgiFactory.GetAdapter(
            int adapterIndex)
        {
            return ((IDxgiFactory)this.InnerRef).GetAdapter(
                adapterIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IntPtr GetWindowAssociation()
        {
            return this.InnerRef.GetWindowAssociation();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MakeWindowAssociation(
            IntPtr windowHandle,
            DxgiMakeWindowAssociationOptions flags)
        {
            this.InnerRef.MakeWindowAssociation(
                windowHandle,
                flags);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetParent(Type interfaceType)
        {
            return this.InnerRef.GetParent(
                interfaceType);
        }
    }
}
