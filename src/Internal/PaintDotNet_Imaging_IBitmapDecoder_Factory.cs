/*
 * Builds a WICBitmapDecoder wrapper or proxy for a raw COM pointer, with one candidate type and no
 * fallback chain.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Imaging_IBitmapDecoder_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// A null from WICBitmapDecoder.TryCreate is returned unchanged.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return WICBitmapDecoder.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// innerRef and proxyOptions are passed through as given, and null propagates.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                WICBitmapDecoder.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
