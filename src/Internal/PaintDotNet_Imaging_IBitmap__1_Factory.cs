/*
 * Creates WICBitmap species wrappers or proxies for a raw COM pointer, keyed by the requested
 * interfaceType, with no non-generic fallback.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Imaging_IBitmap__1_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Unlike the IBitmap factory, the caller's interfaceType is passed through, and a null
        /// result is returned without trying WICBitmap.TryCreate.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                WICBitmap.TryCreateSpecies((IUnknown*)pUnknown, interfaceType);
        }

        /// <summary>
        /// Forwards innerRef, interfaceType and proxyOptions unchanged, and null propagates.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                WICBitmap.TryCreateSpeciesProxy(innerRef, (IUnknown*)pUnknown, interfaceType, proxyOptions);
        }
    }
}
