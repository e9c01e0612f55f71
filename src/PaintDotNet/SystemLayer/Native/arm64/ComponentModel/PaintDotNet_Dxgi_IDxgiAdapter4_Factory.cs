/*
 * Hands out proxies and wrappers for an IUnknown pointer by delegating each request to the
 * IDxgiAdapter4 builders on ComObjectRef, with no fallback type.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Dxgi_IDxgiAdapter4_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // result was just set to null, so this call always runs. Its result is returned as is,
            // including null.
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiAdapter4Proxy(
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

            // The wrapper comes straight from the IDxgiAdapter4 builder, and a null result reaches
            // the caller unchanged.
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiAdapter4Wrapper(
                pUnknown);
            return result;
        }
    }
}
