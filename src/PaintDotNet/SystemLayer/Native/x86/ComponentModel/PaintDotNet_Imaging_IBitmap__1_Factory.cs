/*
 * Hands proxy and wrapper creation to Imaging.WICBitmap and forwards the requested interfaceType,
 * unlike the fixed-type factories, which ignore it. Whatever the WICBitmap methods return, null
 * included, is passed back unchanged.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Imaging_IBitmap__1_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? proxy;
            // All four arguments go through untouched, interfaceType included, so the outcome can
            // vary with the requested type.
            proxy = Imaging.WICBitmap.TryCreateSpeciatedProxy(
                innerRef,
                pUnknown,
                interfaceType,
                proxyOptions);

            return proxy;
        }

        public sealed override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? wrapper;
            // The wrapper path likewise forwards interfaceType, matching the proxy path.
            wrapper = Imaging.WICBitmap.TryCreateSpeciatedWrapper(
                pUnknown,
                interfaceType);

            return wrapper;
        }
    }
}
