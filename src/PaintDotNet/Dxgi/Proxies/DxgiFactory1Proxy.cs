/*
 * Wraps an IDxgiFactory1 in a proxy that itself implements IDxgiFactory1, so the proxy can be used
 * anywhere that interface is expected. No member does work of its own. Each one forwards its
 * arguments to InnerRef, inherited from the ObjectRefProxy base, and returns that result
 * unchanged. The constructor hands the reference and options to the base, and the class keeps no
 * state of its own.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    public class DxgiFactory1Proxy
        : ObjectRefProxy<IDxgiFactory1>,
          IDxgiFactory1
    {
        /// <summary>
        /// The constructor adds nothing of its own; the base receives both the reference and the
        /// options.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DxgiFactory1Proxy(IDxgiFactory1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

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
        /// Explicit implementation for callers holding an IDxgiFactory. That interface's GetAdapter
        /// returns IDxgiAdapter while the public one returns IDxgiAdapter1, so the two need
        /// separate bodies, and the cast sends the call to the IDxgiFactory member of the inner
        /// reference.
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
