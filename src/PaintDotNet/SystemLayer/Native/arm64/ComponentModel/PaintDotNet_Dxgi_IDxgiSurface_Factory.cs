/*
 * Hands out proxies and wrappers for an IUnknown pointer by delegating each request to the
 * IDxgiSurface builders on ComObjectRef, with no fallback type.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Dxgi_IDxgiSurface_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // result is still null here, so this builder is always called. Its result, null
            // included, is returned unchanged.
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiSurfaceProxy(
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

            // The wrapper comes only from the IDxgiSurface wrapper builder, and a null result
            // reaches the caller.
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiSurfaceWrapper(
                pUnknown);
            return result;
        }
    }
}
