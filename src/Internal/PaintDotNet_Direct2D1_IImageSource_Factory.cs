/*
 * Factory that picks a wrapper for a COM image source pointer: it first offers the pointer to
 * D2D1ImageSourceFromWic and falls back to D2D1ImageSource only when that returns null, the same
 * way for plain wrappers and for proxies.
 */
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IImageSource_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // The WIC-backed type is tried first, so it wins whenever it accepts the pointer; if
            // both calls return null, null is returned.
            return
                PaintDotNet.Direct2D1.D2D1ImageSourceFromWic.TryCreate((IUnknown*)pUnknown) is { } source
                    ? source
                    : PaintDotNet.Direct2D1.D2D1ImageSource.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return
                PaintDotNet.Direct2D1.D2D1ImageSourceFromWic.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) is { } source
                    ? source
                    : PaintDotNet.Direct2D1.D2D1ImageSource.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
