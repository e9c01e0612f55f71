/*
 * Hands out proxies and wrappers for an IUnknown pointer by delegating each request to the
 * IBitmapSource builders on ComObjectRef, with no fallback type.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Imaging_IBitmapSource_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // The check cannot fail, because result is still null here. Whatever the builder
            // returns, null included, is the method's result.
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapSourceProxy(
                innerRef,
                pUnknown,
                proxyOptions);
            return result;
        }

        public sealed override unsafe IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type? interfaceType)
        {
            IObjectRef? result = null;

            // The wrapper likewise comes only from the IBitmapSource builder, and a null result
            // passes through.
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapSourceWrapper(
                pUnknown);
            return result;
        }
    }
}
