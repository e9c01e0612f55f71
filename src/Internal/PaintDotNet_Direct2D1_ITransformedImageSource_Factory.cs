/*
 * Factory for transformed image sources that hands both wrapper and proxy creation to
 * D2D1TransformedImageSource, casting the opaque pointer to IUnknown and ignoring the requested
 * interface type.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_ITransformedImageSource_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe PaintDotNet.ComponentModel.IObjectRef TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return D2D1TransformedImageSource.TryCreate((IUnknown*)pUnknown)!;
        }

        public sealed override unsafe PaintDotNet.ComponentModel.IObjectRefProxy TryCreateProxy(PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // The proxy is built around innerRef, the wrapper created earlier, using the caller's
            // proxy options.
            return D2D1TransformedImageSource.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)!;
        }
    }
}
