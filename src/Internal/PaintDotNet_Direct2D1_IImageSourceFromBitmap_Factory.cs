/*
 * Factory that wraps a raw COM pointer, or builds a proxy around an existing wrapper, by handing
 * both requests to D2D1ImageSourceFromWic; the requested interface type is never consulted.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IImageSourceFromBitmap_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe PaintDotNet.ComponentModel.IObjectRef TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // The ! only silences the nullable warning; whatever TryCreate returns, null included,
            // is passed straight through.
            return D2D1ImageSourceFromWic.TryCreate((IUnknown*)pUnknown)!;
        }

        public sealed override unsafe PaintDotNet.ComponentModel.IObjectRefProxy TryCreateProxy(PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return D2D1ImageSourceFromWic.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)!;
        }
    }
}
