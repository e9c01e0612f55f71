/*
 * Turns a raw COM pointer into a WICBitmap wrapper or proxy. It first tries the species path keyed
 * by the open generic IBitmap<>, then falls back to the plain WICBitmap creation.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Imaging_IBitmap_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// The species attempt is given typeof(IBitmap&lt;&gt;) rather than interfaceType. The
        /// non-generic WICBitmap.TryCreate runs only when that attempt returns null.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                WICBitmap.TryCreateSpecies((IUnknown*)pUnknown, typeof(IBitmap<>))
                    ?? WICBitmap.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same order as TryCreateWrapper: the species proxy keyed by IBitmap&lt;&gt; first, then
        /// the plain WICBitmap proxy, with innerRef and proxyOptions forwarded to both.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                WICBitmap.TryCreateSpeciesProxy(innerRef, (IUnknown*)pUnknown, typeof(IBitmap<>), proxyOptions)
                    ?? WICBitmap.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
