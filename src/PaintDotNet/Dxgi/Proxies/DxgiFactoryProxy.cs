/*
 * Wraps an IDxgiFactory in a proxy that implements IDxgiFactory, forwarding each member to
 * InnerRef from the ObjectRefProxy base. Unlike the numbered factory proxies, it has a single
 * public GetAdapter returning IDxgiAdapter, so it needs no explicit interface member and no cast.
 * The proxy adds no state and no checks.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    public class DxgiFactoryProxy
        : ObjectRefProxy<IDxgiFactory>,
          IDxgiFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DxgiFactoryProxy(IDxgiFactory objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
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
        /// adapterIndex goes to the inner reference unchecked, so any range check or failure for an
        /// index past the last adapter happens in the inner reference, not here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDxgiAdapter GetAdapter(int adapterIndex)
        {
            return this.InnerRef.GetAdapter(
                adapterIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IntPtr GetWindowAssociation()
        {
            return this.InnerRef.GetWindowAssociation();
        }

        /// <summary>
        /// Both the window handle and the option flags are passed on unchanged.
        /// </summary>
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
