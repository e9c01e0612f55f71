/*
 * Builds a DxgiOutputDuplication wrapper or proxy for a raw COM pointer, with a single candidate
 * type and no fallback chain.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiOutputDuplication_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// A null from DxgiOutputDuplication.TryCreate is passed straight back to the caller.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiOutputDuplication.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// innerRef and proxyOptions are forwarded unchanged, and a null result propagates.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiOutputDuplication.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
