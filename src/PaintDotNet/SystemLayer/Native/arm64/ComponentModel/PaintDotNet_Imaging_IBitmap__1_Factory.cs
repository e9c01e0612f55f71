/*
 * Builds proxies and wrappers for an IUnknown pointer by forwarding to WICBitmap's speciated
 * builders. Unlike most factories here, these calls also receive the caller's interfaceType.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.SystemLayer.Native.arm64.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Imaging_IBitmap__1_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // interfaceType, innerRef and proxyOptions are passed on unchanged. The speciated
            // builder's result, null included, is returned with no fallback.
            if (!(result is not null)) result = PaintDotNet.SystemLayer.Native.arm64.Imaging.WICBitmap.TryCreateSpeciatedProxy(innerRef, pUnknown, interfaceType, proxyOptions);
            return result;
        }

        public sealed override unsafe IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type? interfaceType)
        {
            IObjectRef? result = null;

            // The wrapper path forwards the same interfaceType, and a null result is returned as
            // is.
            if (!(result is not null)) result = PaintDotNet.SystemLayer.Native.arm64.Imaging.WICBitmap.TryCreateSpeciatedWrapper(pUnknown, interfaceType);
            return result;
        }
    }
}
