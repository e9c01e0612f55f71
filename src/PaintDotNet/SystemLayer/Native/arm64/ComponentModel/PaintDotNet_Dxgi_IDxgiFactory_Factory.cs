/*
 * Builds a proxy or wrapper for an IUnknown pointer by trying the IDxgiFactory1 type first and
 * falling back to the IDxgiFactory builders on ComObjectRef, keeping the first non-null result.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Dxgi_IDxgiFactory_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // The IDxgiFactory1 attempt runs first, so when it yields a proxy the IDxgiFactory
            // builder below is skipped. Reordering would change which proxy callers receive.
            if (!(result is not null)) result = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Dxgi.IDxgiFactory1), proxyOptions);
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiFactoryProxy(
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
            // Wrappers use the same order: IDxgiFactory is tried only if the IDxgiFactory1 attempt
            // returned null, and null comes back if both do.
            if (!(result is not null)) result = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Dxgi.IDxgiFactory1));
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiFactoryWrapper(
                pUnknown);
            return result;
        }
    }
}
