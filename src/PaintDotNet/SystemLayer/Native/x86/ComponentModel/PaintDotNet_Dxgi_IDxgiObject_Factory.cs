/*
 * Creates a proxy or wrapper for IDxgiObject by forwarding directly to the matching ComObjectRef
 * methods, with no other type tried. Their result, null included, is returned as is, and
 * interfaceType is ignored.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Dxgi_IDxgiObject_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // innerRef, pUnknown and proxyOptions are forwarded without change.
            IObjectRefProxy? proxy = ComObjectRef.TryCreateProxy_IDxgiObject(
                innerRef,
                pUnknown,
                proxyOptions);

            return proxy;
        }

        public sealed override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? wrapper = ComObjectRef.TryCreateWrapper_IDxgiObject(pUnknown);

            return wrapper;
        }
    }
}
